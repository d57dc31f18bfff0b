/*
 * Wraps an array in an object with one field, Level, so JsonUtility can read and write it, since
 * it does not take a bare top-level array; files look like {"Level":[...]}.
 */
using UnityEngine;
using System;

public static class JsonHelper {
    public static T[] FromJson<T>(string json) {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Level;
    }

    public static string ToJson<T>(T[] array) {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Level = array;
        return JsonUtility.ToJson(wrapper);
    }

    [Serializable]
    private class Wrapper<T> {
        public T[] Level;
    }
}

/// <summary>
/// One placed object. The id constructor leaves name and type at their defaults, and the name
/// constructor leaves id at 0.
/// </summary>
[Serializable]
public class JsonInfo {
    public int id;
    public string name;
    public GameConfig.DetailMap.TypeObjectMap type;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public JsonInfo(int i, Vector3 p, Vector3 r, Vector3 s) {
        id = i;
        position = p;
        rotation = r;
        scale = s;
    }

    public JsonInfo(string n, GameConfig.DetailMap.TypeObjectMap t, Vector3 p, Vector3 r, Vector3 s) {
        name = n;
        type = t;
        position = p;
        rotation = r;
        scale = s;
    }
}
