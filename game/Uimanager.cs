/*
 * Drives the menus and per-run bookkeeping: the score, diamonds, and the best-score and
 * games-played totals kept in PlayerPrefs. It also runs the lost screen, the gift panel with its
 * one-hour reward timer, and character unlocks paid for in diamonds. Other components reach it
 * through the static instance set in Start, which also loads the stored values and the timer
 * target. A run starts through Play or OnPlay, which set isplay, and ends when the OnDie coroutine
 * clears it. AdmodADS supplies the banner, interstitial and rewarded-video ads, and a finished
 * video reaches GifADS through the OnAdRewarded handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Facebook;
using Facebook.Unity;

public class Uimanager : MonoBehaviour {

    /// <summary>
    /// Set in Start to this object, and null until then.
    /// </summary>
    public static Uimanager instance;
    public GameObject panelPlay;
    /// <summary>
    /// True while a run is in progress; OnDie only acts while it is set, so a second death in the
    /// same run is ignored.
    /// </summary>
    public bool isplay;
    public int score; // diem 
    public int diamond; // diem 
    public Text scoreTxt;
    public Text scoreTxtOnLost;
    public Text scoreMaxTxtOnLost;
    public Text scoreTxtMain;
    public Text GameplayedMain;
    public Text diamondTxt;
    public Transform characterOpen;
    public GameObject newBestl;
    public GameObject gift;

    public GameObject effctLigthOnDie;

    /// <summary>
    /// Counts deaths since the last interstitial; OnDie shows one and resets this when it reaches
    /// dieADS.
    /// </summary>
    public int countdieCheck = 0;

    /// <summary>
    /// Counts calls to OnGift since the last gift roll, because a roll only happens on every second
    /// call.
    /// </summary>
    private int countdie;

    /// <summary>
    /// Debounce for OnPlay: it is cleared when a play is accepted and set again by Call two seconds
    /// later.
    /// </summary>
    private bool call=true;


    private int minuteNow;
    private int houseNow;
    private int seconNow;

    /// <summary>
    /// With the default of 2, an interstitial follows every second death.
    /// </summary>
    public int dieADS = 2;

    public GameObject posEffct;

    /// <summary>
    /// The moment the next timed gift becomes available, rebuilt from PlayerPrefs by SetTime and
    /// ResetTime.
    /// </summary>
    private DateTime timeNowData;

    /// <summary>
    /// Time left until timeNowData. Update stops refreshing it once a component goes negative, so
    /// it stays negative until ResetTime recomputes it.
    /// </summary>
    private TimeSpan timeNow;

    /// <summary>
    /// The panel scale captured before the first pulse; Vector3.zero means it has not been captured
    /// yet.
    /// </summary>
    private Vector3 scaleDiamond;


    // Use this for initialization
    void Start() {
        instance = this;
        isplay = false;
        // MAX_SCORE serves as the first-run marker: when it is absent, all three totals are
        // created at zero.
        if (!PlayerPrefs.HasKey("MAX_SCORE")) {
            PlayerPrefs.SetInt("MAX_SCORE", 0);
            PlayerPrefs.SetInt("GAME_PLAYED", 0);
            PlayerPrefs.SetInt("DIAMOND", 0);
            PlayerPrefs.Save();
        }

        
        diamond = PlayerPrefs.GetInt("DIAMOND");
        diamondTxt.text = diamond.ToString();


        scoreTxtMain.text = "Best score: " + PlayerPrefs.GetInt("MAX_SCORE");



        GameplayedMain.text = "Games played: " + PlayerPrefs.GetInt("GAME_PLAYED");



        SetTime();
        
        AdmodADS.instance.ShowBaner();

        // The reward handler is only attached when the video object already exists at this point.
        if (AdmodADS.instance.rewardBasedVideo != null)
        {
            AdmodADS.instance.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        }
    }
    private void OnDestroy()
    {
        AdmodADS.instance.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        // Grants the video reward through the static instance rather than through this object.
        instance.GifADS();
    }
    /// <summary>
    /// Update score when player play games
    /// </summary>
    /// <param name="sc"> Score in one playing</param>
    public void UpdateScore(int sc) {
        // Play resets the score by passing -score; for example, a score of 7 plus -7 gives 0.
        score += sc;
        scoreTxt.text = score.ToString();
    }
    /// <summary>
    /// Update diamond when player connect turorial
    /// </summary>
    /// <param name="sc"> diamond in conect</param>
    public void UpdateDiamod(int sc) {
        diamond += sc;
        diamondTxt.text = diamond.ToString();
        // The stored total is updated from its own stored value, not from the diamond field. It is
        // not saved here, so callers such as GifADS and GetGift call PlayerPrefs.Save afterwards.
        PlayerPrefs.SetInt("DIAMOND", PlayerPrefs.GetInt("DIAMOND") + sc);

        StartCoroutine(UpDateDiamodScale(diamondTxt.transform.parent.gameObject));
    }
    public void UpdateDiamodWhenUnlock(int sc)
    {
        // Deducts from the stored balance and copies the result into the field; for example, 130
        // stored minus a cost of 100 leaves 30 in both.
        int balance = PlayerPrefs.GetInt("DIAMOND") - sc;
        diamond = balance;
        diamondTxt.text = balance.ToString();
        PlayerPrefs.SetInt("DIAMOND", balance);
        StartCoroutine(UpDateDiamodScale(diamondTxt.transform.parent.gameObject));
    }
    // xay ra hieu ung khi ngoc tang
    IEnumerator UpDateDiamodScale(GameObject panel) {

        if (scaleDiamond == Vector3.zero) {
            scaleDiamond = panel.transform.localScale;
        }
        // Ten steps grow each axis by 0.05 and ten shrink it back, so the panel swells by 0.5
        // across twenty waits of at least one frame each.
        for (int i = 0; i < 20; i++) {
            yield return new WaitForSeconds(0.005f);
            if (i < 10) {
                panel.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
            }
            else {
                panel.transform.localScale -= new Vector3(0.05f, 0.05f, 0.05f);
            }
           
        }
        // Restores the scale from before the first pulse, so float drift or an overlapping pulse
        // cannot leave the panel resized.
        panel.transform.localScale = scaleDiamond;
    }
     public void OnReplay() {
        // Reloads the current scene, which resets every field to its scene value.
        Application.LoadLevel(Application.loadedLevelName);
    }
    private void Call()
    {
        call = true;
    }
    public void OnPlay(GameObject ob) {
        // Ignores presses within two seconds of the last accepted one, until the invoked Call
        // re-arms the flag.
        if (call)
        {
            call = false;
            Player.Instance.GetComponent<Animator>().SetTrigger("idie");
            // The scene is put back only when the player has left its start position. The player
            // and camera snap back unless the swing has finished, and then Swing and MapManager
            // are reset.
            if (Player.Instance.transform.position != Player.Instance.postPlayer)
            {
                if (!MapManager.instance.swingOk)
                {
                    Player.Instance.transform.position = Player.Instance.postPlayer;
                    CameraFolow.Instance.transform.position = CameraFolow.Instance.postData;
                }
                Player.Instance.GetComponent<CircleCollider2D>().isTrigger = true;
                Swing.Instance.OnRePlay();
                MapManager.instance.OnRePlay();

            }
            ob.SetActive(false);
            isplay = true;
            Invoke("Call", 2f);
        }
        // Runs on every press, including presses the debounce ignores.
        newBestl.SetActive(false);
    }
    public void Play() {
        // Without a finished swing, this starts a fresh run through OnPlay, swaps the first two
        // child panels and zeroes the score. With a finished swing, it resumes by hiding panelPlay
        // and letting the camera move on.
        if (!MapManager.instance.swingOk)
        {
            CameraFolow.Instance.ChanGeMaps();
            OnPlay(panelPlay);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            UpdateScore(-score);
        }
        else
        {
            gift.transform.GetChild(2).gameObject.SetActive(false);
            isplay = true;
            panelPlay.SetActive(false);
            CameraFolow.Instance.mocameraWhenSwingFinish = true;
        }
        gift.transform.GetChild(2).gameObject.SetActive(false);

    }
    /// <summary>
    /// When player die
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnDie() {
        // Clearing isplay first makes repeated calls during the waits do nothing.
        if (isplay)
        {
            isplay = false;
            effctLigthOnDie.SetActive(true);
            // The light flashes for about 0.02 seconds, then there is a one-second pause before
            // the lost screen appears.
            yield return new WaitForSeconds(0.02f);
            effctLigthOnDie.SetActive(false);
            yield return new WaitForSeconds(1f);
            GetComponent<Animator>().SetTrigger("diee");
            scoreTxtOnLost.text = score.ToString();
            // The best score is saved, and the new-best badge shown, only when this run beats it
            // strictly.
            if (score > PlayerPrefs.GetInt("MAX_SCORE"))
            {
                PlayerPrefs.SetInt("MAX_SCORE", score);
                PlayerPrefs.Save();
                newBestl.SetActive(true);
            }
            PlayerPrefs.SetInt("GAME_PLAYED", PlayerPrefs.GetInt("GAME_PLAYED") + 1);
            scoreMaxTxtOnLost.text = "Best score: " + PlayerPrefs.GetInt("MAX_SCORE");
            panelPlay.SetActive(true);
            panelPlay.transform.parent.gameObject.SetActive(true);
            PlayerPrefs.Save();
            countdieCheck++;
            // For example, with dieADS at 2, the second death shows an interstitial and the count
            // restarts at 0.
            if (countdieCheck >= dieADS)
            {
                Debug.Log("XXXX " + countdieCheck);
                countdieCheck = 0;
                AdmodADS.instance.ShowFullBaner();
            }
            
        }
    }
    public void OnGift()
    {
        countdie++;
        // The counter is reset before the roll, so a roll that returns early still uses up the
        // turn.
        if (countdie == 2)
        {
            countdie = 0;
            // The integer Random.Range excludes its upper bound, so random is 0 to 3, one value
            // for each gift child.
            int random = UnityEngine.Random.Range(0, 4);
            // Gift 1 is the video reward; when no video is loaded, nothing is shown on this roll.
            if(random == 1 && !AdmodADS.instance.rewardBasedVideo.IsLoaded() )
            {
                return;
            }
            for (int i = 0; i < 4; i++)
            {
                // Leaves only the gift child whose index matches the roll active.
                gift.transform.GetChild(1).transform.GetChild(i).gameObject.SetActive((i == random) ? true : false);
            }
            switch (random)
            {
                case 0: {
                        gift.GetComponent<Animator>().SetBool("openGift", true);

                    }
                    break;
                case 1: {
                        gift.GetComponent<Animator>().SetBool("openGift", true);
                    }
                    break;
                case 2: {
                        // Gift 2, the character offer, opens only while some character is still
                        // locked, and it shows the stored diamonds against the price of 100.
                        if (HavePlayerUnlock())
                        {
                            gift.GetComponent<Animator>().SetBool("openGift", true);
                            gift.transform.GetChild(1).transform.GetChild(2).transform.GetChild(1).GetComponent<Text>().text=(PlayerPrefs.GetInt("DIAMOND")).ToString()+"/100";

                        }
                    }
                    break;
                case 3: {
                        gift.GetComponent<Animator>().SetBool("openGift", true);
                    }
                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// Check vaible player open to unlock
    /// </summary>
    /// <returns></returns>
    private bool HavePlayerUnlock()
    {
        bool check = false;
        // A character counts as locked when the PlayerPrefs entry named after its child object is
        // 0, which GetInt also returns for a missing key.
        foreach (Transform tr in characterOpen)
        {
            if (PlayerPrefs.GetInt(tr.gameObject.name) == 0)
            {
                check = true;
                break;
            }
        }
        return check;
    }
    public void OnGiftClose()
    {
        gift.GetComponent<Animator>().SetBool("openGift", false);
    }
    /// <summary>
    /// Share on Facebook
    /// </summary>
    public void Like()
    {
        gift.GetComponent<Animator>().SetBool("openGift", false);
        /// require share facebook 

        FBAPI.instance.OnClickShare();

    }
    /// <summary>
    /// Watch a video to get 20 daimond
    /// </summary>
    public void ADS()
    {

        AdmodADS.instance.ShowVideo();
        /// require add video

        gift.GetComponent<Animator>().SetBool("openGift", false);
    }
   public void GifADS()
    {
        gift.GetComponent<Animator>().SetBool("openGift", false);
        gift.transform.GetChild(2).gameObject.SetActive(true);
        gift.transform.GetChild(1).gameObject.SetActive(false);
        UpdateDiamod(20);
        PlayerPrefs.Save();
    }
    public void OpenCharacter(bool isOpen)
    {
        if (isOpen)
        {
            // Unlocks the first locked child of characterOpen in hierarchy order, charges 100
            // diamonds and leaves only that child active. The character panel opens whenever the
            // balance is at least 100, even if no character was locked.
            if (PlayerPrefs.GetInt("DIAMOND") >= 100 )
            {
                foreach (Transform tr in characterOpen)
                {
                    if (PlayerPrefs.GetInt(tr.gameObject.name) == 0)
                    {

                        PlayerPrefs.SetInt(tr.gameObject.name, 1);
                        ManagerCharracter.instance.SetCharRacter(tr.gameObject.name);
                        UpdateDiamodWhenUnlock(100);
                        PlayerPrefs.Save();
                        foreach (Transform child in characterOpen)
                        {
                            child.gameObject.SetActive((child.name == tr.name) ? true : false);
                        }
                        break;
                    }
                }

                GetComponent<Animator>().SetBool("opencharacter", true);
                gift.GetComponent<Animator>().SetBool("openGift", false);
            }
        }
        else
        {
            GetComponent<Animator>().SetBool("opencharacter", false);
        }
    }
    public void GetGift() {
       // All three components are non-negative while the timer is still counting, so the gift only
       // hides child 2. Once the target has passed, 20 diamonds are granted and a new target is
       // stamped.
       if(timeNow.Hours>=0 && timeNow.Minutes >=0 && timeNow.Seconds >= 0)
        {
            gift.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            gift.GetComponent<Animator>().SetBool("openGift", false);
            gift.transform.GetChild(2).gameObject.SetActive(true);
            UpdateDiamod(20);
            PlayerPrefs.Save();
            Debug.Log("Get 20 DIAMOD");
            ResetTime();
        }
    }
    // Update is called once per frame
    void Update() {

        // The countdown is only refreshed while the timer gift is shown.
        if(gift.transform.GetChild(1).transform.GetChild(0).gameObject.activeInHierarchy)
        {
            if (timeNow.Hours >= 0 && timeNow.Minutes >= 0 && timeNow.Seconds >= 0)
            {
                // For example, a target of 14:30:00 and a current time of 14:00:00 put "0 : 30 :
                // 0" on the label.
                timeNow = timeNowData - DateTime.Now;
                gift.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = (timeNow.Hours + " : " + timeNow.Minutes + " : " + timeNow.Seconds).ToString();
                gift.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                // Past the target, the components are zero or negative, so the label reads Get and
                // child 0 is enabled.
                gift.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "Get";
                gift.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
            }

        }
        // Spins the effect 30 degrees per second around z.
        posEffct.transform.Rotate(0, 0, 30 * Time.deltaTime);
    }

    private void SetTime()
    {
        if (!PlayerPrefs.HasKey("YEAR"))
        {
            // The stored fields are those of the target, one hour from now, on the next day after
            // 23 o'clock.
            DateTime next = DateTime.Now.AddHours(1);
            PlayerPrefs.SetInt("YEAR", next.Year);
            PlayerPrefs.SetInt("MONTH", next.Month);
            PlayerPrefs.SetInt("DAY", next.Day);
            PlayerPrefs.SetInt("HOUSE", next.Hour);
            PlayerPrefs.SetInt("MINUE", next.Minute);
            PlayerPrefs.SetInt("SECOND", next.Second);
            PlayerPrefs.Save();
        }
        if(PlayerPrefs.GetInt("HOUSE") >= 24)
        {
            PlayerPrefs.SetInt("HOUSE", (PlayerPrefs.GetInt("HOUSE") - 23));
            PlayerPrefs.Save();
        }
        // Rebuilds the target from the six stored fields. timeNow keeps its default zero here, so
        // the first Update fills it.
        timeNowData = new DateTime(PlayerPrefs.GetInt("YEAR"), PlayerPrefs.GetInt("MONTH"), PlayerPrefs.GetInt("DAY"),PlayerPrefs.GetInt("HOUSE"), PlayerPrefs.GetInt("MINUE"), PlayerPrefs.GetInt("SECOND"));
    }
    /// <summary>
    /// Stamps a new target one hour from now, as SetTime does.
    /// </summary>
    private void ResetTime()
    {
        DateTime next = DateTime.Now.AddHours(1);
        PlayerPrefs.SetInt("YEAR", next.Year);
        PlayerPrefs.SetInt("MONTH", next.Month);
        PlayerPrefs.SetInt("DAY", next.Day);
        PlayerPrefs.SetInt("HOUSE", next.Hour);
        PlayerPrefs.SetInt("MINUE", next.Minute);
        PlayerPrefs.SetInt("SECOND", next.Second);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("HOUSE") >= 24)
        {
            PlayerPrefs.SetInt("HOUSE", (PlayerPrefs.GetInt("HOUSE") - 23));
            PlayerPrefs.Save();
        }
        timeNowData = new DateTime(PlayerPrefs.GetInt("YEAR"), PlayerPrefs.GetInt("MONTH"), PlayerPrefs.GetInt("DAY"), PlayerPrefs.GetInt("HOUSE"), PlayerPrefs.GetInt("MINUE"), PlayerPrefs.GetInt("SECOND"));
        // Recomputing timeNow gives it a positive span again, so Update resumes the countdown.
        timeNow = timeNowData - DateTime.Now;
    }
}
