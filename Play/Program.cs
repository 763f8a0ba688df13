using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: builds the scene named on the command line, then holds the keys of each line of the
/// key script on standard input for its frames and prints what the scene shows after each line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		float timerStart = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 0;
		Func<string> status = Scenes.Build(args.Length > 0 ? args[0] : "main", timerStart);
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null; )
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			string[] keys = words.Skip(1).Where(word => !word.StartsWith("mouse=")).ToArray();
			float[] mouse = words.Where(word => word.StartsWith("mouse=")).Select(word => word.Substring(6).Split(',')
				.Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray()).FirstOrDefault() ?? new float[2];
			for (int frame = 0; frame < int.Parse(words[0]) && !Engine.quit; frame++) Engine.Step(keys, mouse[0], mouse[1]);
			Console.WriteLine(line.PadRight(14) + "| " + status() + (Engine.quit ? " | quit" : ""));
		}
	}
}
