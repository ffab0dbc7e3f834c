// The example's entry: boots the game, then runs one typed command a line from standard input.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Host host = new Host(Console.Out);
		host.Boot();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			host.Do(line);
		}
	}
}
