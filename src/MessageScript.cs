/*
 * Shows a red WARNING message with a sound the first time the player enters this trigger, except
 * on stage 1. Start hides the Label(Message) object by alpha, and OnTriggerEnter starts
 * TweenMessage once. From then until this object is destroyed, OnGUI keeps writing the warning
 * text into Label(MissionMessage).
 */
using UnityEngine;
using System.Collections;

public class MessageScript : MonoBehaviour {

    public GameObject centerTextObj;
    public UILabel centerTextLabel;

    AudioSource skyAudioSource;
    public AudioClip _warningSound;
    int count;
    public const string chapterTwoBossStart = "- WARNING -";

	// Use this for initialization
	void Start () {
        skyAudioSource = GameObject.Find("SKY3").GetComponent<AudioSource>();
        centerTextObj = GameObject.Find("Label(Message)");
        centerTextLabel = GameObject.Find("Label(MissionMessage)").GetComponent<UILabel>();
        centerTextLabel.spacingY = 5;
        // A zero-duration tween sets alpha to 0 at once, so the object can be activated on the
        // next line without showing.
        TweenAlpha.Begin(centerTextObj, 0f, 0f);
        centerTextObj.SetActive(true);
	}

    void OnGUI()
    {
        // Once the player has entered, OnGUI writes the text and color every GUI event, overriding
        // anything else written to the shared label until this object goes.
        if (count > 0)
        {
            centerTextLabel.text = chapterTwoBossStart;
            centerTextLabel.color = Color.red;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (LevelSelectMgr.selectStage == 1)
        {
            return;
        }
        if (col.transform.tag == "Player")
        {
            // count keeps rising on later entries, but only the first entry starts the tween and
            // the warning sound.
            count++;
            if (count == 1)
            {
                StartCoroutine(TweenMessage());
                if (MenuMgr.isEffectSound)
                {
                    skyAudioSource.clip = _warningSound;
                    skyAudioSource.Play();
                }
            }
        }
    }

    /// <summary>
    /// Fades in over 1 s and holds until 5 s have passed. It then starts a 1 s fade-out and
    /// destroys this object straight away, without waiting for the fade to end.
    /// </summary>
    public IEnumerator TweenMessage()
    {
        TweenAlpha.Begin(centerTextObj, 1f, 1f);
        yield return new WaitForSeconds(5f);
        TweenAlpha.Begin(centerTextObj, 1f, 0f);
        Destroy(gameObject);
    }
}
