/*
 * Keeps a mute flag in PlayerPrefs and applies it to the AudioListener volume in SetForMute, which
 * runs on Awake. Mute and Unmute only write the flag and leave the volume alone.
 */
using UnityEngine;

public class SoundMute : MonoBehaviour
{

	void Awake()
	{
		SetForMute();
	}

	public void Mute()
	{

		PlayerPrefs.SetInt("mute", 1); // mute

	}

	public void Unmute()
	{
		PlayerPrefs.SetInt("mute", 0);
	}

	public void SetForMute()
	{

		if(PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 1)
		{
			AudioListener.volume = 0; 
		}
		else
		{
			AudioListener.volume = 1; 
		}

	}

	public bool IsMuted()
	{

		if(PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 1)
		{
			return true;
		}

		return false;
	}

}
