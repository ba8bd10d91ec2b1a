/*
 * Fetches a banner campaign once at Start: gameID fills the URL template's {0}, then a coroutine
 * sends a GET and logs either the error or the response body.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class ZenderoBannerFetcher : MonoBehaviour{

	public string bannerFetchURL = "http://ads.campaigns.example/api/v1/campaign/{0}";
	public string gameID = "1";

	void Start () 
	{
		// Overwrites the template in place with the formatted URL.
		bannerFetchURL = string.Format(bannerFetchURL, gameID);
		fetchBanners();
	}

	private void fetchBanners () {
		StartCoroutine(fetchCampaign());
	}

	IEnumerator fetchCampaign () {
		UnityWebRequest request = UnityWebRequest.Get(bannerFetchURL);
		yield return request.SendWebRequest();

		if (request.error != null)
			Debug.LogError("Banner fetch failed: " + request.error);
		else
			Debug.Log("Banner campaign: " + request.downloadHandler.text);
	}
}
