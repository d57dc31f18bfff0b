/*
 * Asset listing placeable prefabs per category; a prefab is picked by its index or name within its
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectMap : ScriptableObject {
    public List<GameObject> ground;
    public List<GameObject> obstacle;
    public List<GameObject> item;
    public List<GameObject> checkPoint;
    public List<GameObject> progress;
    public List<GameObject> decoration;
}
