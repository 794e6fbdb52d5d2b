using UnityEngine;

public class Sound : MonoBehaviour {
	
	private static Sound instance;
	private AudioSource audio;
		
	private AudioClip _audioClip;
	
	/// <summary>
	/// Lazily loads the "Sound" resource and returns its Sound component.
	/// </summary>
	public static Sound Instance{
		get{
			if(instance == null){
				GameObject obj = (GameObject)Resources.Load("Sound");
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
