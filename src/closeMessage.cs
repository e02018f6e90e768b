/*
 * Popup handlers: open the Play Store review page, or deactivate this object.
 */
using UnityEngine;

public class closeMessage : MonoBehaviour
{
    void review()
    {
        Prime31.EtceteraAndroid.openReviewPageInPlayStore(false);
    }

    void close()
    {
        this.gameObject.SetActive(false);
    }
}
