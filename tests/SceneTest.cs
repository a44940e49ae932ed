using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from no scene and cleared saved and static state, then plays the example's commands.
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Unload();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		GameData.UI_Panel_Show = GameData.IsMouseOverUI = GameData.IsShowAdBefore = false;
		Advertisement.ReadyPlacements.Clear();
		Advertisement.NextResult = ShowResult.Failed;
	}

	// Runs the commands and returns what the trace showed meanwhile.
	protected static string Play(params string[] commands)
	{
		StringWriter trace = new StringWriter();
		Engine.Trace = trace;
		try {
			foreach (string command in commands) Host.Run(command);
		} finally {
			Engine.Trace = null;
		}
		return trace.ToString();
	}

	protected static GameObject Find(string name)
	{
		return Engine.All.First(o => o.name == name);
	}

	protected static bool Shown(string name)
	{
		return Find(name).activeSelf;
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}
}
