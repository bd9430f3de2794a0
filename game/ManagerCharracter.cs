/*
 * Tracks character unlocks in PlayerPrefs under each playerUI object's name (1 unlocked, 0
 * locked), and the selected name under "PLAYER". Start seeds the first UI entry as selected and
 * unlocked on first run, gives 0 to missing keys, then applies the selection. SetCharRacter walks
 * player and playerUI in parallel, so both lists must be index-aligned. It also rebinds Swing to
 * the chosen model.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerCharracter : MonoBehaviour {

    public static ManagerCharracter instance;
    public List<GameObject> player = new List<GameObject>();
    public List<GameObject> playerUI = new List<GameObject>();
    // Use this for initialization
    void Start () {
        instance = this;
        if (!PlayerPrefs.HasKey("PLAYER"))
        {
            PlayerPrefs.SetString("PLAYER", playerUI[0].name);
            PlayerPrefs.SetInt(playerUI[0].name, 1);
            PlayerPrefs.Save();
        }
		for(int i = 0; i < playerUI.Count; i++)
        {
            if (!PlayerPrefs.HasKey(playerUI[i].name))
            {
                PlayerPrefs.SetInt(playerUI[i].name, 0);
                PlayerPrefs.Save();
            }
        }
        SetCharRacter(PlayerPrefs.GetString("PLAYER"));
    }
    void LoadCharacterUi()
    {
        
    }
    public void SetCharRacter(string value)
    {

        for (int i = 0; i < player.Count; i++)
        {
            // Activation compares playerUI[i].name, but the Swing binding below compares
            // player[i].name, so paired objects need the same name.
            player[i].SetActive(playerUI[i].name == value ? true : false);
            if (player[i].name == value)
            {
                Swing.Instance.amin = player[i].transform.GetChild(0).GetComponent<Animator>();
                // These fixed child indices require the model hierarchy to keep this exact shape.
                Swing.Instance.hand = player[i].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(3).transform.GetChild(0).transform.GetChild(0);   
            }
            if(playerUI[i].name == value)
            {
                // Child 1 is the unlocked view, and its child 1 is the selection marker.
                playerUI[i].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                playerUI[i].transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
            }
            // GetInt returns 0 for a missing key, so any unknown name shows as locked.
            if (PlayerPrefs.GetInt(playerUI[i].name) == 0)
            {
                playerUI[i].transform.GetChild(0).gameObject.SetActive(true);
                playerUI[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                playerUI[i].transform.GetChild(1).gameObject.SetActive(true);
                playerUI[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
      
    }
    public void SelectCharacter(GameObject name)
    {
        // Locked characters are ignored, so selecting one changes nothing.
        if(PlayerPrefs.GetInt(name.name)==1)
        {
            PlayerPrefs.SetString("PLAYER",name.name);
            PlayerPrefs.Save();
            SetCharRacter(PlayerPrefs.GetString("PLAYER"));
        }
    }
    public void OpenPlayer(string name)
    {
     
        // Unlocking only writes prefs; the UI changes on the next SetCharRacter call.
        if (PlayerPrefs.GetInt(name) == 0)
        {
            PlayerPrefs.SetInt(name, 1);
            PlayerPrefs.Save();
        }
    }
}
