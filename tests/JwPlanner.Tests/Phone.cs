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
        /// <summary>
        /// The phone's zone lies west of UTC, at the whole-hour offset that puts its clock nearest eleven in the morning
        /// (never near midnight), so that every test sees the same day whatever the hour and the zone of this machine.
        /// </summary>
        static readonly int Offset = Enumerable.Range(1, 12).Select(n => -n).OrderBy(o => Math.Abs((DateTime.UtcNow.Hour + o + 24) % 24 - 11)).First();

        /// <summary>
        /// The day on the phone's clock.
        /// </summary>
        public static DateTime Today => DateTime.UtcNow.AddHours(Offset).Date;

        /// <summary>
        /// Each Phone gets its own new directory, so tests share no data, while later Run calls on
        /// the same Phone find what earlier ones stored.
        /// </summary>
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
            // Etc/GMT zones carry the inverted sign: with Offset -5 this is "Etc/GMT+5", five
            // hours behind UTC, matching Today.
            start.Environment["TZ"] = "Etc/GMT+" + -Offset;
            using (var process = Process.Start(start))
            {
                // Stderr is drained in the background before input is written and stdout read, so
                // neither full pipe can block the process.
                var error = process.StandardError.ReadToEndAsync();
                foreach (string command in commands)
                    process.StandardInput.WriteLine(command);
                // Closing stdin ends the input, so the phone gets no commands beyond the given
                // ones.
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "the phone did not stop");
                Assert.True(process.ExitCode == 0, output + error.Result);
                // Each "> " prompt starts a new chunk, so [i] is the output after command i.
                return output.Split("\n> ").Select(x => x.Trim()).ToArray();
            }
        }
    }
}
