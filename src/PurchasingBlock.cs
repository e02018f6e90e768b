/*
 * Shows or hides a blocking overlay together with its waiting animation; isShowing reads the
 * block's own active flag.
 */
using UnityEngine;

public class PurchasingBlock : MonoBehaviour
{
    public GameObject block;
    public waitingAnimator waiting;
    public void show()
    {
        block.SetActive(true);
        waiting.playAnimation();
    }

    public void hide()
    {
        block.SetActive(false);
        waiting.stopAnimation();
    }

    public bool isShowing()
    {
        return block.activeSelf;
    }
}
