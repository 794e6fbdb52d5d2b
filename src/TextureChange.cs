using UnityEngine;

/// <summary>
/// Gives this object's own material instance the chosen texture.
/// </summary>
public class TextureChange : MonoBehaviour {
	
	private Material mat ;
	
	public Texture _texture ;
	
	// Use this for initialization
	void Start () {
		mat = transform.renderer.material ;
		mat.mainTexture = _texture ;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDestroy() {
		// Clears the texture and frees the material copy when the object goes away.
		mat.mainTexture = null ;
		Destroy(mat) ;
	}
}
