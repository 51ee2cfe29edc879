using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game from the host, as a fresh process would start it: every static of the game
// and the stand-ins is set back first. Output is what the host printed.
public class GameRun
{
	private static List<Tuple<FieldInfo, object>> initial;
	// One folder for the save folders of a test run; the next run clears it.
	private static string SaveFolders = Path.Combine(Path.GetTempPath(), "game-tests");
	public StringWriter Output = new StringWriter();
	public string DataDir;

	public GameRun(string firstScene = "Bootstrap", string dataDir = null)
	{
		Restart();
		DataDir = dataDir ?? Directory.CreateDirectory(Path.Combine(SaveFolders, Guid.NewGuid().ToString("N"))).FullName;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Console.SetOut(Output);
		Host.Start(firstScene);
	}

	// Sets every static field back to the value it had before the game first ran. Collections and
	// skins start empty, so a fresh one of the same type stands for the first.
	private static void Restart()
	{
		if (initial == null)
		{
			if (Directory.Exists(SaveFolders))
				Directory.Delete(SaveFolders, true);
			initial = typeof(GameData).Assembly.GetTypes()
				.Where(t => !t.IsGenericTypeDefinition && t.GetCustomAttribute<CompilerGeneratedAttribute>() == null)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly)
				.Select(f => Tuple.Create(f, f.GetValue(null) is Array ? ((Array)f.GetValue(null)).Clone() : f.GetValue(null)))
				.ToList();
		}
		foreach (Tuple<FieldInfo, object> field in initial)
		{
			object value = field.Item2;
			if (value is Array)
				value = ((Array)value).Clone();
			else if (value != null && !(value is string) && !value.GetType().IsValueType)
				value = Activator.CreateInstance(value.GetType(), true);
			field.Item1.SetValue(null, value);
		}
	}

	// Runs the commands and gives what they printed.
	public string Run(params string[] commands)
	{
		int start = Output.GetStringBuilder().Length;
		foreach (string command in commands)
			Host.Run(command);
		return Output.ToString().Substring(start);
	}

	// The running game's own objects, as a script would find them.
	public T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
	}

	public static string Center(GameObject go)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		return (int)s.x + " " + (int)(Screen.height - s.y);
	}
}
