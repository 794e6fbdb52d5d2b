using UnityEngine;

/// <summary>
/// The coins on "CoinMgr": myButter is the saved wallet, butter what this stage has collected.
/// </summary>
public class ButterCoin : MonoBehaviour {

	public int myButter;
	public int butter;

	static ButterCoin instance;

	/// <summary>
	/// The ButterCoin of the scene's "CoinMgr"; when there is none, a "CoinMgr" with one is made.
	/// </summary>
	public static ButterCoin Instance() {
		if (instance == null) {
			GameObject coinMgr = GameObject.Find("CoinMgr");
			if (coinMgr == null) {
				coinMgr = new GameObject("CoinMgr");
			}
			instance = coinMgr.GetComponent<ButterCoin>();
			if (instance == null) {
				instance = coinMgr.AddComponent<ButterCoin>();
			}
		}
		return instance;
	}

	void Awake () {
		myButter = EncryptedPlayerPrefs.GetInt("ButterCoin");
	}

	public string ShowCash() {
		return myButter.ToString();
	}

	public string ShowCollectButter() {
		return butter.ToString();
	}

	public void SaveData() {
		myButter += butter;
		EncryptedPlayerPrefs.SetInt("ButterCoin", myButter);
	}
}
