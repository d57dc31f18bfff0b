/*
 * Holds parsed map data: a name, a width and height in tiles, an ordered list of layers, and a
 * lookup from tile ID to Tile that MapBuilder uses to resolve each layer's IDs into prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GalleRo
{
    public class Map
    {
        private string name;
        private int height;
        private int width;
        private List<Layer> layers;
        /// <summary>
        /// Kept as the same dictionary reference the constructor received, with no copy made.
        /// </summary>
        private Dictionary<int, Tile> objectReferences;


        public Map(Dictionary<int, Tile> references)
        {
            this.layers = new List<Layer>();
            objectReferences = references;
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public int Height
        {
            set { height = value; }
            get { return height; }
        }

        public int Width
        {
            set { width = value; }
            get { return width; }
        }

        public List<Layer> Layers
        {
            set { layers = value; }
            get { return layers; }
        }

        /// <summary>
        /// There is no setter, so the lookup can only be supplied through the constructor.
        /// </summary>
        public Dictionary<int, Tile> ObjectReferences
        {
            get { return objectReferences; }
        }
    }
}
