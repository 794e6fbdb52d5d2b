using UnityEngine;

public class Sound : MonoBehaviour {
	
	private static Sound instance;
	private AudioSource audio;
		
	public AudioClip _audioClip;
	
	/// <summary>
	/// Lazily makes a copy of the "Sound" resource and returns the copy's Sound component.
	/// </summary>
	public static Sound Instance{
		get{
			if(instance == null){
				GameObject obj = (GameObject)Instantiate(Resources.Load("Sound"));
				instance = obj.GetComponent<Sound>();
			}
			return instance;
		}
	}
	
	void Awake(){
		audio = gameObject.GetComponent<AudioSource>();
	}
	
	public void PlayEffect(){		
		// Both the audio source and the clip may be missing; playback is skipped rather than
		// failing.
		if(audio == null)
			return;	
			
		if(_audioClip == null)
			return;
			
		audio.PlayOneShot(_audioClip);
	}
}
