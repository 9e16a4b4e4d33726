using System;

/// <summary>
/// Starts the match scene and reads commands, one a line: press X Y, drag X Y, release, tap X Y,
/// back, wait SECONDS, show. X and Y are pixels from the top-left of an 800x480 screen.
/// Options: --scene Scene01|Scene04, --android, --best-of N.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "Scene01";
		bool android = false;
		int bestOf = 3;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--android") android = true;
			else if (args[i] == "--best-of") bestOf = int.Parse(args[++i]);
		}
		MatchScene.Start(scene, android, bestOf);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Touchscreen.Run(line)) Console.WriteLine("unknown command: " + line);
			}
			catch (FormatException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
		return 0;
	}
}
