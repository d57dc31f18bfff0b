/*
 * Builds a tile map in the scene from JSON text. initialize parses the text through jsonTiled once
 * and caches the result in map. createTiles then makes one container object per layer under
 * levelGO and fills it with prefab instances loaded from Resources. Tiles sit on a grid scaled by
 * tileSize, with levelGO moved to the world point at the screen's bottom-left corner.
 */
using UnityEngine;
using GalleRo;

public class MapBuilder : MonoBehaviour {

  public JSONTiledParser jsonTiled;
  public GalleRo.Map map;
  public GameObject levelGO;
  public GameObject prefab;
  [Tooltip("Distance between tiles")]
  public Vector2 tileSize;



  public GalleRo.Map Map
  {
    get { return map; }
  }

  void Start()
  {
  }

  public void initialize(TextAsset mapJson)
  {
    // Parsing is skipped when map is already set, so an assigned or earlier map is reused, while
    // createTiles runs on every call.
    if (map == null)
    {
      Debug.Log("Loading map data"+mapJson.text);
      map = jsonTiled.Parse(mapJson.text);
    }
    createTiles(map);
  }

  private void createTiles(GalleRo.Map map)
  {
    Vector3 origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
    levelGO.transform.position = new Vector3(origin.x , origin.y, 0);
    
    // Go over each layer and add the tiles
    foreach (Layer mapLayer in map.Layers)
    {
      Debug.Log("Rendering layer: " + mapLayer.Name);
      GameObject parent = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
      parent.name = mapLayer.Name;
      parent.transform.parent = levelGO.transform;
      parent.transform.localPosition = Vector3.zero;                  
      
      
      // Variables to determine position of the tile
      int x = 0;
      // y starts at -Height and rises by one per finished row, so the local Y of -y*tileSize.y
      // counts down; with Height 3 the rows sit at 3, 2 and 1 tile heights, and the first data row
      // is on top.
      int y = -map.Height;
      
      // Data is read row by row, Width IDs per row; IDs that are 0 or have no ObjectReferences
      // entry place nothing but still advance x, keeping later tiles aligned.
      foreach (int tileID in mapLayer.Data)
      {
        // Skip tile id 0, nothing there to render
        if (tileID != 0 && map.ObjectReferences.ContainsKey(tileID))
        {
          Tile tile = map.ObjectReferences[tileID];
                      Debug.Log("Rendering Object: " + mapLayer.Name+"/"+tile.Name);          
                      // The Resources path is the layer name, a slash, then the tile name; a
                      // missing asset returns null and the cell stays empty.
                      GameObject objLayer = LoadPrefabs(mapLayer.Name + "/" + tile.Name);
                      if (objLayer != null)
                      {
                          objLayer.name = tile.Name;
                          objLayer.transform.SetParent(parent.transform);                          
                          objLayer.transform.localPosition = new Vector3(x * tileSize.x, -y * tileSize.y);
                      }
         }
          x++;
           if (x >= map.Width)
                    {
                        x = 0;
                        y++;
                    }
      }
    }
  }

    /// <summary>
    /// Returns a new instance at the origin, or null when Resources has no GameObject at that path.
    /// </summary>
    GameObject LoadPrefabs(string name)
    {
        GameObject obj = Resources.Load(name) as GameObject;
        if (obj == null) return null;
        return Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
    }

}
