/*
 * Tracks the furthest level and checkpoint reached and stores them in PlayerPrefs as one number,
 * level * 4 + checkpoint. It enables level-select buttons up to that progress and loads scenes.
 * LoadLevelFadeWhite records the target and starts the player's overlay fade. Update then waits
 * for doneFade before loading. OnLevelWasLoaded moves the player to the chosen checkpoint. Static
 * methods go through the instance set in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// all the level loading, also handles the overlay fading
/// </summary>
public class LevelManager : MonoBehaviour
{
    private const string _levelFilename = "progress.txt";
    /// <summary>
    /// Treated as the scene index of the final level and as the highest level progress may hold.
    /// </summary>
    private static int _maxLevel = 5;
    /// <summary>
    /// Stays below 4, so a checkpoint fits in the remainder of the combined progress number.
    /// </summary>
    private static int _maxCheckpoint = 3;
    public int furthestLevel = 1;
    public int furthestCheckpoint = 0;

    public int levelToLoad = 0;
    public int checkpointToLoad = 0;
    public static LevelManager instance;
    private StreamWriter dataWriter;
    public Player _player;

    private bool _delayedLoadLevel = false;

    private static List<Button> _levelButtons;

    void Start()
    {
        instance = this;
        // Keeps this object alive across scene loads, so OnLevelWasLoaded can still read
        // checkpointToLoad after Application.LoadLevel.
        DontDestroyOnLoad(gameObject);
        LoadProgress();
        var player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<Player>();

        _player.DisableMovement();
        SetEnabledLevelButtons();
    }

    // Update is called once per frame
    void Update()
    {
        // The load happens on the first frame after the fade reports done, and the flag is cleared
        // so it happens once.
        if (_delayedLoadLevel&&_player.doneFade)
        {
            LoadLevel(levelToLoad, checkpointToLoad);
            _delayedLoadLevel = false;
        }
    }

    public static void LoadFurthestProgress()
    {
        instance.levelToLoad = instance.furthestLevel;
        instance.checkpointToLoad = instance.furthestCheckpoint;
        LoadLevelFadeWhite(instance.levelToLoad, instance.checkpointToLoad);
    }

    void OnLevelWasLoaded(int level)
    {
        print(level + " was loaded");
        // For scenes other than 0 and the final one, checkpoint N is the Nth child of the object
        // tagged "checkpoints", so child order must follow checkpoint numbers.
        if (level != 0 && level != _maxLevel)
        {
            var checkpoints = GameObject.FindGameObjectWithTag("checkpoints");
            _player.SetPlayerPosition(checkpoints.transform.GetChild(checkpointToLoad).position);
            _player.StartLevel();
        }
        // The final level always starts at checkpoint 0 with movement disabled, whatever
        // checkpoint was requested.
        if (level == _maxLevel)
        {
            var checkpoints = GameObject.FindGameObjectWithTag("checkpoints");
            checkpointToLoad = 0;
            var pos = checkpoints.transform.GetChild(checkpointToLoad).position;
            print("last level, setting position to: " + pos);
            _player.StartLevel();
            _player.DisableMovement();
            _player.SetPlayerPosition(pos);
            var playerPos = _player._playerRigidBody.transform.position;
            print("now player pos is: " + playerPos);
        }
    }

    /// <summary>
    /// Buttons are collected again once a collected one is destroyed, and ordered by name, so
    /// button names must sort in level and checkpoint order.
    /// </summary>
    private static void SetEnabledLevelButtons()
    {
        if (_levelButtons == null || _levelButtons.Exists(b => b == null))
        {
            _levelButtons = new List<Button>();
            var levelButtons = GameObject.FindGameObjectsWithTag("levelButton");
            foreach (var levelButtonObj in levelButtons)
            {
                var levelButton = levelButtonObj.GetComponent<Button>();
                _levelButtons.Add(levelButton);
            }
            _levelButtons.Sort(delegate(Button x, Button y) { return x.name.CompareTo(y.name); });
        }
        //determine which
        int progressNumbers = (FurthestLevel() * 4) + FurthestCheckpoint();
        for (int i = 0; i < _levelButtons.Count; i++)
        {
            int curLevelCheckpointNum = i + 4;
            if (curLevelCheckpointNum <= progressNumbers)
            {
                _levelButtons[i].interactable = true;
            }
            else
            {
                _levelButtons[i].interactable = false;
            }
        }
    }

    private static void LoadProgress()
    {
        if (!PlayerPrefs.HasKey("progress"))
        {
            // 4 encodes level 1, checkpoint 0, the starting progress.
            PlayerPrefs.SetInt("progress", 4);
            instance.furthestLevel = 1;
            instance.furthestCheckpoint = 0;
        }
        else
        {
            int val = PlayerPrefs.GetInt("progress");
            // For example, 13 decodes to level 3, checkpoint 1.
            instance.furthestLevel = val/4;
            instance.furthestCheckpoint = val%4;
            print(val);
        }
        // Values outside levels 1 to _maxLevel or checkpoints 0 to _maxCheckpoint reset progress
        // to the start.
        if (instance.furthestLevel > _maxLevel || instance.furthestCheckpoint > _maxCheckpoint||
            instance.furthestLevel < 1 || instance.furthestCheckpoint < 0)
        {
            PlayerPrefs.SetInt("progress", 4);
            instance.furthestLevel = 1;
            instance.furthestCheckpoint = 0;
        }
    }

    private static void SaveProgress()
    {
        int val = (FurthestLevel()*4) + FurthestCheckpoint();
        Debug.Log(val);
        PlayerPrefs.SetInt("progress", val);
        if (FurthestLevel() == _maxLevel)
        {
            // This completion flag is set whenever saved progress reaches the final level.
            PlayerPrefs.SetInt("complete",1);
        }
    }

    public static int FurthestLevel()
    {
        return instance.furthestLevel;
    }

    public static int FurthestCheckpoint()
    {
        return instance.furthestCheckpoint;
    }

    /// <summary>
    /// Progress only moves forward. A higher level is stored with its checkpoint, even when that
    /// checkpoint is lower than the old one. A lower checkpoint on the same level, or an earlier
    /// level, is ignored. Buttons are refreshed on every call.
    /// </summary>
    public static void SetProgress(int levelNum, int checkpointNum)
    {
        if (instance.furthestLevel < levelNum)
        {
            instance.furthestLevel = levelNum;
            instance.furthestCheckpoint = checkpointNum;
            SaveProgress();
        }
        else if (instance.furthestLevel == levelNum)
        {
            if (instance.furthestCheckpoint < checkpointNum)
            {
                instance.furthestCheckpoint = checkpointNum;
                SaveProgress();
            }
        }
        SetEnabledLevelButtons();
    }

    public static void LoadLevelFadeWhiteCombinedNum(int levelCheckpoint = 4)
    {
        // For example, 14 gives level 3, checkpoint 2.
        int levelNum = levelCheckpoint/4;
        int checkpointnum = levelCheckpoint%4;
        LoadLevelFadeWhite(levelNum, checkpointnum);
    }

    public static void LoadLevelFadeWhite(int levelNum, int checkPointNum = 0)
    {
        instance.levelToLoad = levelNum;
        instance.checkpointToLoad = checkPointNum;
        instance._player.OverlayFadeTo(1);
        instance._delayedLoadLevel = true;
    }

    /// <summary>
    /// Loads at once without a fade. Only checkpointToLoad is recorded, which is the value
    /// OnLevelWasLoaded reads.
    /// </summary>
    public static void LoadLevel(int levelNum, int checkPointNum = 0)
    {
        instance.checkpointToLoad = checkPointNum;
        Application.LoadLevel(levelNum);
    }
}
