/*
 * Places a tutorial pointer at a fixed local position chosen by the level name saved in
 * PlayerPrefs under LevelKey, and hides it on the first mouse press. For the names "Level 1" to
 * "Level 9" it is moved and shown. Any other value, including a missing key, deactivates the
 * object in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialFinger : MonoBehaviour 
{
    public string LevelKey = "Level";
	/// <summary>
	/// Set to true in every listed level case and cleared on the first click, after which Update
	/// does nothing more.
	/// </summary>
	private bool show = true;
	static Dictionary<string, int> cv;

	//load from save
	void Awake()
	{
        Debug.Log(PlayerPrefs.GetString(LevelKey));
        switch (PlayerPrefs.GetString(LevelKey))
        {
            case "Level 1":
                show = true;
				gameObject.transform.localPosition = new Vector3 (100, 40, 0);
                break;
            case "Level 2":
                show = true;
				gameObject.transform.localPosition = new Vector3 (270, 150, 0);
                break;
            case "Level 3":
                show = true;
				gameObject.transform.localPosition = new Vector3 (-70, 50, 0);
                break;
            case "Level 4":
                show = true;
				gameObject.transform.localPosition = new Vector3 (428, 130, 0);
                break;
            case "Level 5":
                show = true;
				gameObject.transform.localPosition = new Vector3 (-116, 139, 0);
                break;
			case "Level 6":
				show = true;
				gameObject.transform.localPosition = new Vector3 (260, 146, 0);
				break;
			case "Level 7":
				show = true;
				gameObject.transform.localPosition = new Vector3 (- 90, 44, 0);
				break;
			case "Level 8":
				show = true;
				gameObject.transform.localPosition = new Vector3 (256, 48, 0);
				break;
			case "Level 9":
				show = true;
				gameObject.transform.localPosition = new Vector3 (261, 142, 0);
				break;
            default:
                // Deactivating here also stops Update, so the pointer stays hidden unless
                // something reactivates it.
                gameObject.SetActive(false);
                break;
        }
	}
	

	void Update () 
	{
		if (show && Input.GetMouseButtonDown(0))
		{
			show = false;
			gameObject.SetActive(false);
		}
	}


}
