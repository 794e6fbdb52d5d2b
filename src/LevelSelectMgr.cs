/*
 * Runs the stage select screen and keeps the chosen stage in the static selectStage, which
 * LoadingScript reads after the scene changes. OnGUI activates a stage panel once its stored
 * CurrentStage<n> value equals n. OnClickStage<n> accepts a pick only if that panel is active.
 * Update shows the description matching selectStage.
 */
using UnityEngine;

public class LevelSelectMgr : MonoBehaviour {

	public GameObject _charaSoundObj;
	public Font _font;

	public GameObject[] _stagePanel;
	public GameObject[] _stageDescription;

	

	void Start () 
	{
		Mission.isEndAniPlay = false;
		EncryptedPlayerPrefs.keys = new string[5] {"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5"};
		_charaSoundObj = GameObject.Find("MainSound");
		
		if(_charaSoundObj != null)
		{
			Destroy(_charaSoundObj);
		}
		uiGrid = GameObject.Find("UIGrid").GetComponent<UIGrid>();


		camAudioSource = GameObject.Find("Camera").GetComponent<AudioSource>();

		if (MenuMgr.isBgSound) 
		{
			camAudioSource.enabled = true;
			camAudioSource.clip = _bgSound;
			camAudioSource.Play();
		}

		else 
		{
			camAudioSource.enabled = false;	
			camAudioSource.clip = null;
		}

		// selectStage is static and survives scene loads; a value of 6 or more is reset to 1
		// through OnClickStage1, which only takes effect if stage 1's panel is active.
		if (selectStage >= 6)
		{
			OnClickStage1();
		}

		_width = Screen.width;
		_height = Screen.height;

		// Descriptions start hidden, and StageDescription turns the matching one on from the next
		// Update.
		for (int i = 0; i < _stageDescription.Length; i++) 
		{
			_stageDescription[i].SetActive(false);
		}
	}
	
	void  Update ()
	{	
		StageDescription();	
	}

	void OnClickBack()
	{
		Application.LoadLevel("1_equipScene");
	}

	void OnClickStart()
	{	
		Application.LoadLevel("VideoScene");
	}
	


	private static int currentStage = 1;
	/// <summary>
	/// Static so it survives scene loads; LoadingScript reads it to pick the mission text, loading
	/// image and stage scene.
	/// </summary>
	public static int selectStage = 1;

	private float _width, _height;


	public AudioSource camAudioSource;
	public AudioClip _bgSound;

	public UILabel myButter;

	UIGrid uiGrid;


	void OnGUI()
	{
		GUIStyle font = new GUIStyle ();
		font.font = this._font;
		font.fontSize = 17;

		myButter.text = ButterCoin.Instance().ShowCash();

		// Panels are only ever activated here, never hidden. Example: CurrentStage3 stored as 3
		// shows the third panel, while any other value leaves it as the scene set it.
		if (EncryptedPlayerPrefs.GetInt("CurrentStage1") == 1)
		{
			_stagePanel[0].SetActive(true);
		}

		if (EncryptedPlayerPrefs.GetInt("CurrentStage2") == 2)
		{
			_stagePanel[1].SetActive(true);
		}

		if (EncryptedPlayerPrefs.GetInt("CurrentStage3") == 3)
		{
			_stagePanel[2].SetActive(true);
		}

		if (EncryptedPlayerPrefs.GetInt("CurrentStage4") == 4)
		{
			_stagePanel[3].SetActive(true);
		}

		if (EncryptedPlayerPrefs.GetInt("CurrentStage5") == 5)
		{
			_stagePanel[4].SetActive(true);
		}
	}

	/// <summary>
	/// Shows only the description for selectStage 1-5; any other value hides all five.
	/// </summary>
	void StageDescription()
	{
		if (selectStage == 1)
		{
			_stageDescription[0].SetActive(true);
		}

		else 
		{
			_stageDescription[0].SetActive(false);	
		}

		if (selectStage == 2)
		{
			_stageDescription[1].SetActive(true);
		}

		else 
		{
			_stageDescription[1].SetActive(false);	
		}

		if (selectStage == 3)
		{
			_stageDescription[2].SetActive(true);
		}

		else 
		{
			_stageDescription[2].SetActive(false);	
		}

		if (selectStage == 4)
		{
			_stageDescription[3].SetActive(true);
		}

		else 
		{
			_stageDescription[3].SetActive(false);	
		}

		if (selectStage == 5)
		{
			_stageDescription[4].SetActive(true);
		}

		else 
		{
			_stageDescription[4].SetActive(false);	
		}	
	}

	/// <summary>
	/// Each OnClickStage&lt;n&gt; ignores clicks on a panel that is not yet active.
	/// </summary>
	void OnClickStage1()
	{
		if (_stagePanel[0].activeSelf)
		{
			selectStage = 1;
		}
	}

	void OnClickStage2()
	{
		if (_stagePanel[1].activeSelf)
		{
			selectStage = 2;
		}
	}

	void OnClickStage3()
	{
		if (_stagePanel[2].activeSelf)
		{
			selectStage = 3;
		}
	}

	void OnClickStage4()
	{
		if (_stagePanel[3].activeSelf)
		{
			selectStage = 4;
		}
	}

	void OnClickStage5()
	{	
		if (_stagePanel[4].activeSelf)
		{
			selectStage = 5;
		}
	}

	void OnClickStartPlay()
	{
		EquipMgr.isStoryMode = true;
	}
}
