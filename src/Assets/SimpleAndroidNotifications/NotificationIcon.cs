/*
 * Lists the six icon choices a notification can use.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
