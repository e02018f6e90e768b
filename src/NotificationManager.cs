/*
 * Keeps a single pending daily-puzzle reminder: updateSchedule first cancels every scheduled
 * notification, then schedules one for the next local midnight.
 */
using System;
using UnityEngine;
using Prime31;
using SA.Common.Models;

public class NotificationManager : MonoBehaviour
{
    public void updateSchedule()
    {
        clearSchedule();
        // Delay until the next local midnight; at 22:30 this is 1.5 hours, which is passed on as
        // 5400 seconds.
        TimeSpan t = DateTime.Today.AddDays(1) - DateTime.Now;
        EtceteraAndroid.scheduleNotification(Convert.ToInt64(t.TotalSeconds), "A new Daily Puzzle awaits you!", string.Empty, "A new Daily Puzzle awaits you!", string.Empty, "push_icon", string.Empty, -1);
    }

    public void clearSchedule()
    {
        EtceteraAndroid.cancelAllNotifications();
    }

    void OnNotificationScheduleResult(Result res)
    {
        // The handler unsubscribes itself, so it runs at most once for each subscription.
        ISN_LocalNotificationsController.OnNotificationScheduleResult -= OnNotificationScheduleResult;
    }
}
