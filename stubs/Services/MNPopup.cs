// Stand-in for the native popup plug-in (MNPopup): Show records the popup; the host presses one of
// its buttons or dismisses it.
using System;
using System.Collections.Generic;
using System.Linq;

public class MNPopup
{
	/// <summary>The popup on screen, until a button or a dismiss closes it.</summary>
	public static MNPopup Current { get; private set; }

	public readonly string title, message;
	readonly List<(string title, Action action)> actions = new List<(string, Action)>();
	Action dismissed;

	public MNPopup(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void AddAction(string title, Action action) => actions.Add((title, action));
	public void AddDismissListener(Action action) => dismissed += action;

	public void Show()
	{
		Current = this;
		Console.WriteLine($"[popup] {title} {message} [{string.Join("] [", actions.Select(a => a.title))}]");
	}

	/// <summary>Host only: presses the named button of the popup on screen, or "dismiss". False when there is none.</summary>
	public static bool Answer(string button)
	{
		MNPopup popup = Current;
		Action action = button == "dismiss" ? popup?.dismissed : popup?.actions.FirstOrDefault(a => a.title == button).action;
		if (action == null)
			return false;
		Current = null;
		action();
		return true;
	}
}
