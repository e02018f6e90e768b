// Stand-in for Prime31's Etcetera Android plug-in: prints what the device would show, and keeps
// scheduled local notifications in a list until they are cancelled.
using System;
using System.Collections.Generic;

namespace Prime31
{
    /// <summary>
    /// Scheduled notifications in this stub never fire: they stay in a static in-memory list until
    /// cancelled, and a later schedule with the same id replaces the earlier entry. The review
    /// prompt, Play Store page and e-mail composer only print their arguments and never open
    /// anything on a device.
    /// </summary>
    public static class EtceteraAndroid
    {
        public class Notification
        {
            public int id;
            public string title;
        }

        public static readonly List<Notification> scheduledNotifications = new List<Notification>();
        static int nextId = 1;

        // A request code of -1 (or less) asks for a new id; the id is returned.
        public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
        {
            int id = requestCode >= 0 ? requestCode : nextId++;
            scheduledNotifications.RemoveAll(n => n.id == id);
            scheduledNotifications.Add(new Notification { id = id, title = title });
            Console.WriteLine("Notification #" + id + " in " + secondsFromNow + " s: " + title);
            return id;
        }

        public static void cancelAllNotifications()
        {
            scheduledNotifications.ForEach(n => Console.WriteLine("Notification #" + n.id + " cancelled: " + n.title));
            scheduledNotifications.Clear();
        }

        public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isCustomLayout)
        {
            Console.WriteLine("Review prompt (after " + launchesUntilPrompt + " launches, every " + hoursBetweenPrompts + " h): " + title + " / " + message);
        }

        public static void openReviewPageInPlayStore(bool openInBrowser)
        {
            Console.WriteLine("Play Store review page" + (openInBrowser ? " (in browser)" : ""));
        }

        public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
        {
            Console.WriteLine("E-mail to " + toAddress + ", subject \"" + subject + "\": " + text.Replace("\n", "\\n"));
        }
    }
}
