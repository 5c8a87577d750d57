using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the host (the start of the game) in its own process with its own save folder, feeding it
// commands as a player would, and returns what it printed.
public class HostRun
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	// The game's server for the run (GAME_SERVER_URL); none by default.
	public string ServerUrl;

	public HostRun()
	{
		Directory.CreateDirectory(DataDir);
	}

	public string SavePath => Path.Combine(DataDir, "save.json");

	public string Run(params string[] commands)
	{
		return Run(commands, output => null);
	}

	// Runs the commands, then the ones `next` makes of all that the host printed so far, until it
	// gives none: as a player reads the screen (e.g. `where`) before typing on.
	public string Run(string[] commands, Func<string, string[]> next)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.Environment["GAME_DATA_DIR"] = DataDir;
		info.Environment.Remove("GAME_SERVER_URL");
		if (ServerUrl != null)
		{
			info.Environment["GAME_SERVER_URL"] = ServerUrl;
		}
		using Process process = Process.Start(info);
		StringBuilder output = new StringBuilder();
		while (commands != null)
		{
			// `wait 0` takes no time: its echo marks the end of what these commands printed.
			process.StandardInput.Write(string.Join("\n", commands) + "\nwait 0\n");
			process.StandardInput.Flush();
			for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "> wait 0";)
			{
				output.Append(line).Append('\n');
			}
			commands = next(output.ToString());
		}
		process.StandardInput.Close();
		output.Append(process.StandardOutput.ReadToEnd());
		string errors = process.StandardError.ReadToEnd();
		process.WaitForExit();
		Assert.True(process.ExitCode == 0, "host failed: " + errors);
		Assert.DoesNotContain("Exception in", output.ToString());
		return output.ToString();
	}

	// What the host printed for the last run of a command (e.g. a `text` command), one line each.
	public static string After(string output, string command)
	{
		string[] lines = output.Split('\n');
		int at = Array.LastIndexOf(lines, "> " + command);
		Assert.True(at >= 0, "command not run: " + command);
		int end = at + 1;
		while (end < lines.Length && !lines[end].StartsWith("> "))
		{
			end++;
		}
		return string.Join("\n", lines, at + 1, end - at - 1).Trim();
	}
}
