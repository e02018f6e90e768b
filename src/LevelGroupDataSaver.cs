/*
 * Serializable save record for one puzzle group. It holds one signed completion value per puzzle,
 * an overall percentage and the current page. Both constructors size the array to the pack's
 * puzzle count and start every value at zero.
 */
using UnityEngine;

[System.Serializable]
public class LevelGroupDataSaver
{
    public int[] levelCompletion;
    public int groupCompletion;
    public int currentPage;

    public LevelGroupDataSaver(CluePuzzlePack groupPack)
    {
        levelCompletion = new int[groupPack.puzzles.Count];
        for (int i = 0; i < levelCompletion.Length; i++) {
            levelCompletion[i] = 0;
        }
        groupCompletion = 0;
    }

    public LevelGroupDataSaver(PuzzlePack groupPack)
    {
        levelCompletion = new int[groupPack.puzzles.Count];
        for (int i = 0; i < levelCompletion.Length; i++) {
            levelCompletion[i] = 0;
        }
        groupCompletion = 0;
    }

    public void updateGroupCompletion()
    {
        int completion = 0;
        for (int i = 0; i < levelCompletion.Length; i++) {
            // Zero and negative entries count as that many percent done, and any positive entry
            // counts as 100.
            if (levelCompletion[i] <= 0) {
                completion += (levelCompletion[i] * -1);
            } else {
                completion += 100;
            }
        }
        // Example: values 0, -50 and 120 add up to 0 + 50 + 100 = 150 out of 300, giving 50.
        groupCompletion = Mathf.FloorToInt((float)completion / (float)(levelCompletion.Length * 100) * 100);
    }
}
