using UnityEngine;

public class DeletePrefs : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Wipes every saved PlayerPrefs key, including sticker unlocks and mute, on each Awake.
		PlayerPrefs.DeleteAll();
	}
}
