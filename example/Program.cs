// The start: registers the scenes in build order, loads the first, and reads commands from
// standard input or from the file named as the argument.
using System;
using System.IO;
using UnityEngine;

Scenes.Register();
Host.Load(Scenes.BuildOrder[0]);
Console.WriteLine("scene: " + Host.Scene);
bool echo = args.Length > 0 || Console.IsInputRedirected;
TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
string line;
while ((line = input.ReadLine()) != null) {
	if (echo && line.Trim().Length > 0)
		Console.WriteLine("> " + line.Trim());
	Commands.Execute(line, Console.Out);
}
// Quitting the app writes the keys, as Unity does.
PlayerPrefs.Save();
