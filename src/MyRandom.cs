using System;
using System.Globalization;

/// <summary>
/// The daily puzzle calendar, on the local date, plus time and percent formatting and dictionary
/// links. Every daysBack counts back from today: 0 is today, 1 yesterday, -1 tomorrow.
/// </summary>
public static class MyRandom
{
    static DateTime date(int daysBack)
    {
        return DateTime.Now.Date.AddDays(-daysBack);
    }

    /// <summary>
    /// yyyymmdd of the day, e.g. 20191214 for December 14th 2019.
    /// </summary>
    public static int getDailySeed(int daysBack = 0)
    {
        DateTime d = date(daysBack);
        return d.Year * 10000 + d.Month * 100 + d.Day;
    }

    /// <summary>
    /// Day of the month, 1-based: the month's daily pack holds the day's puzzle at getDay() - 1.
    /// </summary>
    public static int getDay(int daysBack = 0)
    {
        return date(daysBack).Day;
    }

    /// <summary>
    /// Today's day of the week, 1 = Sunday ... 7 = Saturday; the daily stats buckets
    /// (getDayOfWeek() - 1) therefore run Sunday = 0 ... Saturday = 6.
    /// </summary>
    public static int getDayOfWeek()
    {
        return (int)date(0).DayOfWeek + 1;
    }

    /// <summary>
    /// English name of the day of the week, e.g. "Monday".
    /// </summary>
    public static string getDayOfWeekTitle(int daysBack)
    {
        return date(daysBack).ToString("dddd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// e.g. "Monday, December 14th".
    /// </summary>
    public static string getDayTitle(int daysBack = 0)
    {
        DateTime d = date(daysBack);
        return d.ToString("dddd, MMMM ", CultureInfo.InvariantCulture) + d.Day + ordinal(d.Day);
    }

    static string ordinal(int day)
    {
        if (day / 10 % 10 == 1)
            return "th";
        switch (day % 10)
        {
            case 1: return "st";
            case 2: return "nd";
            case 3: return "rd";
            default: return "th";
        }
    }

    /// <summary>
    /// Hashtag of the day a seed stands for, e.g. 20191214 gives "#December14".
    /// </summary>
    public static string getDayHashtag(int seed)
    {
        return "#" + CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(seed / 100 % 100) + (seed % 100);
    }

    /// <summary>
    /// Name of the month's daily pack file in PuzzlePacks/dailyPuzzles/, yyyy_MM: "2019_12".
    /// </summary>
    public static string getDailyPackName(int daysBack = 0)
    {
        return date(daysBack).ToString("yyyy_MM", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Name (no extension) of the day's file in PuzzlePacks/Editor/DailyPuzzleForWebExport/,
    /// yyyy-MM-dd: "2019-12-14".
    /// </summary>
    public static string getDayWebPackFilename(int daysBack)
    {
        return date(daysBack).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The word's page on a public dictionary site, lower case and URL-escaped.
    /// </summary>
    public static string getLink(string word)
    {
        return "https://www.merriam-webster.com/dictionary/" + Uri.EscapeDataString(word.Trim().ToLowerInvariant());
    }

    /// <summary>
    /// m:ss, minutes not limited: 125 gives "2:05", 4500 gives "75:00". With showHours (the stats
    /// table's narrow cells) an hour or more is written h:mm:ss instead: 4500 gives "1:15:00".
    /// </summary>
    public static string secsToString(int secs, bool showHours = false)
    {
        if (showHours && secs >= 3600)
            return secsToStringWithHours(secs);
        return secs / 60 + ":" + (secs % 60).ToString("00");
    }

    /// <summary>
    /// h:mm:ss, hours always written: 125 gives "0:02:05".
    /// </summary>
    public static string secsToStringWithHours(int secs)
    {
        return secs / 3600 + ":" + (secs / 60 % 60).ToString("00") + ":" + (secs % 60).ToString("00");
    }

    /// <summary>
    /// Whole percent of part in whole, rounded down (199 of 200 is 99); 0 when whole is 0.
    /// </summary>
    public static int getPercentInt(int part, int whole)
    {
        if (whole == 0)
            return 0;
        return (int)((long)part * 100 / whole);
    }
}
