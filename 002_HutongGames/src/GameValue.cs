/*
 * Holds the player's saved progress as a singleton, mirroring integer PlayerPrefs entries in a
 * SyncGameAttributes record. InitPlayer loads every field once, UpdatePlayer reloads one field
 * after its pref has been written, and GetPlayer reads three counters back. SynInfoPlayer merges a
 * server GameVersion into both the record and PlayerPrefs, bumps the stored version and pushes the
 * result back; SynGameConfig keeps the server config that other screens read.
 */
using UnityEngine;

public class GameValue : TSingleton<GameValue>
{
	public bool isRemoved;
	public bool isLoginFB;
	public int levelCurrentPass;
	public NATIVE_RESPONSE_TYPE stateTest;

	public ServerConfig server;

	public SyncGameAttributes player;
	/// <summary>
	/// Set after the first load so later InitPlayer calls keep the in-memory values instead of
	/// re-reading prefs.
	/// </summary>
	bool isLoadPref;

	void Start()
	{
		InitPlayer();
	}
	void InitPlayer()
	{
		if (!isLoadPref)
		{
			player.coin = PlayerPrefs.GetInt(GameConfig.NamePrefabs.Coin.ToString());
			// The checkpoint count is stored under the Heart key here and in every method of this
			// class that touches it.
			player.checkpoint = PlayerPrefs.GetInt(GameConfig.NamePrefabs.Heart.ToString());
			player.death_times = PlayerPrefs.GetInt(GameConfig.NamePrefabs.Times.ToString());
			player.max_level = PlayerPrefs.GetInt(GameConfig.NamePrefabs.Level.ToString());
			player.rated = PlayerPrefs.GetInt(GameConfig.NamePrefabs.Rated.ToString());
			player.isUnlimit = PlayerPrefs.GetInt(GameConfig.NamePrefabs.UnlimitedCheckpoint.ToString());
			player.isRemoveAds = PlayerPrefs.GetInt(GameConfig.NamePrefabs.RemoveAds.ToString());
			isLoadPref = true;
		}
	}
	public void UpdatePlayer(GameConfig.NamePrefabs type)
	{
		switch (type) {
			case GameConfig.NamePrefabs.Coin:
			player.coin = PlayerPrefs.GetInt(type.ToString());
			break;
			case GameConfig.NamePrefabs.Heart:
			player.checkpoint = PlayerPrefs.GetInt(type.ToString());
			break;
			case GameConfig.NamePrefabs.Times:
			player.death_times = PlayerPrefs.GetInt(type.ToString());
			break;
			case GameConfig.NamePrefabs.Level:
			player.max_level = PlayerPrefs.GetInt(type.ToString());
			break;
			case GameConfig.NamePrefabs.Rated:
			player.rated = PlayerPrefs.GetInt(type.ToString());
			break;
			case GameConfig.NamePrefabs.UnlimitedCheckpoint:
			player.isUnlimit = PlayerPrefs.GetInt(type.ToString());
			break;
			case GameConfig.NamePrefabs.RemoveAds:
			player.isRemoveAds = PlayerPrefs.GetInt(type.ToString());
			break;
			default:
			break;
		}
	}
	/// <summary>
	/// Only Coin, Heart and Times are mapped; any other key returns 0 rather than its stored value.
	/// </summary>
	public int GetPlayer(GameConfig.NamePrefabs type)
	{
		switch (type) {
			case GameConfig.NamePrefabs.Coin:
			return player.coin;
			case GameConfig.NamePrefabs.Heart:
			return player.checkpoint;
			case GameConfig.NamePrefabs.Times:
			return player.death_times;
			default:
			break;
		}
		return 0;
	}

	public void SynInfoPlayer(GameVersion data)
	{
		// Loads prefs first in case the sync response arrives before Start, so the merge compares
		// against saved values rather than zeros.
		InitPlayer();
		int idVersion = PlayerPrefs.GetInt(GameConfig.NamePrefabs.IDVersion.ToString());
		// Merges only when the local version does not exceed the server's. Example:
		// responseSyncData turns a server version 3 into 4; a local 4 merges, a local 5 skips.
		if (idVersion <= data.game_version)
		{
			SyncGameAttributes cloud = data.game_attributes;
			// Counters keep whichever side is larger, so the merge never lowers a local value.
			if (cloud.coin > player.coin)
			{
				player.coin = cloud.coin;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.Coin.ToString(), cloud.coin);
			}
			if (cloud.checkpoint > player.checkpoint)
			{
				player.checkpoint = cloud.checkpoint;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.Heart.ToString(), cloud.checkpoint);
			}
			if (cloud.death_times > player.death_times)
			{
				player.death_times = cloud.death_times;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.Times.ToString(), cloud.death_times);
			}
			if (cloud.max_level > player.max_level)
			{
				player.max_level = cloud.max_level;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.Level.ToString(), cloud.max_level);
			}
			// Purchase and rating flags can only be switched on by the cloud copy, never cleared.
			if (cloud.isRemoveAds  >= 1)
			{
				player.isRemoveAds = 1;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.RemoveAds.ToString(), cloud.isRemoveAds);
			}
			if (cloud.isUnlimit  >= 1)
			{
				player.isUnlimit = 1;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.UnlimitedCheckpoint.ToString(), cloud.isUnlimit);
			}
			if (cloud.rated  >= 1)
			{
				player.rated = 1;
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.Rated.ToString(), cloud.rated);
			}
			if (player.max_level  >= 2)
			{
				PlayerPrefs.SetInt(GameConfig.NamePrefabs.isStory.ToString(), 1);
			}
			if (LevelsMap.Instance != null)
			{
				LevelsMap.Instance.Reset();
			}
			// Stores one past the server version before pushing; in the example above the local
			// version becomes 5.
			PlayerPrefs.SetInt(GameConfig.NamePrefabs.IDVersion.ToString(), data.game_version + 1);
			Transitions.Instance.PushDataToServer();
		}
	}
	public void SynGameConfig(ServerConfig data)
	{
		server = data;
	}
}
[System.Serializable]
public class SyncGameAttributes
{
	public int coin, checkpoint, death_times, max_level, rated, isUnlimit, isRemoveAds;
}
