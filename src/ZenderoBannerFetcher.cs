using UnityEngine;
using UnityEngine.Networking;

public class ZenderoBannerFetcher : MonoBehaviour{

	private string bannerFetchURL = "http://ads.campaigns.example/api/v1/campaign/{0}";
	public string gameID = "1";

	void Start () 
	{
		// gameID fills the {0} placeholder, so set it before Start.
		bannerFetchURL = string.Format(bannerFetchURL, gameID);
		fetchBanners();
	}

	private void fetchBanners () {


	}
}
