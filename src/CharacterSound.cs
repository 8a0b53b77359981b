/*
 * Plays a character's voice clips through a single AudioSource, which Start adds if the object has
 * none. PlaySound loads a clip by name from Resources/Sounds and plays it at full volume.
 * PlayHurtSound picks a random name from HurtSounds and plays it as a priority call.
 */
using UnityEngine;

public class CharacterSound : MonoBehaviour {
	public bool SoundEnabled { get; set; }
	
	public string[] HurtSounds;
	
	// Use this for initialization
	void Start () {
		SoundEnabled = true;
		
		// Create an audio source if there is none.
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PlayHurtSound()
	{
		if (HurtSounds != null && HurtSounds.Length > 0)
		{
			System.Random rand = new System.Random();
			// The upper bound of Next is exclusive, so with three names the index is 0, 1 or 2.
			int randIndex = rand.Next(0, HurtSounds.Length);
			PlaySound(HurtSounds[randIndex], true);
		}
	}
	
	public void PlaySound(string soundName, bool priority)
	{
		if (SoundEnabled)
		{
			AudioSource source = GetComponent<AudioSource>();
			// A priority call cuts off whatever is playing; a non-priority call is dropped while
			// the source is busy.
			if (source.isPlaying == false || priority)
			{
				AudioClip clip = Resources.Load("Sounds/" + soundName) as AudioClip;
				if (clip != null)
				{
					source.clip = clip;
					source.volume = 1.0f;
					source.Play();
				}
				else
				{
					Debug.Log("Missing Sound: " + soundName);
				}
			}
		}
	}
}
