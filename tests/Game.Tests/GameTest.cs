using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine and a save of its own, as on a fresh install.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Each test instance gets its own file, so no save carries over between tests.
	/// </summary>
	protected readonly string savePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Simulation.Reset();
		PlayerPrefs.FilePath = savePath;
		// The managers are process-wide Singleton<T>s that cache the save (levels, equipment, money, quests, commands):
		// make them anew so that each test starts as a fresh install does.
		Fresh<DataManager>();
		Fresh<PlayerAccountManager>();
		Fresh<EquipItemManager>();
		Fresh<QuestManager>();
		Fresh<CommandManager>();
	}

	static void Fresh<T>()
	{
		// Passing true to Activator also allows non-public constructors. The new object is written
		// through the public static instance setter.
		typeof(Singleton<T>).GetProperty("instance", BindingFlags.Public | BindingFlags.Static)
			.SetValue(null, Activator.CreateInstance(typeof(T), true));
	}

	/// <summary>The first scene: one object carrying UIStateManager, as the host makes it.</summary>
	protected UIStateManager Boot(float seconds = 1f)
	{
		UIStateManager manager = new GameObject("UIStateManager").AddComponent<UIStateManager>();
		Simulation.Run(seconds);
		return manager;
	}

	/// <summary>Sends what NGUI's camera sends on a tap.</summary>
	protected static void Click(GameObject go)
	{
		// The order is press down, release, then click. The Step afterwards gives the handlers a
		// frame to act.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Simulation.Step();
	}

	public void Dispose()
	{
		Simulation.Reset();
		// The save file is removed, so temp files do not build up.
		if (File.Exists(savePath)) File.Delete(savePath);
	}
}
