using UnityEngine;

namespace GalleRo
{
    /// <summary>
    /// One tile of a tileset. Name is its image's file name without folder or extension, and names
    /// the prefab placed for it.
    /// </summary>
    public class Tile
    {
        private string name;

        public string Name
        {
            set { name = value; }
            get { return name; }
        }
    }
}
