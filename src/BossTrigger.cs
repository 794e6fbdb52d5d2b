/*
 * Swaps the SkyCamera background music to the boss clip the first time a Player-tagged collider
 * enters this trigger. Later entries do nothing.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour {

    public int triggerEnter;
    public GameObject sky;

    private AudioSource bgAudioSource;
    public AudioClip _bossSound;

    void Start()
    {
        bgAudioSource = GameObject.Find("SkyCamera").GetComponent<AudioSource>();
        sky = GameObject.Find("SKY3");
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag == "Player")
        {
            triggerEnter++;
            // The counter only grows, so if background sound is off on the first entry, the clip
            // never switches.
            if (triggerEnter == 1)
            {
                if (MenuMgr.isBgSound)
                {
                    bgAudioSource.clip = _bossSound;
                    bgAudioSource.Play();
                }
            }
        }
    }
}
