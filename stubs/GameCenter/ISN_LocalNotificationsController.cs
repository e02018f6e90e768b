// Stand-in for IOS Native's local-notification controller: only its schedule-result event is
// named by the game (notifications go through EtceteraAndroid), so nothing raises it.
using System;
using SA.Common.Models;

public static class ISN_LocalNotificationsController
{
#pragma warning disable CS0067
    public static event Action<Result> OnNotificationScheduleResult;
#pragma warning restore CS0067
}
