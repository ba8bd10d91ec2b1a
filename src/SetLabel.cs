/*
 * ChangeText replaces the text of this object's own UILabel with the text field.
 */
using UnityEngine;

public class SetLabel : MonoBehaviour
{
	public UILabel label;
	public string text = "LOADING...";
	// Use this for initialization
	void Start ()
	{
		label = GetComponent<UILabel> ();
	}
	
	public void ChangeText ()
	{
		label.text = text;
	}
}
