// What every test starts from: a cleared world on scene "Map", its own saved-data folder, the
// native side unpaid and on its sample data. Tests drive it with the player's commands.
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	[DllImport("mygamebridge")]
	protected static extern void SetPaid(int value);

	/// <summary>What another device pushed to the game server.</summary>
	[DllImport("mygamebridge")]
	protected static extern void syncGameAttributes(string attributes, int version);

	[DllImport("libc")]
	static extern int setenv(string name, string value, int overwrite);

	[DllImport("libc")]
	static extern int dup(int fd);

	[DllImport("libc")]
	static extern int dup2(int fd, int fd2);

	[DllImport("libc")]
	static extern int close(int fd);

	[DllImport("libc")]
	static extern int fflush(IntPtr stream);

	protected World()
	{
		SetPaid(0);
		NativeData("");
		Game.Start(save);
	}

	public void Dispose()
	{
		Host.Clear();
		Directory.Delete(save, true);
	}

	/// <summary>The native side's data folder; "" for its sample.</summary>
	protected static void NativeData(string folder)
	{
		setenv("MYGAMEBRIDGE_DATA", folder, 1);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Game.Command(command);
		}
	}

	protected string Printed(params string[] commands)
	{
		return Printed(() => Run(commands));
	}

	/// <summary>Runs the work and returns what was printed meanwhile, the native side's lines too.</summary>
	protected string Printed(Action work)
	{
		string file = Path.Combine(save, "printed.txt");
		fflush(IntPtr.Zero);
		int saved = dup(1);
		TextWriter console = Console.Out;
		using (FileStream output = File.Create(file))
		{
			dup2((int)output.SafeFileHandle.DangerousGetHandle(), 1);
			// The test host keeps its own Console.Out; Debug.Log's lines go to the file through this one.
			StreamWriter log = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
			Console.SetOut(log);
			try
			{
				work();
			}
			finally
			{
				Console.SetOut(console);
				log.Dispose();
				fflush(IntPtr.Zero);
				dup2(saved, 1);
				close(saved);
			}
		}
		return File.ReadAllText(file);
	}

	protected static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static int Pref(GameConfig.NamePrefabs key)
	{
		return PlayerPrefs.GetInt(key.ToString());
	}

	protected static GameState State
	{
		get { return Transitions.Instance.gameState; }
	}
}
