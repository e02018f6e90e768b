/*
 * Relays refreshData to the linked HintPurchaser, which redraws the hint shop labels and button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class HintsMenu : MonoBehaviour
{
    public HintPurchaser hintPurchaser;

    void refreshData()
    {
        hintPurchaser.refreshData();
    }
}
