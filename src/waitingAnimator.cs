/*
 * Loading animation. While playing, it slides one random column to a new block position every 2 s
 * and vibrates on each move. show starts it and reveals the objects; hide hides them, cancels
 * tweens and resets every column to y 0.
 */
using UnityEngine;
using AUDIO;

public class waitingAnimator : MonoBehaviour
{
    public GameObject[] columns;
    public GameObject stuff;

    bool playing;
    float wait;
    float blocksize = 0.197f;

    public void show(){
        this.playAnimation();
        this.stuff.SetActive(true);
    }

    public void hide(){
        this.stuff.SetActive(false);
        this.stopAnimation();
    }

    void Update()
    {
        if(playing == true){
            if(wait <= 0f){
                AudioManager.VibTumblerMove();
                int whichColumn = UnityEngine.Random.Range(0,columns.Length);
                float target = columns[whichColumn].transform.localPosition.y;
                // Redraws until the target differs from the current y. Targets are 0, 1 or 2
                // blocks up or down, i.e. 0, ±0.197 or ±0.394.
                while(target == columns[whichColumn].transform.localPosition.y){
                    if(UnityEngine.Random.value > 0.5f){
                        target = Mathf.FloorToInt(UnityEngine.Random.Range(0f,2.99f)) * this.blocksize;
                    }else{
                        target = Mathf.FloorToInt(UnityEngine.Random.Range(0f,2.99f)) * this.blocksize * -1;
                    }
                }
                LeanTween.moveLocalY(columns[whichColumn],target,0.25f).setEase(LeanTweenType.easeOutQuart);

                wait = 2f;
            }else{
                wait -= Time.deltaTime;
            }
        }
    }

    public void playAnimation(){
        this.playing = true;
        // The first move comes 0.5 s after starting.
        this.wait = 0.5f;
    }

    public void stopAnimation(){
        this.playing = false;
        foreach(GameObject tempColumn in this.columns){
            LeanTween.cancel(tempColumn);
            tempColumn.transform.localPosition = tempColumn.transform.localPosition.MoveYTo(0f);
        }
    }

}
