using System;
using System.Globalization;

/// <summary>
/// The start: plays the Unity player. Reads device lines from standard input, then quits as the app does.
/// Options: --prefs FILE (prefs.txt), --screen WxH (720x1280), --seed N (1).
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		string prefs = "prefs.txt";
		int w = 720, h = 1280, seed = 1;
		for (int i = 0; i < args.Length; i += 2) {
			switch (i + 1 < args.Length ? args[i] : "") {
				case "--prefs": prefs = args[i + 1]; break;
				case "--screen":
					string[] s = args[i + 1].ToLowerInvariant().Split('x');
					w = int.Parse(s[0], CultureInfo.InvariantCulture);
					h = int.Parse(s[1], CultureInfo.InvariantCulture);
					break;
				case "--seed": seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				default: Console.Error.WriteLine("usage: host [--prefs FILE] [--screen WxH] [--seed N] < script"); return 2;
			}
		}
		GameSession game = new GameSession(prefs, w, h, seed);
		string line;
		while (!game.Ended && (line = Console.ReadLine()) != null) game.Run(line);
		game.Quit();
		return 0;
	}
}
