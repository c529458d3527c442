/*
 * Describes a player's statistics as read-only getters: session counts and lengths, days since
 * last play, purchases, and probability and percentile estimates for churn and spending.
 */
#pragma warning disable 1591

namespace Com.Google.Android.Gms.Games.Stats {
	public interface PlayerStats {
		float getAverageSessionLength();
		float getChurnProbability();
		int getDaysSinceLastPlayed();
		int getNumberOfPurchases();
		int getNumberOfSessions();
		float getSessionPercentile();
		float getSpendPercentile();
		float getSpendProbability();
		float getHighSpenderProbability();
		float getTotalSpendNext28Days();
	}
}
#pragma warning restore 1591
