// Stand-in for NGUI's widgets and NGUITools: UILabel, UISprite and UIGrid keep what the scripts
// set (nothing is drawn); NGUITools.SetActive switches an object on or off.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public int spacingY;
    public int fontSize = 16;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UIGrid : MonoBehaviour { }

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }
}
