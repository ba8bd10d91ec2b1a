using UnityEngine;

public class LogLaunchData : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    // A missing key counts as the first launch.
	    if (PlayerPrefs.GetInt("AppLaunchedTimes", 1) == 1)
	    {

	    }
	}
}
