/*
 * Brings level files up to date against a version list, then enables the home screen's start
 * button. LoadDataLevel compares each level's stored version with the listed one and starts a
 * download for each newer level. Each download, successful or not, reports back through
 * FinishLoad_OneLevel. DownloadComplete runs once all have reported, or at once if none were
 * needed. Saved files go under persistentDataPath/UploadLevels.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections;
using System.IO;

public class UploadData : TSingleton<UploadData> {

    public LevelVersion[] originLevels;

    private bool isCompleted = false;
    private string prefixNameLevel = "level_";
    int countLevelUpdate = 0;
    int countFinish = 0;

    public void SetOriginLevel()
    {
        for (int i = 0; i < originLevels.Length; i++)
        {
            // Seeds the stored versions under keys such as LevelVersion3, so only levels newer
            // than these are fetched.
            PlayerPrefs.SetInt(GameConfig.NamePrefabs.LevelVersion + "" + originLevels[i].level, originLevels[i].version);
        }
    }

    public void DownloadComplete()
    {
        // Makes sure the start button is shown only once.
        if (!isCompleted)
        {
            isCompleted = true;
            TSingleton<HomeEvent>.Instance.ShowBtnStart();
        }
    }

    public void LoadDataLevel(LevelVersion[] levels)
    {
        int oldVersion = 0;
        countFinish = 0;
        countLevelUpdate = 0;
        foreach (LevelVersion levelVersion in levels)
        {
            // A level that was never stored reads as 0, so any positive version triggers a
            // download.
            oldVersion = PlayerPrefs.GetInt(GameConfig.NamePrefabs.LevelVersion + "" + levelVersion.level);
            
            if (oldVersion < levelVersion.version)
            {
                countLevelUpdate++;
                StartCoroutine(downloadLevel(levelVersion.url, levelVersion.level, levelVersion.version));
            }
        }

        if(countLevelUpdate <= 0)
        {
            DownloadComplete();
        }
    }

    void FinishLoad_OneLevel()
    {
        countFinish++;
        if(countFinish >= countLevelUpdate)
        {
            DownloadComplete();
        }
    }

    IEnumerator downloadLevel(string url, int number, int oldVersion)
    {
        WWW www = new WWW(url);
        yield return www;
        string jsonMap;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            jsonMap = www.text;
            string fileName = GetNameLevel(number);
            
            if (SaveDataInfo(jsonMap, fileName))
            {
                // The version is stored only after the file is written, so a failed download or
                // save is retried on the next check.
                PlayerPrefs.SetInt(GameConfig.NamePrefabs.LevelVersion + "" + number, oldVersion);
            }
        }
        // Also runs after errors, so one failed level cannot keep the start button hidden.
        FinishLoad_OneLevel();
    }

    private bool SaveDataInfo(string map, string name)
    {
        var fileName = GetPathAssets(name + ".json");
        try
        {
            FileStream file = new FileStream(fileName, System.IO.FileMode.Create);
            if(file != null)
            {
                var sr = new StreamWriter(file);
                sr.Write(map);
                sr.Close();
                sr.Dispose();
                return true;
            }
        }
        catch (System.Exception e)
        {
            // A file that cannot be written counts as not saved, so the download still finishes.
            Debug.Log(e.Message);
        }
        return false;
    }

    string GetNameLevel(int number)
    {
        // Level numbers count from 1 and file names from 0, padded to two digits below ten: level
        // 5 gives level_04 and level 11 gives level_10.
        number--; // đếm từ 0
        if(number >= 10)
        {
            return prefixNameLevel + number;
        }
        return prefixNameLevel + "0" + number;
    }

    public static string GetPathAssets(string fileName)
    {
        string path = string.Empty;
        string pathName = "UploadLevels";
        // Creates the folder on first use, so the file write does not fail on a missing directory.
        path = Application.persistentDataPath + "/" + pathName;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        path = Application.persistentDataPath + "/" + pathName + "/" + fileName;
        return path;
    }
}
