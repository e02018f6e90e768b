/*
 * Captures the rendered frame with chosen renderers and objects hidden, saves it as a JPEG and
 * opens the native share sheet with it. takeScreenshot only sets flags. The next OnPreCull hides
 * the listed items and marks the frame ready, and OnPostRender of that frame reads the pixels,
 * shares them and re-enables everything; both callbacks fire only on a camera.
 */
using System.IO;

using UnityEngine;

public class TweetAScreenshot : MonoBehaviour {
    public Renderer[] hideOnScreenshot;
    public GameObject[] hideOnScreenshotGO;

    public bool _capture = false;
    private bool readyToCapture;

    public string shareText;

    
    public void takeScreenshot(string txt) {
        shareText = txt;
        _capture = true;
        readyToCapture = false;
    }

    void OnPreCull() {
        if(_capture) {
            foreach(Renderer r in hideOnScreenshot) {
                r.enabled = false;
            }

            foreach(GameObject go in hideOnScreenshotGO) {
                go.SetActive(false);
            }

            readyToCapture = true;
        }
    }
    
    void OnPostRender() {
        if(_capture && readyToCapture) {
            // Reads the whole screen; RGB24 drops alpha and no mipmaps are built. The texture is
            // destroyed after encoding, and the same file path is overwritten on each capture.
            Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            screenShot.Apply();

            string path = Application.persistentDataPath + "/replay.jpg";

            byte[] bytes = screenShot.EncodeToJPG();
            File.WriteAllBytes(path, bytes);
            Destroy(screenShot);

            NativeShare.Share(shareText + " - http://www.puzzleapp.example", path, "", "TypeShift");

            _capture = false;
            foreach(Renderer r in hideOnScreenshot) {
                r.enabled = true;
            }
            foreach(GameObject go in hideOnScreenshotGO) {
                go.SetActive(true);
            }
        }
    }

    string getEndingForNumber(int number) {
        // 11, 12 and 13 are special-cased to "th"; otherwise the last digit decides, e.g. 22 gives
        // digit 2 and "nd", while 40 gives "th".
        if(number == 11 || number == 12 || number == 13) {
            return "th";
        }

        int digit;
        if(number < 10) {
            digit = number;
        } else {
            digit = number - Mathf.FloorToInt(number / 10) * 10;
        }

        if(digit == 1)
            return "st";

        if(digit == 2)
            return "nd";

        if(digit == 3)
            return "rd";

        return "th";
    }
}
