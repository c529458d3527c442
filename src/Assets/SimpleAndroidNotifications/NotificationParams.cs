using System;
using UnityEngine;


namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Local notification parameters.
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Notification id.
        /// </summary>
        public int Id;

        /// <summary>
        /// Time to wait before notification activation.
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Notification title text.
        /// </summary>
        public string Title;

        /// <summary>
        /// Notification message text.
        /// </summary>
        public string Message;

        /// <summary>
        /// Ticker text is the text that appears in Status bar notification when it's first activated.
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Should sound be played after notification activation?
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Should device vibrate after notification activation?
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Should notification light led indicator up?
        /// </summary>
        public bool Light = true;

        /// <summary>
        /// Notification bar small icon parameters.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Small icon color.
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Notification bar large icon name.
        /// By default, big icon will be taken from Application.Icon.
        /// </summary>
        public string LargeIcon;
    }
}
