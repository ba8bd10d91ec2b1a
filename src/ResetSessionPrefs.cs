/*
 * On Awake, sets each key listed in PrefsToReset to zero and saves PlayerPrefs.
 */
using System;
using UnityEngine;

public class ResetSessionPrefs : MonoBehaviour {
   
    public String[] PrefsToReset;
   
    void Awake()
    {
        foreach (String key in PrefsToReset)
        {
            PlayerPrefs.SetInt(key, 0);
        }
        PlayerPrefs.Save();
    }
}
