/*
 * Shows the loading screen before a story stage. Start fills four mission lines and chooses a
 * loading image from LevelSelectMgr.selectStage. StoryLoadingView then waits 3.5 s, sets
 * EquipMgr.isStoryMode and loads that stage's scene, while OnGUI copies the mission strings into
 * _missionLabel on every GUI pass.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {

	public UISprite loadingImg;

	string s_missionOne, s_missionTwo, s_missionThree, s_missionFour;
	public UILabel[] _missionLabel;
	void Start () 
	{
		// Stages 2, 4 and 5 have three missions, so their fourth line is empty; each \n breaks a
		// mission onto a new label line.
		switch (LevelSelectMgr.selectStage) 
		{
			case 1:
				s_missionOne = "Collect 3 \nMagazines";
				s_missionTwo = "Shoot 5 Pinup \nGirl Posters";
				s_missionThree = "Collect Jail Keys";
				s_missionFour = "Find the Blue \nPortal";
				break;
			
			case 2:
				s_missionOne = "Collect 5 pieces \nof the Map";
				s_missionTwo = "Kill 15 Prison \nGuards";
				s_missionThree = "Kill Jimbo the \nGiant Guard";
				s_missionFour = "";
				break;

			case 3:
				s_missionOne = "Do not Kill \nCellmates";
				s_missionTwo = "Identify Prison \nGuards and Kill \nthem";
				s_missionThree = "Collect 5 Remote \nTNTs";
				s_missionFour = "Kill Bon Qui Qui \nthe Snitch";
				break;

			case 4:
				s_missionOne = "Kill 30 Enemy \nPrison Guards";
				s_missionTwo = "Kill the Prison \nChief Brad";
				s_missionThree = "Plant 4 Remote \nTNTs before \nTime is up";
				s_missionFour = "";
				break;

			case 5:
				s_missionOne = "Kill 60 Secret \nAgents";
				s_missionTwo = "Kill Agent Smith \nthe Robot Cop";
				s_missionThree = "Escape before \nTime is up";
				s_missionFour = "";
				break;
		}

		// WaitForSeconds counts scaled time, so with a time scale of 0 the coroutine below would
		// never reach the scene load.
		Time.timeScale = 1f;

		loadingImg = GameObject.Find("Sprite(Loading)").GetComponent<UISprite>();

		StartCoroutine(StoryLoadingView());
	}

	void OnGUI()
	{
		// _missionLabel needs four entries, one per mission line.
		_missionLabel[0].text = s_missionOne.ToString();
		_missionLabel[1].text = s_missionTwo.ToString();
		_missionLabel[2].text = s_missionThree.ToString();
		_missionLabel[3].text = s_missionFour.ToString();
	}

	IEnumerator StoryLoadingView ()
	{
		if (LevelSelectMgr.selectStage == 1) 
		{
			loadingImg.spriteName = "stage1loading_568h";
		}
		
		else if (LevelSelectMgr.selectStage == 2)
		{
			loadingImg.spriteName = "stage2loading_568h";
		}

		else if (LevelSelectMgr.selectStage == 3)
		{
			loadingImg.spriteName = "stage3loading_568h";
		}

		else if (LevelSelectMgr.selectStage == 4)
		{
			loadingImg.spriteName = "stage4loading_568h";
		}

		else if (LevelSelectMgr.selectStage == 5)
		{
			loadingImg.spriteName = "stage5loading_568h";
		}
	
		yield return new WaitForSeconds (3.5f);

		EquipMgr.isStoryMode = true;

		// Stage 1 loads the tutorial scene and stages 2-5 load the stage1-stage4 scenes, one
		// number below the selection.
		if (LevelSelectMgr.selectStage == 1) 
		{
			Application.LoadLevel("2_stage0_tuto");
		}
		
		else if (LevelSelectMgr.selectStage == 2)
		{
			Application.LoadLevel("2_stage1_forest");
		}

		else if (LevelSelectMgr.selectStage == 3)
		{
			Application.LoadLevel("2_stage2_hollywood");
		}

		else if (LevelSelectMgr.selectStage == 4)
		{
			Application.LoadLevel("2_stage3_zombie");
		}

		else if (LevelSelectMgr.selectStage == 5)
		{
			Application.LoadLevel("2_stage4_squid");
		}
	}
}
