/*
 * Picks one of thirteen textures for this object's material, once at Start, from the character
 * chosen in CharacterSelectMgr.characterNumber. The number 1 to 13 is first mapped to a CHARACTER
 * value. The switch then indexes _texture by that value's position, so number n ends up as
 * _texture[n - 1].
 */
using UnityEngine;

public class MaterialSet : MonoBehaviour {

    /// <summary>
    /// Declared order matters: each member's position is the _texture index the switch uses, from
    /// SKY at 0 to PEPPER at 12.
    /// </summary>
    enum CHARACTER
    {
        SKY,
        UNIVERSE,
        DEADLOX,
        HUSKY,
        SSUNDEE,
        JEROME,
        BAJAN,
        MONKEY,
        LION,
        DECEPT,
        GINGER,
        TASHA,
        PEPPER
    }

    /// <summary>
    /// Left at its default, the first member SKY, when characterNumber is outside 1 to 13, so such
    /// a number shows _texture[0].
    /// </summary>
    CHARACTER characterSet;
    Material mat;
    /// <summary>
    /// Must hold at least 13 textures in the enum's order. For example, characterNumber 5 maps to
    /// SSUNDEE and so to _texture[4].
    /// </summary>
    public Texture[] _texture;

	// Use this for initialization
	void Start () {

       // Reading renderer.material gives this renderer its own material instance, so the texture
       // change does not reach other objects that share the original material.
       mat = transform.renderer.material;

        if (CharacterSelectMgr.characterNumber == 1)
        {
            characterSet = CHARACTER.SKY;
        }
        if (CharacterSelectMgr.characterNumber == 2)
        {
            characterSet = CHARACTER.UNIVERSE;
        }
        if (CharacterSelectMgr.characterNumber == 3)
        {
            characterSet = CHARACTER.DEADLOX;
        }
        if (CharacterSelectMgr.characterNumber == 4)
        {
            characterSet = CHARACTER.HUSKY;
        }
        if (CharacterSelectMgr.characterNumber == 5)
        {
            characterSet = CHARACTER.SSUNDEE;
        }
        if (CharacterSelectMgr.characterNumber == 6)
        {
            characterSet = CHARACTER.JEROME;
        }
        if (CharacterSelectMgr.characterNumber == 7)
        {
            characterSet = CHARACTER.BAJAN;
        }
        if (CharacterSelectMgr.characterNumber == 8)
        {
            characterSet = CHARACTER.MONKEY;
        }
        if (CharacterSelectMgr.characterNumber == 9)
        {
            characterSet = CHARACTER.LION;
        }
        if (CharacterSelectMgr.characterNumber == 10)
        {
            characterSet = CHARACTER.DECEPT;
        }
        if (CharacterSelectMgr.characterNumber == 11)
        {
            characterSet = CHARACTER.GINGER;
        }
        if (CharacterSelectMgr.characterNumber == 12)
        {
            characterSet = CHARACTER.TASHA;
        }
        if (CharacterSelectMgr.characterNumber == 13)
        {
            characterSet = CHARACTER.PEPPER;
        }


        // Each case uses a fixed index, so adding a character needs a new enum member, a new
        // number test above and a new case here, all in the same order.
        switch (characterSet)
        {
            case CHARACTER.SKY:
                mat.mainTexture = _texture[0];
                break;
            case CHARACTER.UNIVERSE:
                mat.mainTexture = _texture[1];
                break;
            case CHARACTER.DEADLOX:
                mat.mainTexture = _texture[2];
                break;
            case CHARACTER.HUSKY:
                mat.mainTexture = _texture[3];
                break;
            case CHARACTER.SSUNDEE:
                mat.mainTexture = _texture[4];
                break;
            case CHARACTER.JEROME:
                mat.mainTexture = _texture[5];
                break;
            case CHARACTER.BAJAN:
                mat.mainTexture = _texture[6];
                break;
            case CHARACTER.MONKEY:
                mat.mainTexture = _texture[7];
                break;
            case CHARACTER.LION:
                mat.mainTexture = _texture[8];
                break;
            case CHARACTER.DECEPT:
                mat.mainTexture = _texture[9];
                break;
            case CHARACTER.GINGER:
                mat.mainTexture = _texture[10];
                break;
            case CHARACTER.TASHA:
                mat.mainTexture = _texture[11];
                break;
            case CHARACTER.PEPPER:
                mat.mainTexture = _texture[12];
                break;
        }

	}
}
