using UnityEngine;

public class LogLaunchData : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    // This launch is counted first, so the first launch reads 1.
	    PlayerPrefs.SetInt("AppLaunchedTimes", PlayerPrefs.GetInt("AppLaunchedTimes", 0) + 1);
	    PlayerPrefs.Save();
	    if (PlayerPrefs.GetInt("AppLaunchedTimes", 1) == 1)
	    {
	        Debug.Log("First launch");
	    }
	}
}
