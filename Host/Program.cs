// The start: loads the scene as the engine would, then runs the player loop on a script of input read
// from standard input (see ScriptRunner for the commands).
using System;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Settings.ApplyArgs(args);
			Scene.Load(Settings.FromEnvironment());
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (!ScriptRunner.Execute(line, Console.Out)) break;
				Console.Out.Flush();
			}
		}
	}
}
