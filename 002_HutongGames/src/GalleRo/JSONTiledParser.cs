/*
 * Turns Tiled JSON text into a Map in one pass. JsonUtility fills the private mirror classes, each
 * tileset tile becomes a Tile keyed by its global id, and every tile layer is copied in order.
 * Layers keep the raw global ids in Data, which match the keys of the dictionary handed to the
 * Map's constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace GalleRo
{
    /// <summary>
    /// Reads a map that the Tiled editor exported as JSON: its size, its tile layers, and the tiles
    /// of image-collection tilesets, each known by its tileset's firstgid plus its own id.
    /// </summary>
    [System.Serializable]
    public class JSONTiledParser
    {
        public Map Parse(string json)
        {
            // The nested classes' field names must match the JSON keys, since JsonUtility maps
            // fields by name.
            TiledMap data = JsonUtility.FromJson<TiledMap>(json);
            Dictionary<int, Tile> references = new Dictionary<int, Tile>();
            foreach (TiledTileset tileset in data.tilesets)
            {
                foreach (TiledTile tiledTile in tileset.tiles)
                {
                    Tile tile = new Tile();
                    tile.Name = Path.GetFileNameWithoutExtension(tiledTile.image);
                    // The global id is firstgid plus the local id: a tileset with firstgid 1 and
                    // tile id 4 gives key 5, and image "tiles/grass.png" gives Name "grass"; a
                    // repeated key keeps the last tile.
                    references[tileset.firstgid + tiledTile.id] = tile;
                }
            }

            Map map = new Map(references);
            map.Width = data.width;
            map.Height = data.height;
            foreach (TiledLayer tiledLayer in data.layers)
            {
                // Object and image layers carry no tile data.
                if (tiledLayer.type != "tilelayer")
                {
                    continue;
                }
                Layer layer = new Layer();
                layer.Name = tiledLayer.name;
                layer.Height = tiledLayer.height;
                // Copies the array, so the Layer's list is independent of the parsed data.
                layer.Data = new List<int>(tiledLayer.data);
                map.Layers.Add(layer);
            }
            return map;
        }

        [System.Serializable]
        class TiledMap
        {
            public int width;
            public int height;
            public TiledLayer[] layers;
            public TiledTileset[] tilesets;
        }

        [System.Serializable]
        class TiledLayer
        {
            public string name;
            public string type;
            public int height;
            public int[] data;
        }

        [System.Serializable]
        class TiledTileset
        {
            public int firstgid;
            public TiledTile[] tiles;
        }

        [System.Serializable]
        class TiledTile
        {
            public int id;
            public string image;
        }
    }
}
