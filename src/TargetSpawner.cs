/*
 * Runs one level of target rows. Start counts games played, chooses the level saved under LevelKey
 * from levels, and spawns its first row at spawnPoint. Each frame Update checks the current row
 * with GameObjectExt.HasChildren; once that reports false it moves the camera, passes the chosen
 * camera index to ballCreator, and spawns the next row at once or after spawnAfter seconds. After
 * the last row is cleared, _spawnId passes the row count and EndGame runs once, saving progress
 * and showing the win panel and score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

////Creates target rows,
/// target rows must ALWAYS have a child!
/// input link to level object
/// find level object based on level name
[Serializable]
public class LevelDesc
{
    public string name;
    public GameObject[] targets;
}
public class TargetSpawner : MonoBehaviour
{
    public LoadLevelByName LoadLevel;
    public GameObject clickArea;
    public LevelDesc[] levels;
    public Transform spawnPoint;
    public AudioClip win;
    public GameObject winParticle;
    public Transform winParticlePos;

    public CameraMovement camera;
    public BallCreator ballCreator;
    public ScoreManager scoreManager;
    public GameObject winPanel;
    public bool spawnDelay;
    public bool randomTexture;
    public List<Texture> textures = new List<Texture>();

    private string _currentLevel = "Level 1";
    private int _spawnId;
    private GameObject _target;
    private GameObject[] _targetRows;
    private bool _newRowInvoked;
    private bool _endGame;

    public string MenuLevel = "Menu";
    public string LevelKey = "Level";
    public float winVolume = 0.75f;
    public float spawnAfter = 1f;

    void Start()
    {
        PlayerPrefs.SetInt("GamesPlayedThisSession", PlayerPrefs.GetInt("GamesPlayedThisSession", 0) + 1);
        PlayerPrefs.SetInt("GamesPlayedTotal", PlayerPrefs.GetInt("GamesPlayedTotal", 0) + 1);

        // With no saved key, the empty name matches no level unless one is named empty, so the
        // first level is used.
        if (PlayerPrefs.HasKey(LevelKey))
            FindLevelTargets(PlayerPrefs.GetString(LevelKey));
        else
        {
            Debug.Log("findLevelTargets\"\"");
            FindLevelTargets(string.Empty);
        }
        _endGame = false;

        CreateNewRow();
    }

    void Update()
    {
        //if the target gameobject no longer contains children / depleted
        if (_target != null && !GameObjectExt.HasChildren(_target, 1))
        {
            // _newRowInvoked stops a new Invoke each frame while the cleared row waits for its
            // replacement; CreateNewRow clears it.
            if(spawnDelay && !_newRowInvoked) {
                if (camera != null) {
                    ballCreator.UpdateBallPos(camera.MoveToRandomPos());
                }
                Invoke("CreateNewRow", spawnAfter);
                _newRowInvoked = true;
            }
                
            else if (!spawnDelay && !_newRowInvoked)
            {
                if (camera != null) {
                    ballCreator.UpdateBallPos(camera.MoveToRandomPos());
                }
                CreateNewRow();
            }

        }
        // With 3 rows, _spawnId reaches 3 after the third spawn; clearing that row makes
        // CreateNewRow set it to 4, which exceeds 3 and ends the game.
        if(_spawnId > _targetRows.Length && !_endGame) {
            EndGame();
        }
    }

    void EndGame() {
        _endGame = true;
        Instantiate(winParticle, winParticlePos.position, winParticle.transform.rotation);
        Destroy(clickArea);
        ShootBall[] balls = FindObjectsOfType(typeof(ShootBall)) as ShootBall[];
        if(balls != null) {
            foreach (ShootBall ball in balls) {
                Destroy(ball.gameObject);
            }
        }
        // Three is stored under the level name, which LevelButtonControl reads as the stars
        // earned.
        PlayerPrefs.SetInt(_currentLevel, 3);

        var levelIndex = Array.FindIndex(levels, l => l.name == _currentLevel);
        // The next level becomes the saved level; after the last level the loader is sent to the
        // menu and the saved level is left unchanged.
        if (levelIndex + 1 < levels.Length)
            PlayerPrefs.SetString(LevelKey, levels[levelIndex + 1].name);
        else if(LoadLevel != null)
                LoadLevel.baseLevel = MenuLevel;

        PlayerPrefs.Save();
        Singleton<AudioManager>.Instance.Play(win, Vector3.zero, winVolume);
        winPanel.SetActive(true);
        var unlockableSticker = this.GetComponent<UnlockSticker>();
        if (unlockableSticker != null) {
            // The sticker unlock is invoked by name, two seconds after winning.
            unlockableSticker.Invoke("UnlockRandomSticker", 2);
        }
        scoreManager.UpdateResult();
        var player = GameObject.Find("Player");
        if (player != null) {
            player.SetActive(false);
        }
        
    }
    /// Find the correct level inside the scene.
    /// Parameter string level; name of level object
    /// Stores the targetRows children inside the _targetRows private variable
    void FindLevelTargets(string level)
    {
        //find the level target that has the same name as the level parameter.
        var currentLevelTarget = Array.Find(levels, levelTarget => levelTarget.name == level);
        if (currentLevelTarget != null)
        {
            _currentLevel = level;
            _targetRows = currentLevelTarget.targets;

        }
        else if (levels.Length > 0)
        {
            // An unknown name falls back to the first level with a warning.
            currentLevelTarget = levels[0];
            _currentLevel = currentLevelTarget.name;
            _targetRows = currentLevelTarget.targets;
            Debug.LogWarning("Level named: " + level + " not found! Set to first level");
        }
        else
        {
            Debug.LogError("No levels found on " + gameObject.name);
        }
    }
    //Instantiate targetRow
    void CreateNewRow()
    {
        if (_spawnId < _targetRows.Length)
        {
            _target = Instantiate(_targetRows[_spawnId], spawnPoint.position, Quaternion.identity);
            if(randomTexture) {
                var renderers = _target.GetComponentsInChildren<MeshRenderer>();
                foreach (var renderer in renderers)
                {
                    // Each renderer gets an independently chosen texture from textures; .material
                    // gives it its own material instance.
                    renderer.material.mainTexture = textures[UnityEngine.Random.Range(0, textures.Count)];
                }
            }
            _spawnId++;
        }
        else
        {
            // Pushing _spawnId past the row count is the signal Update uses to end the game;
            // _target is cleared so no further depletion check runs.
            _spawnId = _targetRows.Length + 1;
            _target = null;
        }
        _newRowInvoked = false;
    }

}
