using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Editor-side builder for tile stages: every placed object is tracked in saveObject, positioned in
/// whole tiles times sizeTile, and saved as JSON under Resources.
/// </summary>
public class BuildMap : MonoBehaviour {
    public ObjectMap lstObject;
    public LevelManager levelManager;
    public float sizeTile;
    public GameObject levelController;
    public GameObject groundParent;
    public GameObject obstacleParent;
    public GameObject pointParent;
    public GameObject itemParent;
    public GameObject progressParent;
    public GameObject decoParent;
    public List<GameObject> saveObject;
    public int countID;
    public GameObject decoprefab;

    /// <summary>
    /// Separator between a prefab name and its instance counter, e.g. "Block|7"; save and snap cut
    /// names at this character, so prefab names must not contain it.
    /// </summary>
    private string connect = "|";

    void Start() {
    }

    /// <summary>
    /// Destroys every tracked object and restarts the instance counter at 0, so new names begin
    /// again at "|0".
    /// </summary>
    public void NewLevel() {
        for (int i = 0; i < saveObject.Count; i++) {
            if (saveObject[i] != null) {
                DestroyImmediate(saveObject[i]);
            }
        }
        saveObject.Clear();
        countID = 0;
    }

    #region SETUP

    /// <summary>
    /// Drops entries whose objects were destroyed; the i-- keeps the index on the element that slid
    /// into the removed slot.
    /// </summary>
    private void CleanListObject() {
        if (saveObject == null) {
            saveObject = new List<GameObject>();
        } else {
            for (int i = 0; i < saveObject.Count; i++) {
                if (saveObject[i] == null) {
                    saveObject.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Index is into saveObject; a negative index is not checked here.
    /// </summary>
    public void MoveObject(int index, Vector2 position) {
        if (index >= saveObject.Count) {
            Debug.Log("None Object To Move!");
            return;
        }

        GameObject go = saveObject[index];
        go.transform.localPosition = new Vector3(position.x * sizeTile, position.y * sizeTile, 0);
    }

    /// <summary>
    /// Rounds each object to the nearest tile, e.g. with sizeTile 0.5 a local x of 1.3 becomes
    /// round(2.6)=3 tiles, so 1.5; z is forced to 0.
    /// </summary>
    public void SnapTile() {
        CleanListObject();
        for (int i = 0; i < saveObject.Count; i++) {
            Vector3 pos = saveObject[i].transform.localPosition;

            float posX = Mathf.Round(pos.x / sizeTile);
            float posY = Mathf.Round(pos.y / sizeTile);

            saveObject[i].transform.localPosition = new Vector3(posX * sizeTile, posY * sizeTile, 0);
            // Renaming strips the "|n" counter and any "(...)" suffix, so snapped objects no
            // longer have unique names.
            FormatNameGameObject(saveObject[i]);
        }
    }

    /// <summary>
    /// Rebuilds the list from the grandchildren of levelController, i.e. objects one level under
    /// each type parent.
    /// </summary>
    public void GetAllObject() {
        saveObject = new List<GameObject>();
        foreach (Transform parent in levelController.transform) {
            foreach (Transform child in parent) {
                saveObject.Add(child.gameObject);
            }
        }
    }
    #endregion

    #region GET INFO
    /// <summary>
    /// Decorations are sprites on one shared prefab, so their names come from the Decoration sprite
    /// list rather than the ObjectMap prefabs.
    /// </summary>
    public string[] GetNameObjectsWithType(GameConfig.DetailMap.TypeObjectMap type) {
        if (type == GameConfig.DetailMap.TypeObjectMap.Deco) {
            return decoParent.GetComponent<Decoration>().GetName();
        } else {
            List<GameObject> objects = GetObjectByType(type);
            return ConvertStringToGameOject(objects.ToArray());
        }

    }

    public string[] GetNameObjectSaved() {
        CleanListObject();
        return ConvertStringToGameOject(saveObject.ToArray());
    }

    /// <summary>
    /// Returns tile units; an out-of-range index yields (0,0), indistinguishable from an object at
    /// the origin.
    /// </summary>
    public Vector2 GetPositionTileWithGameObject(int index) {
        if (index >= saveObject.Count) {
            return Vector2.zero;
        }

        Vector3 pos = saveObject[index].transform.localPosition;
        return new Vector2(pos.x / sizeTile, pos.y / sizeTile);
    }

    public string[] GetListLevel() {
        string[] levels = new string[levelManager.levels.Count];
        for (int i = 0; i < levelManager.levels.Count; i++) {
            levels[i] = levelManager.levels[i].name;
        }
        return levels;
    }

    private string[] ConvertStringToGameOject(GameObject[] objects) {
        string[] names = new string[objects.Length];
        for (int i = 0; i < objects.Length; i++) {
            names[i] = objects[i].name;
        }
        return names;
    }
    #endregion

    #region SAVELOAD
    /// <summary>
    /// An empty or already used name aborts; boss levels store no layout, only the boss name and
    /// player start.
    /// </summary>
    public void SaveLevel(string name, Vector2 playerPos, float playerScale, bool isBoss = false, string nameBoss = "") {
        CleanListObject();
        if (string.Empty.Equals(name) || CheckEqualNameLevel(name)) {
            Debug.Log("The name level is exist!");
            return;
        }
        if (!isBoss) {
            string json = JsonLevel();
            if (string.Empty.Equals(json)) {
                Debug.Log("Could NOT Save Level, Json Detail Fail!");
                return;
            }

            LevelDetail level = new LevelDetail();
            level.name = name;
            level.playerPosition = playerPos;
            level.playerScale = playerScale;
            // The JSON file is written before the level entry exists; if loading it back fails,
            // the file stays on disk but no level is added.
            level.detail = SaveDataInfo(json, name);
            level.isBoss = false;
            level.nameBoss = string.Empty;

            if (level.detail == null) {
                Debug.Log("Could NOT Save Level, Error Assets");
                return;
            }
            levelManager.levels.Add(level);
            Debug.Log("Level is saved!");
        } else {
            if (string.Empty.Equals(nameBoss)) {
                Debug.Log("The name Boss is Null!");
                return;
            }
            LevelDetail level = new LevelDetail();
            level.name = name;
            level.playerPosition = playerPos;
            level.playerScale = playerScale;
            level.detail = null;
            level.isBoss = true;
            level.nameBoss = nameBoss;
            levelManager.levels.Add(level);
            Debug.Log("Level is saved!");
        }
    }

    /// <summary>
    /// Writes Assets/Resources/&lt;name&gt;.json and reloads it through Resources by the same name.
    /// </summary>
    private TextAsset SaveDataInfo(string map, string name) {
        string filePath = Application.dataPath + "/Resources/" + name + ".json";
        using (FileStream fs = new FileStream(filePath, FileMode.Create)) {
            using (StreamWriter write = new StreamWriter(fs)) {
                write.Write(map);
            }
        }
        // Loaded once the file is closed and the editor has imported it, so the whole text is there.
#if UNITY_EDITOR
        UnityEditor.AssetDatabase.Refresh();
#endif
        TextAsset text = Resources.Load(name.ToString()) as TextAsset;
        return text;
    }

    /// <summary>
    /// Rewrites the existing level's file from the current layout; name, player start and boss data
    /// are left unchanged.
    /// </summary>
    public void UpdateLevel(int index) {
        string json = JsonLevel();
        if (string.Empty.Equals(json)) {
            Debug.Log("Could NOT Update Level, Json Detail Fail!");
            return;
        }

        if (index >= levelManager.levels.Count) {
            Debug.Log("Find NOT Level!");
            return;
        }

        LevelDetail level = levelManager.levels[index];
        level.detail = SaveDataInfo(json, level.name);
        Debug.Log("Update Level Successful!");
    }

    private bool CheckEqualNameLevel(string name) {
        for (int i = 0; i < levelManager.levels.Count; i++) {
            if (name.Equals(levelManager.levels[i].name)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns empty when nothing is placed, which callers treat as failure.
    /// </summary>
    private string JsonLevel() {
        if (saveObject.Count <= 0) {
            return string.Empty;
        }

        List<JsonInfo> detail = new List<JsonInfo>();
        for (int i = 0; i < saveObject.Count; i++) {
            if (saveObject[i] != null) {
                detail.Add(ConvertGameObjectToJsonInfo(saveObject[i]));
            }
        }

        JsonInfo[] info = detail.ToArray();
        string json = JsonHelper.ToJson(info);
        return json;
    }

    /// <summary>
    /// "Spike (1)|4" becomes "Spike": the part before "|", then before "(", trimmed.
    /// </summary>
    private void FormatNameGameObject(GameObject go) {
        string[] newNameGo = go.name.Split(connect.ToCharArray());
        newNameGo = newNameGo[0].Split("(".ToCharArray());
        go.name = newNameGo[0].Trim();
    }

    /// <summary>
    /// Position is stored in tiles, while rotation and scale are stored raw; the type comes from
    /// which parent holds the object.
    /// </summary>
    private JsonInfo ConvertGameObjectToJsonInfo(GameObject go) {
        JsonInfo info = null;
        string[] newName = go.name.Split(connect.ToCharArray());
        string goName = newName[0];
        Vector3 pos = go.transform.localPosition / sizeTile;
        Vector3 rot = go.transform.localEulerAngles;
        Vector3 scale = go.transform.localScale;

        GameConfig.DetailMap.TypeObjectMap type = GetTypeObjectByParent(go);
        info = new JsonInfo(goName, type, pos, rot, scale);
        return info;
    }

    /// <summary>
    /// Out-of-range indices fall back to level 0. Objects are added to the current list without
    /// clearing it first, so callers should call NewLevel beforehand.
    /// </summary>
    public void LoadLevel(int index) {
        if (index >= levelManager.levels.Count) {
            Debug.Log("Find NOT Level!");
            index = 0;
        }
        if (index < 0) {
            index = 0;
        }
        Debug.Log("Load Level " + index);
        // Anchors the level root at the world point of the screen's bottom-left corner.
        Vector3 point = Camera.main.ScreenToWorldPoint(Vector3.zero);
        levelController.transform.position = new Vector3(point.x, point.y, 0);

        LevelDetail level = levelManager.levels[index];
        // A boss level stores no layout, so nothing is placed.
        if (level.isBoss) {
            return;
        }
        JsonInfo[] detail;
        try {
            // Any failure reading the downloaded file falls back to the bundled TextAsset.
            detail = JsonHelper.FromJson<JsonInfo>(GetJsonMap(index));
        } catch (Exception ex) {
            detail = JsonHelper.FromJson<JsonInfo>(levelManager.levels[index].detail.text);
        }

        for (int i = 0; i < detail.Length; i++) {
            JsonInfo info = detail[i];
            CreateObjectByName(info.type, info.name, info.position, info.rotation, info.scale);
        }

    }

    private string GetJsonMap(int index) {
        string json = string.Empty;
        // A stored level version of 1 or more for this 1-based level number means a downloaded
        // copy should be read instead of the built-in asset.
        if (PlayerPrefs.GetInt(GameConfig.NamePrefabs.LevelVersion + "" + (index + 1)) >= 1) {
            StreamReader reader = new StreamReader(UploadData.GetPathAssets(levelManager.levels[index].name + ".json"));
            if (reader != null) {
                json = reader.ReadToEnd();
                reader.Dispose();
                return json;
            }
        }
        json = levelManager.levels[index].detail.text;
        return json;
    }

    #endregion

    #region CREATE
    /// <summary>
    /// index selects a prefab within the type's ObjectMap list; position is in tiles.
    /// </summary>
    public void CreateObjectById(GameConfig.DetailMap.TypeObjectMap type, int index, Vector2 position) {
        Vector3 point = Camera.main.ScreenToWorldPoint(Vector3.zero);
        levelController.transform.position = new Vector3(point.x, point.y, 0);
        GameObject parent = InitParent(type);
        GameObject go = LoadObject(type, index);

        if (go != null) {
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(position.x * sizeTile, position.y * sizeTile, 0);
            if (saveObject == null) {
                saveObject = new List<GameObject>();
            }
            saveObject.Add(go);
        } else {
            // name here is this component's own GameObject name, not the requested prefab.
            Debug.Log("Find Not " + name + " of " + type.ToString());
        }
    }

    private void CreateObjectByName(GameConfig.DetailMap.TypeObjectMap type, string name, Vector2 position, Vector3 rot, Vector3 scale) {
        GameObject parent = InitParent(type);
        GameObject go = LoadObject(type, name);

        if (go != null) {
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(position.x * sizeTile, position.y * sizeTile, 0);
            go.transform.localEulerAngles = rot;
            go.transform.localScale = scale;

            if (saveObject == null) {
                saveObject = new List<GameObject>();
            }

            saveObject.Add(go);
        } else {
            Debug.Log("Find Not " + name + " of " + type.ToString());
        }
    }

    private GameObject LoadObject(GameConfig.DetailMap.TypeObjectMap type, int index) {
        if (type == GameConfig.DetailMap.TypeObjectMap.Deco) {
            return LoadDecoration(index);
        }

        List<GameObject> objects = GetObjectByType(type);
        if (index >= objects.Count) {
            return null;
        }

        GameObject go = Instantiate(objects[index], Vector3.zero, Quaternion.identity) as GameObject;
        go.name = objects[index].name + connect + (countID++);
        return go;
    }


    /// <summary>
    /// Progress objects ignore the saved name and always use the first progress prefab.
    /// </summary>
    private GameObject LoadObject(GameConfig.DetailMap.TypeObjectMap type, string name) {
        if (type == GameConfig.DetailMap.TypeObjectMap.Deco) {
            return LoadDecoration(name);
        }

        List<GameObject> objects = GetObjectByType(type);
        if (type == GameConfig.DetailMap.TypeObjectMap.Progress) {
            if (objects.Count >= 1) {
                GameObject go = Instantiate(objects[0], Vector3.zero, Quaternion.identity) as GameObject;
                go.name = objects[0].name + connect + (countID++);
                return go;
            } else {
                return null;
            }
        }

        for (int i = 0; i < objects.Count; i++) {
            if (name.Equals(objects[i].name)) {
                GameObject go = Instantiate(objects[i], Vector3.zero, Quaternion.identity) as GameObject;
                go.name = objects[i].name + connect + (countID++);
                return go;
            }
        }
        return null;
    }

    private GameObject LoadDecoration(int id) {
        Sprite[] decos = decoParent.GetComponent<Decoration>().foregrounds;
        if (decos == null || id < 0 || id >= decos.Length) {
            return null;
        }

        GameObject go = Instantiate(decoprefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.name = decos[id].name + connect + (countID++);
        go.GetComponent<SpriteRenderer>().sprite = decos[id];
        return go;
    }

    private GameObject LoadDecoration(string name) {
        Sprite[] decos = decoParent.GetComponent<Decoration>().foregrounds;
        if (decos == null) {
            return null;
        }

        for (int i = 0; i < decos.Length; i++) {
            if (name.Equals(decos[i].name)) {
                GameObject go = Instantiate(decoprefab, Vector3.zero, Quaternion.identity) as GameObject;
                go.name = name + connect + (countID++);
                go.GetComponent<SpriteRenderer>().sprite = decos[i];
                return go;
            }
        }
        return null;
    }

    #endregion

    #region COMMON

    /// <summary>
    /// Anything not under a known parent, including ground, is reported as Ground.
    /// </summary>
    private GameConfig.DetailMap.TypeObjectMap GetTypeObjectByParent(GameObject go) {
        GameConfig.DetailMap.TypeObjectMap type = GameConfig.DetailMap.TypeObjectMap.Ground;

        if (go.transform.parent == obstacleParent.transform) {
            type = GameConfig.DetailMap.TypeObjectMap.Obstacle;
        } else
          if (go.transform.parent == itemParent.transform) {
            type = GameConfig.DetailMap.TypeObjectMap.Item;
        } else
          if (go.transform.parent == pointParent.transform) {
            type = GameConfig.DetailMap.TypeObjectMap.CheckPoint;
        } else
          if (go.transform.parent == progressParent.transform) {
            type = GameConfig.DetailMap.TypeObjectMap.Progress;
        } else
          if (go.transform.parent == decoParent.transform) {
            type = GameConfig.DetailMap.TypeObjectMap.Deco;
        }

        return type;
    }

    private GameObject InitParent(GameConfig.DetailMap.TypeObjectMap type) {
        if (type == GameConfig.DetailMap.TypeObjectMap.Ground) {
            return groundParent;
        } else
          if (type == GameConfig.DetailMap.TypeObjectMap.Obstacle) {
            return obstacleParent;
        } else
          if (type == GameConfig.DetailMap.TypeObjectMap.CheckPoint) {
            return pointParent;
        } else
          if (type == GameConfig.DetailMap.TypeObjectMap.Item) {
            return itemParent;
        } else
          if (type == GameConfig.DetailMap.TypeObjectMap.Progress) {
            return progressParent;
        } else
          if (type == GameConfig.DetailMap.TypeObjectMap.Deco) {
            return decoParent;
        } else {
            return groundParent;
        }
    }

    /// <summary>
    /// Defaults to the ground list for unknown types.
    /// </summary>
    private List<GameObject> GetObjectByType(GameConfig.DetailMap.TypeObjectMap type) {
        List<GameObject> go = lstObject.ground;
        if (type == GameConfig.DetailMap.TypeObjectMap.Ground) {
            go = lstObject.ground;
        } else if (type == GameConfig.DetailMap.TypeObjectMap.Obstacle) {
            go = lstObject.obstacle;
        } else if (type == GameConfig.DetailMap.TypeObjectMap.CheckPoint) {
            go = lstObject.checkPoint;
        } else if (type == GameConfig.DetailMap.TypeObjectMap.Item) {
            go = lstObject.item;
        } else if (type == GameConfig.DetailMap.TypeObjectMap.Progress) {
            go = lstObject.progress;
        } else if (type == GameConfig.DetailMap.TypeObjectMap.Deco) {
            go = lstObject.decoration;
        }
        return go;
    }
    #endregion
}
