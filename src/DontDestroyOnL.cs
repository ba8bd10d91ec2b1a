/*
 * Keeps this object alive across scene loads, starting from its first frame.
 */
using UnityEngine;

public class DontDestroyOnL : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
