// Starts Skyspark at its Loader scene and reads commands, one a line, until quit or the end of input.
using System;
using System.IO;

var saves = Environment.GetEnvironmentVariable("SKYSPARK_SAVES")
	?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Skyspark");
Player.Start(saves);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	try
	{
		if (line.Trim().Length > 0) Player.Do(line);
	}
	catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
	{
		Console.WriteLine("can't read that: " + e.Message);
	}
}
