/*
 * SetKey stores this object's name in PlayerPrefs under levelKey.
 */
using UnityEngine;

public class SetLevelName : MonoBehaviour {
    public string levelKey = "Level";
    public void SetKey()
    {
        PlayerPrefs.SetString(levelKey,this.gameObject.name);
    }

}
