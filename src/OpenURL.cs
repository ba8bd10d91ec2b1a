/*
 * Opens the configured url with the platform's default handler when GoToUrl is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {

	public string url;

	public void GoToUrl()
	{
		Application.OpenURL (url);
	}


}
