using System;
using UnityEngine;
using UnityEngine.SceneManagement;

//the script that checks if the player has completed levels.
//Attached:: LevelButton prefab
//Dependencies:: LoadLevelByName :: if empty script not working!
//               Level prefix inside the levelName to use with PlayerPref
[RequireComponent(typeof(UIButton))]
public class LevelButtonControl : MonoBehaviour
{
    private UISprite _button;
    private UISprite[] _stars;
    private UIButton _uiButton;
    private string _name = "Level";

    public int starCount = 3;

    public string baseName = "Star ";
    public string starSprite = "star_small";
    public string noStarSprite = "star_small_bw";

    public bool canBeDisabled = true;
    public GameObject lastLevel;
    public string activeSprite = "lvl_icon";

    // Use this for initialization
    void Start()
    {
        _stars = GetComponentsInChildren<UISprite>();
        _uiButton = this.GetComponent<UIButton>();
        _button = GetComponent<UISprite>();
        _name = this.name;

        // The button whose name matches lastLevel is always enabled.
        if (lastLevel.name == this.gameObject.name)
        {
            _uiButton.isEnabled = true;
        }
        else if (!PlayerPrefs.HasKey(this.name) && canBeDisabled == true)
        {
            _uiButton.isEnabled = false;
        }
        //check if this button is connected to the next level, then set active.
        if (PlayerPrefs.HasKey(lastLevel.name))
        {
            _uiButton.isEnabled = true;
            _button.spriteName = activeSprite;
        }



        //get how many stars player completed this level with
        int starDone = 0;
        if (PlayerPrefs.HasKey(_name))
        {
            starDone = PlayerPrefs.GetInt(_name);
        }
        
        // Stars fill from the left. For example, starDone 2 with starCount 3 gives two filled and
        // one empty.
        for (int i = 0; i < starCount; ++i)
        {

            if (starDone > i)
            {

                StarSprite(baseName + (i + 1), starSprite);

            }
            else
            {
                StarSprite(baseName + (i + 1), noStarSprite);
            }
        }

    }

    //Check all 3 stars in the levelButton prefab, and replace their sprites
    void StarSprite(string name, string sprite)
    {
        // Star children must be named baseName plus 1 to starCount, or star is null.
        var star = Array.Find(_stars, st => st.name == name);

        star.spriteName = sprite;
    }

}
