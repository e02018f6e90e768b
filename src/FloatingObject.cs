/*
 * Makes an object bob on its local y axis while it is enabled, by chaining a two-second
 * curve-shaped tween into itself, and restores the recorded height when the object is disabled.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
    public AnimationCurve curve;
    private float initialY;
    void Awake()
    {
        initialY = transform.localPosition.y;

    }

    private void OnEnable()
    {
        wiggle();
    }

    private void OnDisable()
    {
        killWiggle();
    }

    public void killWiggle()
    {
        // Cancelling every tween on the object also stops a running pulse.
        LeanTween.cancel(gameObject);
        // initialY is recorded in Awake, which runs before the first OnEnable.
        transform.localPosition = ExtensionMethods.MoveYTo(transform.localPosition, initialY);
    }

    public void wiggle(int delay = 0)
    {
        killWiggle();
        LeanTween.moveLocalY(gameObject, initialY + 0.05f, 2f).setDelay(delay).setEase(curve).setOnComplete(wiggleAgain);
    }

    void wiggleAgain()
    {
        // The loop reschedules itself without the delay, so only the first cycle waits.
        LeanTween.moveLocalY(gameObject, initialY + 0.05f, 2f).setEase(curve).setOnComplete(wiggleAgain);
    }

    public void pulse()
    {
        LeanTween.scale(gameObject, gameObject.transform.localScale * 0.4f, 1.8f).setEase(LeanTweenType.punch).setDelay(1f);
    }
}
