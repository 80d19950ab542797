// The start: a console host that plays the part of Unity's player. It registers the four levels,
// loads level 0 and runs the commands read from standard input, one a line, until it ends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// This is the frame length for wait. wait 1 runs 50 frames, while wait 0.01 gives 0.5, which
	/// Math.Round takes to the even 0, so no frame runs.
	/// </summary>
	const float Step = 0.02f;

	public static void Main()
	{
		// The culture is invariant so that show prints floats with a dot whatever the machine's
		// settings.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		Engine.Load(0);
		for (string line; (line = Console.ReadLine()) != null; )
		{
			try
			{
				Run(line);
			}
			catch (Exception failure)
			{
				// A failing line, including an exception thrown inside a script, is printed and
				// the next line still runs.
				Console.WriteLine("error: " + failure.Message);
			}
		}
	}

	// wait S, press KEY, walk NAME, look NAME, click NAME, show NAME.
	public static void Run(string line)
	{
		// The line splits into at most two parts, so a name with spaces stays whole: look Main
		// Camera gives look and Main Camera.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string command = words[0], argument = words.Length > 1 ? words[1].Trim() : "";
		float seconds;
		KeyCode key;
		// Every scene object is searched, active or not, so show works on hidden objects; prefabs
		// are outside the scene and are not found.
		GameObject target = Engine.Objects.FirstOrDefault(found => found.name == argument);
		// Only active objects count here. show and click need just the target, while walk and look
		// also need this player.
		GameObject player = GameObject.FindGameObjectWithTag("Player"), camera = GameObject.FindGameObjectWithTag("MainCamera");
		// Key names match ignoring case, and Enum.IsDefined rejects bare numbers such as 999 that
		// Enum.TryParse would accept.
		if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--)
				Engine.Frame(Step);
		else if (command == "press" && Enum.TryParse(argument, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
			Engine.Frame(Step, key);
		else if (command == "wait" || command == "press")
			Console.WriteLine("error: " + command + " cannot take " + argument);
		else if (command != "walk" && command != "look" && command != "click" && command != "show")
			Console.WriteLine("error: unknown command " + command);
		else if (target == null)
			Console.WriteLine("error: no object named " + argument);
		else if (command == "show")
			Show(target);
		else if (command == "click")
			target.SendMessage("OnMouseDown");
		else if (player == null)
			Console.WriteLine("error: no player in this level");
		else if (command == "walk")
			player.transform.position = target.transform.position;
		else
		{
			// The camera is also turned on its own, so a camera already turned relative to the
			// body still ends up facing the target.
			player.transform.LookAt(target.transform);
			if (camera != null)
				camera.transform.LookAt(target.transform);
		}
	}

	// Each component with its public fields and properties, as Unity's inspector shows them.
	static void Show(GameObject target)
	{
		Console.WriteLine(target.name + " (" + target.tag + (target.activeInHierarchy ? ")" : ", inactive)"));
		foreach (Component component in target.GetComponents<Component>())
		{
			List<string> values = new List<string>();
			// Each type gives only its own members, from the component's type up to but not
			// including Component, so inherited members appear once and those of Component and
			// Object are left out.
			for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (member is FieldInfo)
						values.Add(member.Name + " = " + Format(((FieldInfo)member).GetValue(component)));
					else if (member is PropertyInfo && ((PropertyInfo)member).GetIndexParameters().Length == 0)
						values.Add(member.Name + " = " + Format(((PropertyInfo)member).GetValue(component)));
				}
			Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", values));
		}
	}

	static string Format(object value)
	{
		// Component is tested before Object, which it derives from, and string before IEnumerable,
		// so a list of clips prints as [trojanOn, trojanOff, ...].
		if (value is Component)
			return ((Component)value).gameObject.name;
		if (value is UnityEngine.Object)
			return ((UnityEngine.Object)value).name;
		if (value is IEnumerable && !(value is string))
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return value == null ? "null" : value.ToString();
	}
}
