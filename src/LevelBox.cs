/*
 * Shows one level tile's state from the signed value saved for its puzzle number in the group
 * data, and forwards taps to the group so it can load the level. The value's sign picks the look:
 * zero shows the puzzle number, a negative value is a percentage still in progress, and a positive
 * value marks the level complete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AUDIO;
using TMPro;

public class LevelBox : MonoBehaviour
{
    public string name;
    public int page;
    public int puzzleNumber;
    [HideInInspector] public int percentDone;
    public Color inProgressColor;
    public Color completeColor;
    public Color incompleteContainerColor;
    public Color completeContainerColor;
    public Color inProgressTextColor;
    public Color completeTextColor;

    public TextMeshPro prePlayInfo;
    public TextMeshPro pctCompleteBox;
    public TextMeshPro pctCompleteNumber;
    public TextMeshPro container;

    private LevelGroup groupManager;
    private int pWidth;
    private int pHeight;
    /// <summary>
    /// init must run before loadInfo, since groupManager and puzzleNumber are only set here.
    /// </summary>
    public void init(string name, int page, int puzzleNumber, LevelGroup groupManager, int pWidth, int pHeight)
    {
        this.name = name;
        this.page = page;
        this.puzzleNumber = puzzleNumber;
        this.groupManager = groupManager;
        this.pWidth = pWidth;
        this.pHeight = pHeight;
        transform.localEulerAngles = Vector3.zero;
        loadInfo();
    }

    public void loadInfo()
    {
        setComplete(groupManager.levelGroupData.levelCompletion[puzzleNumber]);
    }

    private void setComplete(int percent)
    {
        container.color = incompleteContainerColor;
        percentDone = percent;
        prePlayInfo.text = string.Empty;
        if (percentDone == 0) {
            prePlayInfo.text = (puzzleNumber + 1) + string.Empty;
            pctCompleteNumber.text = string.Empty;
            pctCompleteNumber.color = new Color(1, 1, 1, 0.39f);
            pctCompleteBox.text = string.Empty;
        } else if (percentDone < 0) {
            // In-progress values are stored negated, so -45 becomes 45 here.
            percentDone *= -1;
            pctCompleteNumber.text = percentDone + "%";
            if (percentDone >= 10) {
                float pd = (float)percentDone;
                // Example: 45 maps into 0..10 as 4.5 and floors to 4, so c is 97 + 4 - 1 = 100,
                // which is cast to a character for the box glyph.
                pd = ExtensionMethods.RemapClamped(pd, 0, 100, 0, 10);
                int c = 97 + Mathf.FloorToInt(pd) - 1;
                if (pd > 0) {
                    pctCompleteBox.text = (char)(c) + string.Empty;
                }
            }
            pctCompleteNumber.color = inProgressTextColor;
            pctCompleteBox.color = inProgressColor;
        } else {
            container.color = completeContainerColor;
            pctCompleteNumber.color = completeTextColor;
            pctCompleteBox.color = completeColor;
            pctCompleteBox.text = "j";
            // For a complete level, the stored value itself is formatted by MyRandom.secsToString
            // when the option is on.
            if (groupManager.manager.options_showCompletedLevelTimes) {
                pctCompleteNumber.text = MyRandom.secsToString(percent);
            } else {
                pctCompleteNumber.text = "‡";
            }
        }
    }

    public void loadLevel()
    {
        groupManager.loadLevel(this);
    }
}
