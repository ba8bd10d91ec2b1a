/*
 * Before loading a sticker scene, Load raises total and per-session visit counters, picks the
 * scene name from StickerScenes by the index given to SetSceneID, and stores the unlocked
 * sticker's name, which ShowcaseSticker reads in the loaded scene to open that sticker.
 */
using UnityEngine;
using UnityEngine.UI;

/*  The script that handles launching a different scene when the sticker is unlocked
*/

public class StickerPopUp : MonoBehaviour {

    public string[] StickerScenes;

    private string unlockedStickerName;
    private int SceneToLoad;
    
    public void SetSceneID(int id)
    {
        SceneToLoad = id;
    }

    public void SetUnlockedSticker(string name)
    {
        unlockedStickerName = name;
    }
    
    public void Load()
    {
        PlayerPrefs.SetInt("StickerScreensEnteredTotal", PlayerPrefs.GetInt("StickerScreensEnteredTotal", 0) + 1);
        PlayerPrefs.SetInt("StickerScreensEnteredThisSession", PlayerPrefs.GetInt("StickerScreensEnteredThisSession", 0) + 1);
        PlayerPrefs.Save();
        GetComponent<LoadLevel>().level = StickerScenes[SceneToLoad];
        PlayerPrefs.SetString("StickerToShowcaseOnLoad", unlockedStickerName);
        PlayerPrefs.Save();
        // Time.timeScale is set to 1 so the loaded scene runs at normal speed.
        Time.timeScale = 1f;
        GetComponent<LoadLevel>().Load();
    }
   
 }
