using UnityEngine;

public class LoadSceneOnBack : MonoBehaviour {

	public string sceneName = "Menu";
	// Update is called once per frame
	void Update () {
	
		// GetKey is true every frame Escape or Android back is held, so Load can be called
		// repeatedly.
		if(Input.GetKey(KeyCode.Escape))
		{
			Load();
		}
	}

	public void Load()
	{
		Application.LoadLevel(sceneName);
	}
}
