/*
 * On each Awake, sets every listed PlayerPrefs key to 0 and writes them to disk.
 */
using System.Collections.Generic;
using UnityEngine;


public class ResetKidozPrefs : MonoBehaviour {

  public List<string> PrefsToReset = new List<string>();

  void Awake ()
  {
    foreach (string s in PrefsToReset) {
      PlayerPrefs.SetInt(s, 0);
    }
    PlayerPrefs.Save();
  }

}
