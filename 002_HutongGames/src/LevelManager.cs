/*
 * Asset holding the ordered level list. A boss level keeps only its boss name and player start,
 * and its detail is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelDetail {
    public string name;
    public Vector2 playerPosition;
    public float playerScale;
    public bool isBoss;
    public string nameBoss;
    public TextAsset detail;

}

public class LevelManager : ScriptableObject {
    public List<LevelDetail> levels;
}
