/*
 * Loads the scene named by level, either automatically in Start when loadOnStart is set or
 * whenever Load is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour {

	public bool loadOnStart;
	public string level = "Menu";

	// Use this for initialization
	void Start () {
		if(loadOnStart)
		{
			Application.LoadLevel(level);	
		}
	}

	public void Load()
	{
        SceneManager.LoadScene(level);
	}

}
