using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JwPlanner.Tests
{
    /// <summary>
    /// Runs the console phone (stubs/Device) as a process with a fresh HOME, as a user would.
    /// </summary>
    public class Phone
    {
        public string Home { get; } = Directory.CreateTempSubdirectory("jwplanner-phone-").FullName;

        /// <summary>
        /// Starts the app, types the commands and returns what the phone printed for each: [0] is the start screen.
        /// </summary>
        public string[] Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "Device.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["HOME"] = Home;
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                foreach (string command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "the phone did not stop");
                Assert.True(process.ExitCode == 0, output + error.Result);
                return output.Split("\n> ").Select(x => x.Trim()).ToArray();
            }
        }
    }
}
