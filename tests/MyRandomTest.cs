/*
 * Checks the date and number helpers behind the daily puzzles: seeds, day titles, time strings and
 * percentages. Seeds are compared with a date written as yyyyMMdd digits, where positive offsets
 * count back from today and negative ones count forward. The day-title checks walk back from today
 * to the most recent date carrying each day number, so they pass whatever today is.
 */
using System;
using System.Globalization;
using Xunit;

public class MyRandomTest
{
    static int Seed(DateTime d)
    {
        // Invariant culture keeps the digits and their layout the same under any machine locale.
        return int.Parse(d.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
    }

    // The title of the latest day (today or before) that falls on the given day of the month.
    static void TitleOnDay(int day, string suffix)
    {
        // The loop always ends within a month, because every day number tested here (at most 23)
        // occurs in any 31-day span.
        for (int back = 0; ; back++)
        {
            DateTime d = DateTime.Now.Date.AddDays(-back);
            if (d.Day == day)
            {
                // The title is the weekday and month name followed by the day number and its
                // suffix, and getDayTitle is given the same count of days back.
                Assert.Equal(d.ToString("dddd, MMMM ", CultureInfo.InvariantCulture) + day + suffix, MyRandom.getDayTitle(back));
                return;
            }
        }
    }

    [Fact]
    public void SeedCountsDaysBackFromToday()
    {
        Assert.Equal(Seed(DateTime.Now), MyRandom.getDailySeed());
        Assert.Equal(Seed(DateTime.Now.AddDays(-1)), MyRandom.getDailySeed(1));
        // A negative count reaches forward: -40 is forty days ahead.
        Assert.Equal(Seed(DateTime.Now.AddDays(40)), MyRandom.getDailySeed(-40));
        Assert.Equal("#December14", MyRandom.getDayHashtag(20191214));
    }

    [Fact]
    public void DayTitleEndsInTheOrdinalSuffix()
    {
        TitleOnDay(1, "st");
        TitleOnDay(2, "nd");
        TitleOnDay(3, "rd");
        TitleOnDay(4, "th");
        // 11, 12 and 13 take th even though they end in 1, 2 and 3; 21 to 23 follow their last
        // digit again.
        TitleOnDay(11, "th");
        TitleOnDay(12, "th");
        TitleOnDay(13, "th");
        TitleOnDay(21, "st");
        TitleOnDay(22, "nd");
        TitleOnDay(23, "rd");
    }

    [Fact]
    public void MinutesAreNotLimitedUnlessHoursAreAskedFor()
    {
        Assert.Equal("2:05", MyRandom.secsToString(125));
        // 4500 seconds are 75 minutes; the minutes grow past 59 unless hours are asked for, and
        // with hours the result is 1:15:00.
        Assert.Equal("75:00", MyRandom.secsToString(4500));
        Assert.Equal("1:15:00", MyRandom.secsToString(4500, true));
        // Under an hour, asking for hours still prints no hour field, while secsToStringWithHours
        // always prints one.
        Assert.Equal("59:59", MyRandom.secsToString(3599, true));
        Assert.Equal("0:02:05", MyRandom.secsToStringWithHours(125));
    }

    [Fact]
    public void PercentRoundsDownAndIsZeroOfNothing()
    {
        // 199 of 200 is 99.5%, truncated to 99; a zero total gives 0 instead of dividing by zero.
        Assert.Equal(99, MyRandom.getPercentInt(199, 200));
        Assert.Equal(0, MyRandom.getPercentInt(5, 0));
    }
}
