using System;
using System.IO;
using Xunit;

// The engine's time, the game's mainscript.M and the console are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Output
{
	public static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return writer.ToString();
	}
}
