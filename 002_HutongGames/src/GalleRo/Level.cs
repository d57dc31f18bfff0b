/*
 * Serializable record of one level's id, name, boss flag and player start position.
 */
using UnityEngine;

namespace GalleRo
{
    [System.Serializable]
    public class Level
    {
        public int id;
        public string name;
        public bool isBoss;
        public Vector2 initPlayer;
    }
}
