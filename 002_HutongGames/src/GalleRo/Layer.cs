/*
 * Holds one map layer: a flat list of tile IDs plus a name and height. Data starts as an empty
 * list, so it is null only if a caller sets it so.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleRo
{
    public class Layer
    {
        private List<int> data;
        private string name;
        private int height;

        public Layer()
        {
            data = new List<int>();
        }

        public List<int> Data
        {
            set { data = value; }
            get { return data; }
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




    }
}
