using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bible.Tests
{
    /// <summary>Drives the phone as its start command does: HOME, lines in, what it prints out.</summary>
    static class Device
    {
        public static string NewHome() => Directory.CreateTempSubdirectory("bible").FullName;

        public static string Run(string home, params string[] lines)
        {
            Environment.SetEnvironmentVariable("HOME", home);
            var output = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
            Console.SetOut(output);
            Phone.Run();
            return output.ToString();
        }

        public static string Run(params string[] lines) => Run(NewHome(), lines);

        /// <summary>The screen printed last.</summary>
        public static string Last(string output)
        {
            var screens = output.TrimEnd().Split("\n\n");
            return screens[screens.Length - 1];
        }
    }
}
