// Stand-in for Unity 4's assets: AudioClip, Texture, Texture2D, Material, Font and GUIStyle. No
// pixels and no sound: they carry what the scripts read and set.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Font : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            if (propertyName == "_MainTex") mainTexture = texture;
        }
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
    }
}
