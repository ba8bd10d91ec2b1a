/*
 * Destroys its GameObject the configured number of seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour {

	public float time = 1f;

	void Start()
	{
		Destroy(gameObject, time);
	}

	void Update () 
	{
	
	}
}
