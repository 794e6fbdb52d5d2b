/*
 * Keeps stamina in a static counter shared by every instance and shows it as the fill amount of a
 * UI sprite when stamina is spent.
 */
using UnityEngine;

public class StaminaScript : MonoBehaviour {
    public UISprite _uiSprite;
    public static int currentStamina = 4;
    public int maxStamina = 4;
    public Font _font;
    public float _width, _height;
	// Use this for initialization
	void Start () {
        _width = Screen.width;
        _height = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void UseStamina()
    {
        currentStamina--;
        if(currentStamina <= 0)
        {
            currentStamina = 0;
        }
        // Each point fills a quarter, so 3 points give 0.75, which matches a maximum of 4.
        _uiSprite.fillAmount = currentStamina * 0.25f;
    }

}
