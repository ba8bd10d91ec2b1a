/*
 * Keeps its GameObject alive across scene loads from Start onward.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	void Start()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
}
