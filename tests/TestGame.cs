using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's GameSession on a prefs file and captures what it prints.</summary>
public sealed class TestGame : IDisposable {
	public readonly string PrefsFile;
	public readonly GameSession Session;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter oldOut = Console.Out;

	/// <summary>A null prefsFile means a fresh, empty one in the temp folder.</summary>
	public TestGame(string prefsFile = null, int width = 720, int height = 1280) {
		PrefsFile = prefsFile ?? NewPrefsFile();
		Console.SetOut(output);
		Session = new GameSession(PrefsFile, width, height, 1);
	}

	public static string NewPrefsFile() { return Path.GetTempFileName(); }

	/// <summary>A prefs file saved by a first session through the game's own PlayerVals.</summary>
	public static string Saved(int digs, int coins = 0, Action<PlayerVals> more = null) {
		string prefs = NewPrefsFile();
		using (TestGame first = new TestGame(prefs)) {
			PlayerVals.instance.increaseTotalDigs(digs);
			PlayerVals.instance.increaseTotalCoins(coins);
			if (more != null) more(PlayerVals.instance);
			first.Quit();
		}
		return prefs;
	}

	/// <summary>Runs device lines and returns what was printed while they ran.</summary>
	public string Run(params string[] lines) {
		int from = output.GetStringBuilder().Length;
		foreach (string l in lines) Session.Run(l);
		return output.ToString().Substring(from);
	}

	public string Look() { return Session.Look(); }
	public string Output { get { return output.ToString(); } }
	public string Prefs { get { return File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile) : ""; } }
	public void Quit() { Session.Quit(); }

	public void Dispose() { Console.SetOut(oldOut); }
}
