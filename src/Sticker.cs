/*
 * Start takes the first child as the unlocked sticker art, renames this object to that child's
 * name, and unlocks it when PlayerPrefs holds 1 under Sticker plus that name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Sticker : MonoBehaviour
{
    private Vector3 startingPos;
    private GameObject unlockedSticker;
    private string key = "Sticker";
    private bool isLocked = true;
    
    public bool IsLocked() { return isLocked; }

    void Start()
    {
        unlockedSticker = transform.GetChild(0).gameObject;
        name = unlockedSticker.name;

        if (PlayerPrefs.GetInt(key + name, 0) == 1) {
            isLocked = false;
            unlockedSticker.SetActive(true);
        }
    }
}
