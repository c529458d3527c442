/*
 * Declares loading of player statistics: loadPlayerStats takes a GoogleApiClient and a flag and
 * returns a PendingResult of Stats_LoadPlayerStatsResultObject, while Stats_LoadPlayerStatsResult
 * pairs the inherited Status with PlayerStats.
 */
#pragma warning disable 1591

namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result {
		global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}

	public interface Stats {
		global::Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
#pragma warning restore 1591
