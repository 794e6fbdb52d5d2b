using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class ItemShopMgr : MonoBehaviour {

	public GameObject _charaSoundObj;
	public Font _font;
	public UILabel myButter;

	/// <summary>
	/// Set in Start from the CoinMgr object, though purchases read and change the balance through
	/// ButterCoin.Instance() instead.
	/// </summary>
	ButterCoin butterCoin;

	/// <summary>
	/// Snapshot of the balance taken once in Start; OnBuy reads ButterCoin.Instance().myButter
	/// directly, so this does not follow later purchases.
	/// </summary>
	int currentButter;

	/// <summary>
	/// _notEnoughPanel is raised by NotEnoughPanel, _purchasePanel by OnPurchasePanel or
	/// PurchaseOfNotEnoughPanel, and OnClickCancel hides both.
	/// </summary>
	public GameObject _notEnoughPanel, _purchasePanel;
	/// <summary>
	/// The overlay doubles as the modal lock: selection, back, buy and purchase-panel handlers all
	/// check that it is inactive before acting.
	/// </summary>
	public GameObject _blackBG;

	/// <summary>
	/// Shown by AlreadyPopup; while it is active, a repeat buy of an owned gun returns without
	/// starting the popup again.
	/// </summary>
	public GameObject _alreadyPurchase;

	/// <summary>
	/// Gun display objects; index i is the same gun number used in the BuyItemNumber&lt;i&gt; key
	/// and the price array, with 0-3 the normal tier and 4-7 the gold tier. _selectItem is compared
	/// against these by reference.
	/// </summary>
	public GameObject[] _gunState = new GameObject[7];
	const string WEAPON_KEY = "WEAPON_KEY";

	/// <summary>
	/// Values 0-7 line up with _gunState indices and NONE is -1, so a field left at its default
	/// reads NORMAL (0), which agrees with Start selecting _gunState[0].
	/// </summary>
	enum WEAPONSELECT {
		NONE = -1,
		NORMAL,
		GOOD,
		GREAT,
		ULTRA,
		B_NORMAL,
		B_GOOD,
		B_GREAT,
		B_ULTRA
	}

	WEAPONSELECT weaponSelect;
	

  	public List <GunClass> guns = new List <GunClass>();

	/// <summary>
	/// OnBuy charges the Price of these GunClass fields, while the price shown to the player comes
	/// from the price array.
	/// </summary>
	GunClass normal = new GunClass (0, "normal gun", 10, 50);
	GunClass good = new GunClass (1, "good gun", 14, 90);
	GunClass great = new GunClass (2, "great gun", 18, 150);
	GunClass ultra = new GunClass (3, "ultra gun", 22, 180);
	GunClass g_normal = new GunClass (4, "g_normal gun", 30, 400);
	GunClass g_good = new GunClass (5, "g_good gun", 35, 470);
	GunClass g_great = new GunClass (6, "g_great gun", 40, 600);
	GunClass g_ultra = new GunClass (7, "g_ultra gun", 45, 800);

	public GameObject _selectItem;

	public AudioClip _errorSound, _buySound, _noButterSound;

	float _width, _height;

	AudioSource  mainCamAudio;
	void Start ()
	{
		// Sets the key set EncryptedPlayerPrefs uses, before this scene does any read or write
		// through it.
		EncryptedPlayerPrefs.keys = new string[5] {"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5"};
		// Any object named MainSound is destroyed on entry to this scene.
		_charaSoundObj = GameObject.Find("MainSound");
		
		if(_charaSoundObj != null)
		{
			Destroy(_charaSoundObj);
		}

		// Starting selection is the first normal-tier gun, so labels and the highlighted pad are
		// valid from the first frame.
		_selectItem = _gunState[0];


		NGUITools.SetActive(_alreadyPurchase, false);

		mainCamAudio = GameObject.Find("Camera").GetComponent<AudioSource>();

		// Background sound is switched by enabling or disabling the camera's AudioSource according
		// to MenuMgr.isBgSound.
		if (MenuMgr.isBgSound) 
		{
			mainCamAudio.enabled = true;
		}

		else 
		{
			mainCamAudio.enabled = false;
		}

		butterCoin = GameObject.Find("CoinMgr").GetComponent<ButterCoin>();

		_width = Screen.width;
		_height = Screen.height;

		currentButter = ButterCoin.Instance().myButter;

		// Only the four normal-tier guns go into this list; the purchase path uses the GunClass
		// fields directly.
		guns.Add (normal);
		guns.Add (good);
		guns.Add (great);
		guns.Add (ultra);

		GunClass findNormal = guns.Find (n => n.Id == 0);
	}

	void Update ()
	{
		// Activates the selected gun's object; CheckNormalPanel and CheckGoldPanel, called just
		// after, deactivate every unselected one, so the selected gun ends up the only one shown.
		switch (weaponSelect)
		{
			case WEAPONSELECT.NONE:
				for (int i = 0; i < _gunState.Length; i++) 
				{
					_gunState[i].SetActive(false);
				}
				break;

			case WEAPONSELECT.NORMAL :
				_gunState[0].SetActive(true);
            	break;

			case WEAPONSELECT.GOOD :
           		_gunState[1].SetActive(true);
		        break;
		    
		 	case WEAPONSELECT.GREAT :
		        _gunState[2].SetActive(true);
		        break;
		    
		 	case WEAPONSELECT.ULTRA :
		        _gunState[3].SetActive(true);
		        break;

		 	case WEAPONSELECT.B_NORMAL :
		        _gunState[4].SetActive(true);
		        break;

		 	case WEAPONSELECT.B_GOOD :
		        _gunState[5].SetActive(true);
		        break;

		 	case WEAPONSELECT.B_GREAT :
		        _gunState[6].SetActive(true);
		        break;

		 	case WEAPONSELECT.B_ULTRA :
		        _gunState[7].SetActive(true);
		        break;
		}


		CheckNormalPanel();
		CheckGoldPanel();
	}

	public UILabel gunNameLabel, gunPrice;
	public int[] price;
	
	void OnGUI()
	{
		GUIStyle font = new GUIStyle ();
		font.fontSize = 17;
		font.font = this._font;

		// Rewritten on every OnGUI call, so the balance shown follows purchases without a separate
		// refresh.
		myButter.text = ButterCoin.Instance().ShowCash();

		// Each block matches one gun by reference and reads price[i], so the price array needs an
		// entry for every index 0-7.
		if (_selectItem == _gunState[0])
		{
			gunNameLabel.text = "MP5";
			gunPrice.text = price[0].ToString();
		}

		if (_selectItem == _gunState[1])
		{
			gunNameLabel.text = "UMP";
			gunPrice.text = price[1].ToString();
		}

		if (_selectItem == _gunState[2])
		{
			gunNameLabel.text = "SalientGlock";
			gunPrice.text = price[2].ToString();
		}

		if (_selectItem == _gunState[3])
		{
			gunNameLabel.text = "P90";
			gunPrice.text = price[3].ToString();
		}

		if (_selectItem == _gunState[4])
		{
			gunNameLabel.text = "Butter DesertEagle";
			gunPrice.text = price[4].ToString();
		}

		if (_selectItem == _gunState[5])
		{
			gunNameLabel.text = "Butter Shotgun";
			gunPrice.text = price[5].ToString();
		}

		if (_selectItem == _gunState[6])
		{
			gunNameLabel.text = "Butter TMP";
			gunPrice.text = price[6].ToString();
		}

		if (_selectItem == _gunState[7])
		{
			gunNameLabel.text = "Butter AK47";
			gunPrice.text = price[7].ToString();
		}
	}

	/// <summary>
	/// For the four normal-tier guns, gives the selected pad itempanel2_pad and the others
	/// itempanel1_pad, and deactivates each unselected gun object; the sprites are looked up by
	/// name on every call, which is every frame.
	/// </summary>
	void CheckNormalPanel()
	{
		UISprite spriteNormal = GameObject.Find("Sprite(nPanel)").GetComponent<UISprite>();
		UISprite spriteGood = GameObject.Find("Sprite(gPanel)").GetComponent<UISprite>();
		UISprite spriteGreat = GameObject.Find("Sprite(GtPanel)").GetComponent<UISprite>();
		UISprite spriteUltra = GameObject.Find("Sprite(uPanel)").GetComponent<UISprite>();

		if (_selectItem == _gunState[0])
		{
			spriteNormal.spriteName = "itempanel2_pad";
		}

		else
		{
			_gunState[0].SetActive(false);
			spriteNormal.spriteName = "itempanel1_pad";
		}

		if (_selectItem == _gunState[1])
		{
			spriteGood.spriteName = "itempanel2_pad";
		}

		else
		{
			_gunState[1].SetActive(false);
			spriteGood.spriteName = "itempanel1_pad";
		}

		if (_selectItem == _gunState[2])
		{
			spriteGreat.spriteName = "itempanel2_pad";
		}

		else
		{
			_gunState[2].SetActive(false);
			spriteGreat.spriteName = "itempanel1_pad";
		}

		if (_selectItem == _gunState[3])
		{
			spriteUltra.spriteName = "itempanel2_pad";
		}

		else
		{
			_gunState[3].SetActive(false);
			spriteUltra.spriteName = "itempanel1_pad";
		}
	}

	/// <summary>
	/// Same pattern as CheckNormalPanel for guns 4-7, except the selected gold pad uses
	/// itempanel3_pad.
	/// </summary>
	void CheckGoldPanel()
	{
		UISprite gspriteNormal = GameObject.Find("Sprite(G_nPanel)").GetComponent<UISprite>();
		UISprite gspriteGood = GameObject.Find("Sprite(G_gPanel)").GetComponent<UISprite>();
		UISprite gspriteGreat = GameObject.Find("Sprite(G_GtPanel)").GetComponent<UISprite>();
		UISprite gspriteUltra = GameObject.Find("Sprite(G_uPanel)").GetComponent<UISprite>();

		if (_selectItem == _gunState[4])
		{
			gspriteNormal.spriteName = "itempanel3_pad";
		}

		else
		{
			_gunState[4].SetActive(false);
			gspriteNormal.spriteName = "itempanel1_pad";	
		}

		if (_selectItem == _gunState[5])
		{
			gspriteGood.spriteName = "itempanel3_pad";
		}
		else
		{
			_gunState[5].SetActive(false);
			gspriteGood.spriteName = "itempanel1_pad";
		}

		if (_selectItem == _gunState[6])
		{
			gspriteGreat.spriteName = "itempanel3_pad";
		}
		else
		{
			_gunState[6].SetActive(false);
			gspriteGreat.spriteName = "itempanel1_pad";
		}

		if (_selectItem == _gunState[7])
		{
			gspriteUltra.spriteName = "itempanel3_pad";
		}
		else
		{
			_gunState[7].SetActive(false);
			gspriteUltra.spriteName = "itempanel1_pad";
		}
	}

	void OnClickBack()
	{
		// Leaving the shop is ignored while a popup holds the overlay.
		if (!_blackBG.activeSelf)
		{
			Application.LoadLevel("1_equipScene");
		}
	}

	public GameObject _blankPopup;

	/// <summary>
	/// Opens the confirmation popup under the overlay; nothing is charged until BlankPopupOK.
	/// </summary>
	void OnClickBuy()
	{
		if (!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);

			NGUITools.SetActive(_blankPopup, true);

		}
	}

	/// <summary>
	/// Confirm button of the buy popup. The popup closes before the purchase attempt, so on a
	/// failed purchase NotEnoughPanel's overlay stays on until OnClickCancel.
	/// </summary>
	void BlankPopupOK()
	{
		BlankPopupClose();
		// Runs after the overlay is cleared, so NotEnoughPanel can raise it again.
		OnBuy();
	}

	void BlankPopupClose()
	{
		NGUITools.SetActive(_blackBG, false);
		NGUITools.SetActive(_blankPopup, false);
	}

	/// <summary>
	/// Ownership is checked first. A gun counts as owned when its stored "BuyItemNumber&lt;i&gt;"
	/// value equals i (an unset one reads -1), and an owned gun is never charged again.
	/// </summary>
	void OnBuy()
	{
		// Only the selected gun's key decides; a match ends OnBuy before any charge.
		for (int i = 0; i < 8; i++)
		{
			if (_selectItem == _gunState[i])
			{
				if (EncryptedPlayerPrefs.GetInt("BuyItemNumber" + i, -1) == (i))
				{
					// A second press while the notice is still showing does nothing, instead of
					// stacking another coroutine.
					if (_alreadyPurchase.activeSelf)
					{
						return;
					}

					else
					{
						// Starts the already-owned notice, then returns before any charging block
						// below runs.
						StartCoroutine(AlreadyPopup());
						return;
					}
				}
			}

				
		}


		// Exactly one block below matches _selectItem. Example: with 120 butter and a Price of 90,
		// the check passes, 30 remains and SaveBuyData stores it; with 60 butter nothing is
		// deducted and NotEnoughPanel opens.
		if (_selectItem == _gunState[0])			
		{	
			if (ButterCoin.Instance().myButter >= normal.Price)
			{
				ButterCoin.Instance().myButter -= normal.Price;
				SaveBuyData();
				
			}

			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[1])
		{
			if (ButterCoin.Instance().myButter >= good.Price)
			{
				ButterCoin.Instance().myButter -= good.Price;
				SaveBuyData();
			}
			
			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[2])
		{
			if (ButterCoin.Instance().myButter >= great.Price)
			{
				ButterCoin.Instance().myButter -= great.Price;
				SaveBuyData();
			}
			
			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[3])
		{
			if (ButterCoin.Instance().myButter >= ultra.Price)
			{
				ButterCoin.Instance().myButter -= ultra.Price;
				SaveBuyData();
			}
			
			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[4])			
		{	
			if (ButterCoin.Instance().myButter >= g_normal.Price)
			{
				ButterCoin.Instance().myButter -= g_normal.Price;
				SaveBuyData();
			}

			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[5])
		{
			if (ButterCoin.Instance().myButter >= g_good.Price)
			{
				ButterCoin.Instance().myButter -= g_good.Price;
				SaveBuyData();
			}
			
			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[6])
		{
			if (ButterCoin.Instance().myButter >= g_great.Price)
			{
				ButterCoin.Instance().myButter -= g_great.Price;
				SaveBuyData();
			}
			
			else
			{
				NotEnoughPanel();
			}
		}

		if (_selectItem == _gunState[7])
		{
			if (ButterCoin.Instance().myButter >= g_ultra.Price)
			{
				ButterCoin.Instance().myButter -= g_ultra.Price;
				SaveBuyData();
			}
			
			else
			{
				NotEnoughPanel();
			}
		}
	}
	/// <summary>
	/// TweenAlpha.Begin takes a duration then a target alpha, so the notice appears fully opaque at
	/// once, stays 2 s, fades out over 1 s, and is deactivated after that, about 3 s in all.
	/// </summary>
	IEnumerator AlreadyPopup ()
	{
		if (MenuMgr.isEffectSound)
		{
			audio.PlayOneShot(_errorSound);	
		}

		NGUITools.SetActive(_alreadyPurchase, true);
		TweenAlpha.Begin(_alreadyPurchase, 0.0f, 1f);
		yield return new WaitForSeconds (2.0f);
		TweenAlpha.Begin(_alreadyPurchase, 1f, 0.0f);
		yield return new WaitForSeconds (1.0f);
		NGUITools.SetActive(_alreadyPurchase, false);
	}

	/// <summary>
	/// Stores the balance OnBuy has already reduced, then marks the selected gun owned by writing
	/// its own index under BuyItemNumber&lt;i&gt;. Example: buying gun 2 stores BuyItemNumber2 = 2,
	/// and the next OnBuy reads 2 == 2 and refuses to charge again.
	/// </summary>
	void SaveBuyData()
	{
		if (MenuMgr.isEffectSound) 
		{
			audio.PlayOneShot(_buySound);	
		}
		EncryptedPlayerPrefs.SetInt("ButterCoin", ButterCoin.Instance().myButter);
	
		if (_selectItem == _gunState[0])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber0", 0);
		}

		if (_selectItem == _gunState[1])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber1", 1);
		}

		if (_selectItem == _gunState[2])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber2", 2);
		}

		if (_selectItem == _gunState[3])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber3", 3);
		}

		if (_selectItem == _gunState[4])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber4", 4);
		}

		if (_selectItem == _gunState[5])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber5", 5);
		}

		if (_selectItem == _gunState[6])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber6", 6);
		}

		if (_selectItem == _gunState[7])
		{
			EncryptedPlayerPrefs.SetInt("BuyItemNumber7", 7);
		}
	}

	/// <summary>
	/// Creates a ParseObject of class User with FBid set from FB.UserId and a weapon&lt;n&gt; field
	/// equal to n; SaveAsync returns a task that is not awaited, so the method returns before the
	/// save finishes.
	/// </summary>
	void SavingParseObj(int weaponNum)
	{
		ParseObject userWeaponObj = new ParseObject("User");
		userWeaponObj["FBid"] = FB.UserId;
		userWeaponObj["weapon" + weaponNum] = weaponNum;
		userWeaponObj.SaveAsync();
	}

	/// <summary>
	/// Failure path of OnBuy: starts a ping-pong scale punch on the panel, shows it, plays the
	/// no-butter sound if effects are on, and raises the overlay, which stays until OnClickCancel.
	/// </summary>
	void NotEnoughPanel()
	{
		iTween.PunchScale(_notEnoughPanel, iTween.Hash("time", 0.5, "y", 1, "easetype", iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.pingPong));
		NGUITools.SetActive(_notEnoughPanel, true);

		if (MenuMgr.isEffectSound)
		{
			audio.PlayOneShot(_noButterSound);	
		}

		NGUITools.SetActive(_blackBG, true);
	}

	/// <summary>
	/// Opens the purchase panel from inside the not-enough popup, where the overlay is already
	/// active, so it is left as is.
	/// </summary>
	void PurchaseOfNotEnoughPanel()
	{
		NGUITools.SetActive(_purchasePanel, true);
	}

	/// <summary>
	/// Closes both popups and releases the overlay lock, which lets selection, back and buy clicks
	/// through again.
	/// </summary>
	void OnClickCancel()
	{
		NGUITools.SetActive(_notEnoughPanel, false);
		NGUITools.SetActive(_purchasePanel, false);

		NGUITools.SetActive(_blackBG, false);
	}

	/// <summary>
	/// Each selection handler sets _selectItem and the matching weaponSelect together, since
	/// Update, OnGUI and OnBuy read one or the other.
	/// </summary>
	void ViewNormalGunImage()
	{	
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[0];
			weaponSelect = WEAPONSELECT.NORMAL;
		}
	}

	void ViewGoodGunImage()
	{
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[1];
			weaponSelect = WEAPONSELECT.GOOD;
		}
	}

	void ViewGreatGunImage()
	{
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[2];
			weaponSelect = WEAPONSELECT.GREAT;
		}
	}

	void ViewUltraGunImage()
	{
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[3];
			weaponSelect = WEAPONSELECT.ULTRA;
		}
	}

	void GoldNormalGunImage()
	{
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[4];
			weaponSelect = WEAPONSELECT.B_NORMAL;
		}
	}

	void GoldGoodGunImage()
	{	
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[5];
			weaponSelect = WEAPONSELECT.B_GOOD;
		}
	}

	void GoldGreatGunImage()
	{
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[6];
			weaponSelect = WEAPONSELECT.B_GREAT;
		}
	}

	void GoldUltraGunImage()
	{
		if (!_blackBG.activeSelf)
		{
			_selectItem = _gunState[7];
			weaponSelect = WEAPONSELECT.B_ULTRA;
		}
	}

	/// <summary>
	/// Opens the purchase panel directly, only when no other popup holds the overlay.
	/// </summary>
	void OnPurchasePanel()
	{
		if (!_blackBG.activeSelf)
		{
			NGUITools.SetActive(_blackBG, true);
			NGUITools.SetActive(_purchasePanel, true);
		}
	}
}
