/*
 * When useOneSignal is set, starts OneSignal with the Android id and idapp on Android. Every other
 * platform takes the iOS id with a null second argument.
 */
using UnityEngine;

public class OneSignalAPI : MonoBehaviour
{
    public bool useOneSignal;
    public string idOnesignal;
    public string idOnesignalIOS;
    public string idapp;

    // Use this for initialization
    void Start()
    {
        if (useOneSignal)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                OneSignal.StartInit(idOnesignal, idapp)
                       .EndInit();
            }
            else
            {
                OneSignal.StartInit(idOnesignalIOS, null)
                      .EndInit();
            }

        }
    }
}
