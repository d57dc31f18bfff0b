// Public calls made by the game's tools: the level editor's calls on BuildMap, and the Tiled import
// through MapBuilder.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using T = GameConfig.DetailMap.TypeObjectMap;

public class EditorTests : World
{
	[Fact]
	public void EditedLevelSavesAndLoadsBack()
	{
		string resources = Path.Combine(save, "game", "Resources");
		Directory.CreateDirectory(resources);
		// dataPath points at a fresh game folder, so saved levels land in its Resources, where the
		// test can look for the files.
		Application.dataPath = Path.Combine(save, "game");
		SceneManager.LoadScene("Main");
		Run("wait 0.1");
		BuildMap map = Find<BuildMap>("BuildMap");
		map.NewLevel();
		map.CreateObjectById(T.Ground, 0, new Vector2(1, 0));
		map.CreateObjectById(T.Obstacle, 0, new Vector2(2, 1));
		map.CreateObjectById(T.Deco, 1, new Vector2(3, 2));
		map.MoveObject(0, new Vector2(4, 0));
		map.saveObject[1].transform.localPosition = new Vector3(2.4f, 0.6f, 0);
		// SnapTile rounds the hand-placed (2.4, 0.6) to tile (2, 1).
		map.SnapTile();
		Assert.Equal(new[] { "Block", "Spike", "Stone" }, map.GetNameObjectSaved());
		Assert.Equal(new Vector2(2, 1), map.GetPositionTileWithGameObject(1));
		Assert.Equal(new[] { "Bush", "Stone" }, map.GetNameObjectsWithType(T.Deco));
		Assert.Equal(new[] { "Spike" }, map.GetNameObjectsWithType(T.Obstacle));

		// Saving custom twice keeps one entry, an empty name adds none, and boss is listed but
		// gets no boss.json. The list is level_00, level_01, Boss_1, custom, boss, so index 2 is
		// Boss_1 and index 3 is custom.
		map.SaveLevel("custom", new Vector2(1, 1), 1f);
		map.SaveLevel("custom", new Vector2(1, 1), 1f);
		map.SaveLevel("", new Vector2(1, 1), 1f);
		map.SaveLevel("boss", new Vector2(1, 1), 1f, true, "Boss_1");
		Assert.Equal(new[] { "level_00", "level_01", "Boss_1", "custom", "boss" }, map.GetListLevel());
		Assert.True(File.Exists(Path.Combine(resources, "custom.json")));
		Assert.False(File.Exists(Path.Combine(resources, "boss.json")));

		map.NewLevel();
		map.LoadLevel(2);
		Assert.Empty(map.GetNameObjectSaved());
		map.LoadLevel(3);
		// Loaded names carry a '|' suffix, so only the part before it is compared, and each object
		// is back under its type's parent.
		Assert.Equal(new[] { "Block", "Spike", "Stone" }, map.GetNameObjectSaved().Select(n => n.Split('|')[0]));
		Assert.Equal(new[] { "Ground", "Obstacle", "Deco" }, map.saveObject.Select(o => o.transform.parent.name));
		Assert.Equal(new[] { new Vector2(4, 0), new Vector2(2, 1), new Vector2(3, 2) }, Enumerable.Range(0, 3).Select(map.GetPositionTileWithGameObject));

		map.MoveObject(0, new Vector2(7, 0));
		// UpdateLevel(3) rewrites custom.json in place with the moved x of 7.
		map.UpdateLevel(3);
		Assert.Contains("\"x\":7.0", File.ReadAllText(Path.Combine(resources, "custom.json")));
		map.GetAllObject();
		Assert.Equal(3, map.saveObject.Count);
	}

	[Fact]
	public void TiledMapPlacesEachLayersTilesFromResources()
	{
		Host.AddResource("ground/block", Host.Prefab("block"));
		Host.AddResource("items/coin", Host.Prefab("coin"));
		MapBuilder builder = Game.Add<MapBuilder>("MapBuilder");
		builder.levelGO = Game.Obj("Level");
		builder.prefab = Host.Prefab("Layer");
		builder.tileSize = new Vector2(1, 1);
		// With height 2, a tile at row r and column c lands at (c, 2 - r), so ground's gid 1 at
		// indices 0, 2 and 4 gives (0,2), (2,2) and (1,1); gid 9 matches no tile and is skipped. A
		// gid maps to its tileset by firstgid: 1 is block and 2 is bush in the first, 3 is coin in
		// the second. Each tile loads layer/image-name, so bush, with no items/bush resource, is
		// skipped and only coin remains, at (1,2). The objectgroup layer gets no child.
		builder.initialize(new TextAsset("{\"width\":3,\"height\":2,\"layers\":["
			+ "{\"name\":\"ground\",\"type\":\"tilelayer\",\"height\":2,\"data\":[1,0,1,0,1,9]},"
			+ "{\"name\":\"items\",\"type\":\"tilelayer\",\"height\":2,\"data\":[2,3,0,0,0,0]},"
			+ "{\"name\":\"spawns\",\"type\":\"objectgroup\"}],"
			+ "\"tilesets\":[{\"firstgid\":1,\"tiles\":[{\"id\":0,\"image\":\"../art/block.png\"},{\"id\":1,\"image\":\"bush.png\"}]},"
			+ "{\"firstgid\":3,\"tiles\":[{\"id\":0,\"image\":\"coin.png\"}]}]}"));
		Transform level = builder.levelGO.transform;
		Assert.Equal(new[] { "ground", "items" }, Enumerable.Range(0, level.childCount).Select(i => level.GetChild(i).name));
		Transform ground = level.GetChild(0), items = level.GetChild(1);
		Assert.Equal(new[] { new Vector3(0, 2, 0), new Vector3(2, 2, 0), new Vector3(1, 1, 0) }, Enumerable.Range(0, ground.childCount).Select(i => ground.GetChild(i).localPosition));
		Assert.Equal("block", ground.GetChild(0).name);
		Assert.Equal(1, items.childCount);
		Assert.Equal("coin", items.GetChild(0).name);
		Assert.Equal(new Vector3(1, 2, 0), items.GetChild(0).localPosition);
	}
}
