/*
 * Sets the Animator's "JumpDown" flag while this object overlaps a collider named "JumpTrigger",
 * and clears it when the overlap ends.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour {

	private Animator animator;

	// Use this for initialization
	void Start () 
	{
		animator = gameObject.GetComponent<Animator>();
	
	}
	
	 void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name == "JumpTrigger")
			animator.SetBool("JumpDown", true);

		
	}

	 void OnTriggerExit(Collider col)
    {
		if(col.gameObject.name == "JumpTrigger")
			animator.SetBool("JumpDown", false);

		
	}


}
