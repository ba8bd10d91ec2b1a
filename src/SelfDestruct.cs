/*
 * Destroys its GameObject in one of three modes chosen in Start. It can go after a randomized
 * delay, once it has no children, or once it has fewer descendants than lowestChildAmount. The
 * timer mode uses a coroutine, and the child modes set flags that Update checks every frame.
 */
using UnityEngine;
using System.Collections;

public class SelfDestruct : MonoBehaviour {

	public float selfDestructTimer = 1.0f;
	public float deviation = 1.0f;
	public float minimum;

	public int lowestChildAmount = 1;

	private Transform t;

    public enum SelfDestructType
    {
        Timer,
        IsEmpty,
        ChildrenAmount
    }

    public SelfDestructType selfDestructType;

	private bool _destructOnEmpty;
	private bool _destructWhenLessThan;

	void Start () 
	{
		switch(selfDestructType)
		{
			case SelfDestructType.Timer:
				// With a timer of 1, a deviation of 1 and a minimum of 0, 1-1 is not above the
				// minimum, so the range is 1 to 2; a timer of 3 gives 2 to 4.
				float tempTimer = (selfDestructTimer - deviation <= minimum ? selfDestructTimer : selfDestructTimer - deviation);
				selfDestructTimer = Random.Range(tempTimer, selfDestructTimer + deviation); // deviation and set timer
				StartCoroutine(Destruction());
				break;

			case SelfDestructType.IsEmpty:
				_destructOnEmpty = true;
				break;

			case SelfDestructType.ChildrenAmount:
				_destructWhenLessThan = true;
				break;
		}



	}

	void Update () 
	{
		if (_destructOnEmpty && !gameObject.HasChildren(1))
			Destroy(gameObject);

		if (_destructWhenLessThan && !gameObject.HasChildren(lowestChildAmount))
			Destroy(gameObject);
	}

	
	IEnumerator Destruction () 
	{
		yield return new WaitForSeconds(selfDestructTimer);
		Destroy (this.gameObject);
	}
}
