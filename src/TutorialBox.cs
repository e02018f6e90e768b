/*
 * A popup tip box. show places it at a world y, sets the text and springs the content up from zero
 * scale after a delay. hide shrinks the content and then deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using AUDIO;
public class TutorialBox : MonoBehaviour
{
    public GameObject content;
    public TextMeshPro tutorialText;
    public bool open;

    // Use this for initialization
    void Start () {
    }

    void setY(float y){
        this.transform.position = this.transform.position.MoveYTo(y);
    }

    public void show(string text,float delay,float y = 0f){
        this.setY(y);
        this.tutorialText.text = text;
        this.content.SetActive(true);
        this.content.transform.localScale = Vector3.zero;
        // Cancelling stops a running hide tween, whose completion would otherwise deactivate the
        // content just shown.
        LeanTween.cancel(this.content);
        LeanTween.scale(this.content,new Vector3(1f,1f,1f),1f).setEase(LeanTweenType.easeOutElastic).setDelay(delay);
        open = true;
        // The sound fires after the same delay but is skipped if hide ran first, since
        // playShowSound checks open.
        StartCoroutine(launchFunctionIn(delay,"playShowSound"));
    }

    public void hide(){
        if(open == true){
            open = false;
            LeanTween.cancel(this.content);
            LeanTween.scale(this.content,new Vector3(0f,0f,0f),0.25f).setEase(LeanTweenType.easeOutCubic).setOnComplete(hideComplete);
        }
    }

    void hideComplete(){
        this.content.SetActive(false);
    }

    void playShowSound()
    {
        if(open){
            AudioManager.PlayFoundWord();
        }
    }

    IEnumerator launchFunctionIn(float waitTime,string func)
    {
        yield return new WaitForSeconds(waitTime);
        this.gameObject.SendMessage(func);
    }
}
