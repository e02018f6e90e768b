/*
 * Fills the stats screen's text fields from values stored in ObscuredPrefs. Each value is read
 * with a default of -1, which shows as "-", and the text fields are built by appending one line
 * per statistic in display order. Without the noAds flag, only the two streak lines are filled and
 * the purchase advisor is shown instead of the other stats.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class StatsManager : MonoBehaviour
{
    public TypeShiftManager manager;

    public TextMeshProUGUI dailyStats;
    public GameObject purchaseAdvisor;
    public DataRow dailyR1;
    public DataRow dailyR2;
    public DataRow dailyR3;
    public TextMeshProUGUI generalStats;

    private void refreshData()
    {
        dailyStats.text = string.Empty;
        int i = ObscuredPrefs.GetInt("CurrentDailyStreak", -1);
        if (i == -1)
            dailyStats.text += "-\n";
        else
            dailyStats.text += i + "\n";
        // Both streak lines are written before the noAds check, so every player sees them.
        i = ObscuredPrefs.GetInt("LongestDailyStreak", -1);
        if (i == -1)
            dailyStats.text += "-\n";
        else
            dailyStats.text += i + "\n";

        if (!ObscuredPrefs.GetBool("noAds"))
        {
            purchaseAdvisor.SetActive(true);
            // Returning here leaves the aggregate, per-day and general fields untouched.
            return;
        }

        purchaseAdvisor.SetActive(false);

        //aggregate stats
        i = ObscuredPrefs.GetInt("TotalDailyPuzzlesSolved", -1);
        // solvedPuzzles is kept for the solve rate below; Mathf.Max turns a missing count of -1
        // into 0.
        int solvedPuzzles = i;
        if (i == -1)
            dailyStats.text += "-\n";
        else
            dailyStats.text += i + "\n";
        i = ObscuredPrefs.GetInt("TotalDailyPuzzlesAttempted", -1);
        if (i == -1)
            dailyStats.text += "-\n";
        else
            dailyStats.text += MyRandom.getPercentInt(Mathf.Max(solvedPuzzles, 0), i) + "%\n";
        i = ObscuredPrefs.GetInt("TotalDailyTimePlayed", -1);
        if (i == -1)
            dailyStats.text += "-";
        else
            dailyStats.text += MyRandom.secsToStringWithHours(i) + string.Empty;

        //day by day stats
        for (int day = 0; day < 7; day++)
        {
            int attemptsForDay = ObscuredPrefs.GetInt("totalDailyAttempts_Day_" + day, -1);
            int timePlayedForDay = ObscuredPrefs.GetInt("totalDailyTime_Day_" + day, -1);
            int solvesForDay = ObscuredPrefs.GetInt("totalDailySolves_Day_" + day, -1);
            int bestForDay = ObscuredPrefs.GetInt("bestDailyTime_Day_" + day, -1);

            if (solvesForDay == -1)
            {
                dailyR1.data[day].text = "-";
            }
            else
            {
                // Average time is integer seconds played divided by solves, so 600 seconds over 4
                // solves shows as 150 seconds.
                dailyR1.data[day].text = MyRandom.secsToString(timePlayedForDay / solvesForDay, true);
            }

            if (bestForDay == -1)
            {
                dailyR2.data[day].text = "-";
            }
            else
            {
                dailyR2.data[day].text = MyRandom.secsToString(bestForDay, true);
            }

            if (attemptsForDay == -1)
            {
                dailyR3.data[day].text = "-";
            }
            else
            {
                dailyR3.data[day].text = MyRandom.getPercentInt(Mathf.Max(solvesForDay, 0), attemptsForDay) + "%";
            }
        }

        generalStats.text = string.Empty;
        i = manager.wordlist_all.getCount();
        // The general block uses the word-list count, where 0 rather than -1 shows as "-".
        if (i == 0)
            generalStats.text += "-\n";
        else
            generalStats.text += i + "\n";
        i = ObscuredPrefs.GetInt("TotalTimePlayed", -1);
        if (i == -1)
            generalStats.text += "-\n";
        else
            generalStats.text += MyRandom.secsToStringWithHours(i) + "\n";
        i = ObscuredPrefs.GetInt("TotalPuzzlesSolved", -1);
        if (i == -1)
            generalStats.text += "-\n";
        else
            generalStats.text += i + "\n";
        // The last two lines show the stored solvedWithoutCore and solvedWithoutExtra counts
        // unchanged.
        i = ObscuredPrefs.GetInt("solvedWithoutCore", -1);
        if (i == -1)
            generalStats.text += "-\n";
        else
            generalStats.text += i + "\n";
        i = ObscuredPrefs.GetInt("solvedWithoutExtra", -1);
        if (i == -1)
            generalStats.text += "-\n";
        else
            generalStats.text += i + "\n";
    }

}
