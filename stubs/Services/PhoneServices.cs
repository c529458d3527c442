// Plain stand-ins for the phone's services, which are not rebuilt here: Play Games sign-in
// (answers no, see Social), the ad network in its test mode, the replay recorder of Everyplay
// (not supported), the native rate dialog (waits for the host's answer) and Android local
// notifications (printed and kept).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
	}
}

namespace GooglePlayGames
{
	/// <summary>Stand-in for the Play Games platform: sign-in is not rebuilt and answers no (Social.localUser).</summary>
	public static class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { }
		public static void Activate() { Debug.Log("PlayGames: activated (sign-in not available here)"); }
	}
}

namespace GoogleMobileAds.Api { }

namespace Heyzap
{
	public static class HeyzapAds { public static void Start(string publisherId, int options) { Debug.Log("Heyzap: started (test mode)"); } }

	/// <summary>Stand-in for the ad network's rewarded video, as in its test mode: Fetch loads one test ad, Show plays it once.</summary>
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;
		static bool loaded;
		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
		public static void Fetch() { loaded = true; Debug.Log("Heyzap: test ad fetched"); }
		public static bool IsAvailable() { return loaded; }
		public static void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Heyzap: test ad played");
			listener?.Invoke("show", "");
			listener?.Invoke("incentivized_result_complete", "");
			listener?.Invoke("hide", "");
		}
	}
}

/// <summary>Stand-in for the Everyplay replay recorder: recording is not supported here.</summary>
public static class Everyplay
{
	public static bool IsRecordingSupported() { return false; }
	public static void SetTargetFPS(int fps) { }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void PlayLastRecording() { }
}

public enum MNDialogResult { RATED, REMIND, DECLINED }

/// <summary>Stand-in for the native rate dialog: prints its texts and stays open until the host answers it.</summary>
public class MobileNativeRateUs
{
	public static MobileNativeRateUs open;
	public string title, message, yes, later, no, appleId;
	public event Action<MNDialogResult> OnComplete = delegate { };
	public MobileNativeRateUs(string title, string message, string yes, string later, string no)
	{
		this.title = title; this.message = message; this.yes = yes; this.later = later; this.no = no;
	}
	public void Start()
	{
		open = this;
		Debug.Log("RateDialog: " + title + " | " + message + " | [" + yes + "] [" + later + "] [" + no + "]");
	}
	/// <summary>Host: the player's answer.</summary>
	public static bool Answer(MNDialogResult r)
	{
		var d = open;
		if (d == null) return false;
		open = null;
		d.OnComplete(r);
		return true;
	}
}

namespace Assets.SimpleAndroidNotifications
{
	/// <summary>Stand-in for Android local notifications: prints and keeps what was scheduled.</summary>
	public static class NotificationManager
	{
		public static List<NotificationParams> scheduled = new List<NotificationParams>();
		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			var p = new NotificationParams { Id = scheduled.Count + 1, Delay = delay, Title = title, Message = message, SmallIconColor = smallIconColor, SmallIcon = smallIcon };
			scheduled.Add(p);
			Debug.Log("Notification scheduled in " + delay + ": " + title + " - " + message);
			return p.Id;
		}
	}
}

namespace UnityEngine.UI.Extensions
{
	/// <summary>Stand-in for the scroll-snap UI extension: SetPage moves the content (the first child) to page n.</summary>
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public float pageWidth = 10f;
		public void SetPage(int n)
		{
			if (transform.childCount > 0) transform.GetChild(0).localPosition = new Vector3(-n * pageWidth, 0, 0);
		}
	}
}

namespace Facebook.Unity { public interface IResult { string Error { get; } string RawResult { get; } } }

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public interface PendingResult<R> { }
}
namespace Com.Google.Android.Gms.Games.Stats { public abstract class Stats_LoadPlayerStatsResultObject { } }
