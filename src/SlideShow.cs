/*
 * Shows a list of textures on this object's GUITexture, centred on its pixel inset, and moves to
 * the next one every changeTime seconds, going back to the first after the last.
 */
using UnityEngine;

public class SlideShow : MonoBehaviour {
	public Texture2D[] slides;
	private int currentSlide = 0;
	public float changeTime = 10.0f;
	/// <summary>
	/// Starts at 1, so the first change comes about changeTime - 1 seconds after Start (9 s with
	/// the default 10).
	/// </summary>
	private float timeSinceLast = 1f;
	
	void Start(){
		guiTexture.texture = slides[currentSlide];
		guiTexture.pixelInset = new Rect(-slides[currentSlide].width/2, -slides[currentSlide].height/2, slides[currentSlide].width, slides[currentSlide].height);
		currentSlide++;
	}

	void Update () {
		if (timeSinceLast > changeTime && currentSlide < slides.Length) {
			guiTexture.texture = slides[currentSlide];
			guiTexture.pixelInset = new Rect(-slides[currentSlide].width/2, -slides[currentSlide].height/2, slides[currentSlide].width, slides[currentSlide].height);
			timeSinceLast = 0;
			currentSlide++;
		}
	
		timeSinceLast += Time.deltaTime;
		
		if(currentSlide == slides.Length)
			currentSlide = 0;
	}
}
