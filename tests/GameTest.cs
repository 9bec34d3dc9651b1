/*
 * Base for every game test: each test instance clears the host, the touch input state and the
 * console capture, because all of these are static and shared. Parallel runs are disabled for the
 * same reason.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Host.Clear();
		CFInput.axes.Clear();
		CFInput.heldButtons.Clear();
		Console.SetOut(output);
	}

	protected string Printed => output.ToString();

	protected static int Count(string text, string part) => text.Split(part).Length - 1;

	/// <summary>
	/// Keeps the scene's first level and pads the list to the requested length with inactive
	/// levels, each with a start point at z 10.
	/// </summary>
	protected static void MainGame(int level = 1)
	{
		Scenes.MainGame();
		Scenes.cutScene.GetComponent<GameStartingCutScene>().enabled = false;
		PlayerPrefs.SetInt("level", level);
		var levels = new GameObject[level];
		levels[0] = Scenes.manager.levels[0];
		for (int i = 1; i < level; i++)
		{
			levels[i] = Scenes.Make("Level" + (i + 1), null, false);
			Scenes.Make("StartPoint", levels[i], true, "StartPoint", 10);
		}
		Scenes.manager.levels = levels;
	}

	/// <summary>
	/// A tagged box trigger at a point, used to fire OnTriggerEnter on nearby bodies.
	/// </summary>
	protected static GameObject Trigger(string name, string tag, Vector3 position)
	{
		GameObject obj = Scenes.Make(name, null, true, tag);
		obj.transform.position = position;
		obj.AddComponent<BoxCollider>().isTrigger = true;
		return obj;
	}
}
