/*
 * Turns a pickup into a collectible that flies toward taget at 10 units per second once the Player
 * tag touches its trigger. Within 0.2 units it adds one diamond, saves prefs, hides itself and
 * plays the sound. Instance holds whichever diamond ran Start last.
 */
using UnityEngine;

public class Diamond : MonoBehaviour
{
    static Diamond instance;
    public static Diamond Instance
    {
        get
        {
            return instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
    }
    public Transform taget;
    bool ismove;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ismove = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (ismove)
        {
            this.transform.position =  Vector2.MoveTowards(transform.position, taget.position,10*Time.deltaTime);
            if (Vector2.Distance(transform.position, taget.position) < 0.2f)
            {
                Uimanager.instance.UpdateDiamod(1);
                PlayerPrefs.Save();
                gameObject.SetActive(false);
                SoundManager.Instance.diamod.Play();
                ismove = false;
            }
        }
    }
}
