/*
 * Loads the baseLevel scene loadAfter seconds after the first LoadLevel call, with Update polling
 * the DefaulTimer each frame; later calls are ignored once _clicked is set. SetFirstLevel stores
 * Level 1 as the saved level.
 */
using UnityEngine;

public class LoadLevelByName : MonoBehaviour
{
    public string baseLevel = "GameLevel";
    public float loadAfter = 1.5f;
    private DefaulTimer _loadTimer;
    private bool _clicked;

    void Update()
    {
        if (_clicked && _loadTimer != null)
        {
            if (_loadTimer.isDone(Time.time))
            {
                Application.LoadLevel(baseLevel);
            }

        }
    }

    public void LoadLevel()
    {
        if (!_clicked)
        {
            _loadTimer = new DefaulTimer(Time.time, loadAfter);
            _clicked = true;
        }
    }

    public void SetFirstLevel()
    {
        PlayerPrefs.SetString("Level", "Level 1");
    }

}
