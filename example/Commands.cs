// The example's commands, one a line: they load scenes, turn the frame loop and feed input, and
// answer with what they find. The tests drive the game through them too.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>Runs one command line; what it answers goes to output. Returns false for an unknown command.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		string rest = string.Join(' ', words.Skip(1));
		string scene = Host.Scene;
		switch (words[0]) {
			case "load":
				// The level the game sets on its own way into the scene; Second sets its own.
				if (rest == "First" || rest == "Tutorial" || rest == "Third")
					GameSystem.gameLevel = rest == "Third" ? 3 : 1;
				Host.Load(rest);
				break;
			case "run":
				Host.Run(float.Parse(rest));
				break;
			case "press":
				Host.Press(float.Parse(words[1]), float.Parse(words[2]), words.Length > 3 ? Find(string.Join(' ', words.Skip(3)), output) : null);
				break;
			case "move":
				Host.Move(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "release":
				Host.Release();
				break;
			case "key":
				Host.Key(Enum.Parse<KeyCode>(rest, true));
				break;
			case "click":
				if (Find(rest, output) is GameObject target)
					output.WriteLine(UIHost.Click(target) ? "clicked " + rest : rest + " does not answer");
				break;
			case "hit":
				Hit(words.Skip(1).ToArray(), output);
				break;
			case "particles":
				if (Find(string.Join(' ', words.Skip(1).SkipLast(1)), output) is GameObject system)
					Host.TriggerParticles(system.GetComponent<ParticleSystem>(), int.Parse(words.Last()));
				break;
			case "pause":
			case "resume":
				Host.ApplicationPause(words[0] == "pause");
				break;
			case "popup":
				if (!MNPopup.Answer(rest))
					output.WriteLine("no popup button " + rest);
				break;
			case "show":
				if (Find(rest, output) is GameObject shown)
					output.WriteLine(Describe(shown));
				break;
			case "count":
				Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.FirstOrDefault(t => t.Name == rest && typeof(Component).IsAssignableFrom(t));
				if (type == null)
					output.WriteLine("no component type " + rest);
				else
					output.WriteLine($"{rest}: {Host.Objects.Sum(g => g.GetComponents<Component>().Count(c => type.IsInstanceOfType(c)))}");
				break;
			case "prefs":
				output.WriteLine($"{rest}: {(PlayerPrefs.HasKey(rest) ? PlayerPrefs.GetString(rest, null) ?? PlayerPrefs.GetInt(rest).ToString() : "(none)")}");
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				return false;
		}
		if (Host.Scene != scene)
			output.WriteLine("scene: " + Host.Scene);
		return true;
	}

	static GameObject Find(string name, TextWriter output)
	{
		GameObject g = GameObject.Find(name);
		if (!g)
			output.WriteLine("no object " + name);
		return g;
	}

	/// <summary>The two names may hold spaces: the first split that names two objects is taken.</summary>
	static void Hit(string[] words, TextWriter output)
	{
		for (int i = 1; i < words.Length; i++) {
			GameObject a = GameObject.Find(string.Join(' ', words.Take(i)));
			GameObject b = GameObject.Find(string.Join(' ', words.Skip(i)));
			if (a && b) {
				output.WriteLine(Host.Contact(a, b) ? $"contact {a.name} {b.name}" : $"no contact: a collider is off");
				return;
			}
		}
		output.WriteLine("no objects " + string.Join(' ', words));
	}

	static string Describe(GameObject g)
	{
		string s = $"{g.name} at {g.transform.position}";
		if (g.GetComponent<Text>() is Text text)
			s += $" text \"{text.text}\"" + (text.enabled ? "" : " (hidden)");
		if (g.GetComponent<TextMesh>() is TextMesh mesh)
			s += $" text \"{mesh.text}\"";
		if (g.GetComponent<CanvasGroup>() is CanvasGroup group)
			s += $" alpha {group.alpha}";
		if (g.GetComponent<Camera>() is Camera camera)
			s += $" background {camera.backgroundColor}";
		if (g.GetComponent<Rigidbody>() is Rigidbody body)
			s += $" velocity {body.velocity}";
		return s;
	}
}
