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

	protected static void MainGame()
	{
		Scenes.MainGame();
		Scenes.cutScene.GetComponent<GameStartingCutScene>().enabled = false;
	}
}
