/*
 * Plays the main background music from one persistent instance. The static num counts started
 * instances: only the first plays, and later copies deactivate themselves. Update then turns the
 * source on or off each frame from MenuMgr.isBgSound.
 */
using UnityEngine;

public class MainSound : MonoBehaviour {

    public GameObject _charaSoundObj;
    public AudioSource mainAudioSource;

    public AudioClip _mainBGsound;

    private static int num = 0;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

	// Use this for initialization
	void Start () {
		num = num + 1;
		mainAudioSource = GetComponent<AudioSource>();
		if(num == 1)
		{
			mainAudioSource.clip = _mainBGsound;
			mainAudioSource.Play();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {

        if (MenuMgr.isBgSound)
        {
            mainAudioSource.clip = _mainBGsound;
            mainAudioSource.enabled = true;
        }
        else
        {
            mainAudioSource.clip = _mainBGsound;
            mainAudioSource.enabled = false;
        }
	}

    void OnDestroy()
    {
        // Resetting the count lets a later instance play again once this one is gone.
        num = 0;
    }
}
