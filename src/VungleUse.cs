/*
 * Starts the Vungle Android ad plugin and asks for a modal ad on awake, then calls its resume hook
 * at start.
 */
using UnityEngine;
public class VungleUse : MonoBehaviour
{
    public const string vungleID = "YOUR_VUNGLE_APP_ID";
    void Awake()
    {
        VungleAndroid.init(vungleID);
        VungleAndroid.playModalAd(true);        
    }
    void Start()
    {
        VungleAndroid.onResume();
    }
}
