/*
 * Stand-in for the Android notification plug-in (Assets.SimpleAndroidNotifications): there is no
 * phone here, so it keeps the one scheduled notification and prints when it would show.
 */
using System;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationExample
    {
        /// <summary>When the scheduled notification would show, or null when none is.</summary>
        public static DateTime? scheduled;

        public static void CancelAll() { scheduled = null; }

        public static void ScheduleNormal(TimeSpan delay)
        {
            scheduled = DateTime.Now + delay;
            Console.WriteLine("Notification in " + (int)delay.TotalHours + " h " + delay.Minutes + " min, at " + scheduled.Value.ToString("HH:mm"));
        }
    }
}
