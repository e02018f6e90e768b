/*
 * Makes a 3D object behave as a button. Pressing tilts it 45 degrees on X, and releasing tweens it
 * back, each over 0.1 s. A release over the same collider also plays the click sound and sends the
 * configured message name to target. Every action is skipped while buttonEnabled is false.
 */
using UnityEngine;
using AUDIO;

public class TWButton : MonoBehaviour
{
    AudioSource audio;
    AudioClip downSound;
    public GameObject target;
    public string message;

    public bool buttonEnabled;

    void Awake()
    {
        this.buttonEnabled = true;
    }

    // Use this for initialization
    void Start () {
        this.audio = this.gameObject.GetComponent<AudioSource>();
        this.downSound = Resources.Load("Sounds/UI Click Aftertap (mono)") as AudioClip;
    }

    void OnMouseDown()
    {
        if(this.buttonEnabled == true){
            // Cancelling first keeps a press tween and a release tween from running together.
            LeanTween.cancel(this.gameObject);
            LeanTween.rotateLocal(this.gameObject,new Vector3(45F,0f,0f),0.1f).setEase(LeanTweenType.easeInOutCubic);
        }

    }

    void OnMouseUp()
    {
        if(this.buttonEnabled == true){
            LeanTween.cancel(this.gameObject);
            LeanTween.rotateLocal(this.gameObject,new Vector3(0f,0f,0f),0.1f).setEase(LeanTweenType.easeInOutCubic);
        }
    }

    void OnMouseUpAsButton()
    {
        if(this.buttonEnabled == true){
            LeanTween.cancel(this.gameObject);
            LeanTween.rotateLocal(this.gameObject,new Vector3(0f,0f,0f),0.1f).setEase(LeanTweenType.easeInOutCubic);
            AudioManager.PlayButtonPress();
            this.target.SendMessage(this.message);
        }
    }
}
