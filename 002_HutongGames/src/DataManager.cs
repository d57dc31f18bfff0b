/*
 * Loads a level into the play scene and moves on once it is won. Start reads the chosen level.
 * LoadLevel then hides the level object, clears the map and lets InitLevel build either a boss
 * room or a tile map, place the camera and write the player's start into PlayMaker globals, before
 * showing the level again. UnlockNextLevel records progress. ContinueLevel either returns to the
 * Map scene after a boss or loads the next index behind a transition.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// When set, the idlevel from the inspector is kept instead of the stored selection.
    /// </summary>
    [Header("Test Level")]
    public bool isTest = false;
    public int idlevel = 0;
    public LevelManager managerLevel;

    /// <summary>
    /// When set, no level is built; only the player is placed, from playerPosition and scale.
    /// </summary>
    [Header("Build Map (tile)")]
    public bool isBuild = false;
    public Vector2 playerPosition;
    public float scale;

    [Header("Object")]
    public GameObject levelController;
    public BossController bossRoom;
    public BuildMap mapBuilder;
    public CameraFollow cam;
    public GameObject guiManager;

    private bool isBossLevel = false;

    private void Start()
    {
        Input.multiTouchEnabled = false;
        if (!isTest)
        {
            GetIdLevel();
        }
        LoadLevel();
    }

    private void GetIdLevel()
    {
        // The stored selection counts from 1 and idlevel counts from 0, so a stored 5 gives index
        // 4.
        idlevel = PlayerPrefs.GetInt(GameConfig.NamePrefabs.LevelSelected.ToString()) - 1;
    }

    public void InitLevel()
    {
        PlatformHelper.doSetAnalyticScreenName(GameConfig.Analytic.MainScene + (idlevel + 1));
        LevelDetail mLevel = GetLevelById(idlevel);
        if (mLevel == null)
        {
            Debug.Log("Level Manager is None!");
            return;
        }

        Vector3 temp = Camera.main.transform.position;
        // The camera goes back to the origin before InitPlayer, which measures the player's start
        // from the camera's view.
        Camera.main.transform.position = new Vector3(0, 0, temp.z);

        TSingleton<Reskin>.Instance.GetSkinById(idlevel);
        if (mLevel.isBoss)
        {
            isBossLevel = true;
            bossRoom.RoomBuilder(mLevel.name);
        }
        else
        {
            isBossLevel = false;
            bossRoom.CloseRoom();
            mapBuilder.LoadLevel(idlevel);
        }

        cam.SetLevel(mLevel.isBoss);

        InitPlayer(mLevel.playerPosition, mLevel.playerScale);

        TSingleton<Transitions>.Instance.SetIdLevel(idlevel + 1);
        TSingleton<Reskin>.Instance.SetSkin(idlevel);
    }

    private void InitPlayer(Vector2 position, float scale)
    {
        FsmVector3 pos = FsmVariables.GlobalVariables.FindFsmVector3("firstPosition");
        FsmFloat playerScale = FsmVariables.GlobalVariables.FindFsmFloat("firstScale");
        Vector3 posCam = Camera.main.ScreenToWorldPoint(Vector3.zero);
        // Tile coordinates are scaled by the tile size and measured from the screen's bottom-left
        // corner in world space. Position (2, 3) with sizeTile 0.5 and that corner at (-5, -3)
        // gives (-4, -1.5, 0).
        pos.Value = new Vector3(position.x * mapBuilder.sizeTile + posCam.x, position.y * mapBuilder.sizeTile + posCam.y, 0);
        playerScale.Value = scale;
    }

    private LevelDetail GetLevelById(int id)
    {
        if (managerLevel.levels.Count <= 0)
        {
            return null;
        }

        // An index outside the list falls back to the first level. An empty list gives null, which
        // InitLevel treats as nothing to load.
        if (id >= managerLevel.levels.Count || id < 0)
        {
            return managerLevel.levels[0];
        }
        return managerLevel.levels[id];
    }

    public void UnlockNextLevel()
    {
        TSingleton<MainEvent>.Instance.Enable_BtnShare();

        int isMax = TSingleton<GameValue>.Instance.player.max_level;
        // The next level unlocks only when this one is the highest unlocked. Idlevel 4 with
        // max_level 5 stores Level 6, while max_level 7 leaves it unchanged.
        if (isMax <= idlevel + 1)
        {
            PlayerPrefs.SetInt(GameConfig.NamePrefabs.Level.ToString(), idlevel + 2);
            TSingleton<GameValue>.Instance.UpdatePlayer(GameConfig.NamePrefabs.Level);

            PlatformHelper.doAnalyticsSendEvent(GameConfig.Analytic.category, GameConfig.Analytic.label_Unlock + (idlevel + 2),
                GameConfig.Analytic.label_Unlock + (idlevel + 2), GameConfig.Analytic.value);
        }

        PlayerPrefs.SetInt(GameConfig.NamePrefabs.LevelPass.ToString(), idlevel + 1);
        TSingleton<GameValue>.Instance.levelCurrentPass = idlevel + 1;
    }

    public void ContinueLevel()
    {
        if (isBossLevel)
        {
            TSingleton<Transitions>.Instance.ChangeGameState(GameState.Map);
            TSingleton<Transitions>.Instance.LoadScene("Map", true);
        }
        else
        {
            NextLevel();
        }
    }

    private void NextLevel()
    {
        // The index changes and the level rebuilds only once Hide calls back, so the swap follows
        // the outgoing transition.
        TSingleton<Transitions>.Instance.Hide(() =>
        {
            idlevel++;
            LoadLevel();
            guiManager.GetComponent<PlayMakerFSM>().SendEvent("GUI_RePlay");
        });
    }

    private void LoadLevel()
    {
        // The level object stays inactive while the map and player are set up, then is switched on
        // again.
        levelController.SetActive(false);
        if (!isBuild)
        {
            mapBuilder.NewLevel();
            InitLevel();
        }
        else
        {
            InitPlayer(playerPosition, scale);
        }

        levelController.SetActive(true);
        TSingleton<Transitions>.Instance.Show(false);
    }
}
