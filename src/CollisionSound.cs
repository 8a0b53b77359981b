/*
 * Maps a weapon's sound material to an impact clip and plays it once at the main camera's
 * position. Glass forces the input volume to 1, and any material not matched here uses the generic
 * thud.
 */
using UnityEngine;

public static class CollisionSound
{
	public static void Play(string material, string otherMaterial, float volume)
	{
		string soundName = "thud-generic";
		if (material == "Glass")
		{
			Debug.Log("Play thud glass");
			soundName = "thud-glass";
			volume = 1f;
		}
		else if (material == "Ceramic")
		{
			soundName = "thud-plate";
		}
		else if (material == "Wood")
		{
			soundName = "thud-wood";
		}
		
		// All material sounds are scaled here, so an input volume of 1.0 plays at 0.1.
		PlaySound(soundName, volume * 0.1f);
	}
	
	public static void PlaySound(string soundName, float volume)
	{
		AudioClip clip = Resources.Load("Sounds/" + soundName) as AudioClip;
		if (clip != null)
		{
			AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
		}
		else
		{
			Debug.Log("Missing Sound: " + soundName);
		}
	}
}
