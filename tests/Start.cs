using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Drives the start as a player would, and reads what it printed.
/// </summary>
static class Start
{
	/// <summary>
	/// Boots afresh, then runs the commands.
	/// </summary>
	static StringWriter printed;

	public static string Play (params string[] commands)
	{
		Console.SetOut (printed = new StringWriter ());
		Program.Boot ();
		return Then (commands);
	}

	/// <summary>
	/// Runs more commands; what was printed since the last call.
	/// </summary>
	public static string Then (params string[] commands)
	{
		foreach (string command in commands)
			Program.Run (command);
		string text = printed.ToString ();
		printed.GetStringBuilder ().Clear ();
		return text;
	}

	public static T Find<T> (string name) where T : Component
	{
		return Object.FindObjectsOfType<T> ().First (c => c.name == name);
	}

	public static string Scene ()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
	}

	/// <summary>
	/// Alice's one-minute training match, its countdown over.
	/// </summary>
	public static string Training ()
	{
		return Play ("type nickname Alice", "click Training", "wait 0.1", "type gameName Practice", "pick gameTimer 0", "click createGame", "wait 4.5");
	}

	/// <summary>
	/// A one-minute online match that NICK made, Bob joined and Bob's car is in.
	/// </summary>
	public static string Online (string nick)
	{
		return Play ("type nickname " + nick, "click GoCreateGame", "wait 0.1", "type gameName Arena", "pick gameTimer 0",
			"click createGame", "wait 0.1", "peer Bob join Arena", "wait 0.1", "peer Bob spawn Car 5 0.25 -10", "wait 4.5");
	}
}
