using UnityEngine;

public class OnBackExit : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		// Escape is also the Android back button. Application.Quit does nothing in the editor.
		if (Input.GetKey(KeyCode.Escape))
		{
			Quit();
		}
	}

	public void Quit()
	{
		Application.Quit();
	}
}
