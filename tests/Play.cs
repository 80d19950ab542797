using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads levels through the start's builders and drives them with the start's commands.
public abstract class Play
{
	readonly StringWriter output = new StringWriter();

	protected Play()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.SetOut(output);
		Time.fixedDeltaTime = 0.02f;
		Levels.Register();
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	// How many times the line was written.
	protected int Said(string line)
	{
		return output.ToString().Split('\n').Count(said => said.Trim() == line);
	}

	protected static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(found => found.name == name);
	}

	// Level 2 after its intro, in PLAY.
	protected static Player StartGame()
	{
		Engine.Load(2);
		Run("wait 8.1");
		return Find("Player").GetComponent<Player>();
	}

	protected static void Put(string name, float x, float z)
	{
		Find(name).transform.position = new Vector3(x, 0, z);
	}

	// Degrees between where the object faces and the way to the other.
	protected static float Facing(GameObject from, GameObject to)
	{
		return Vector3.Angle(from.transform.rotation * Vector3.forward, to.transform.position - from.transform.position);
	}
}
