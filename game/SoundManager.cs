/*
 * Keeps a sound on/off setting in PlayerPrefs under SOUND (1 on, 0 off, 1 by default). It applies
 * the setting by pausing the global AudioListener and mirroring it on a UI toggle, and
 * SetDataSound flips the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }
    public Toggle toggleSound;
    public AudioSource swingFinish;
    public AudioSource diamod;
    public AudioSource die;
    public AudioSource perfect;

    // Use this for initialization
    void Start()
    {
        // Assigned in Start, so Instance is null until this object's Start has run.
        instance = this;

        if (!PlayerPrefs.HasKey("SOUND"))
        {
            PlayerPrefs.SetInt("SOUND", 1);
            PlayerPrefs.Save();
        }

        SetSound(PlayerPrefs.GetInt("SOUND") == 1 ? true : false);
    }

    public void SetDataSound()
    {
        PlayerPrefs.SetInt("SOUND", PlayerPrefs.GetInt("SOUND") == 1 ? 0 : 1);
        PlayerPrefs.Save();
        SetSound(PlayerPrefs.GetInt("SOUND") == 1 ? true : false);
    }

   public void SetSound(bool isSound)
    {
        AudioListener.pause = !(toggleSound.isOn = isSound);
    }
}
