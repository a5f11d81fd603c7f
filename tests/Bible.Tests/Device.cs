using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bible.Tests
{
    /// <summary>Drives the phone as its start command does: HOME, lines in, what it prints out.</summary>
    static class Device
    {
        public static string NewHome() => Directory.CreateTempSubdirectory("bible").FullName;

        /// <summary>Each step is a line for the phone, or an action run when the phone reaches it.</summary>
        public static string RunAt(string home, params object[] steps)
        {
            Environment.SetEnvironmentVariable("HOME", home);
            var output = new StringWriter();
            Console.SetIn(new Script(steps));
            Console.SetOut(output);
            Phone.Run();
            return output.ToString();
        }

        public static string Run(params object[] steps) => RunAt(NewHome(), steps);

        /// <summary>The app's database where the last run left it.</summary>
        public static Bible.Model.DatabaseRepository Database() => new Bible.Model.DatabaseRepository(App._connection.sqlPlatform, App._connection.dbPath);

        /// <summary>The screen printed last.</summary>
        public static string Last(string output) => output.TrimEnd().Split("\n\n").Last();

        /// <summary>Starts at the translations, switches on the given rows, loads them and opens the books.</summary>
        public static object[] Books(params int[] rows) =>
            new object[] { "tap 1" }.Concat(rows.Select(r => $"toggle {r}")).Concat(new[] { "press Load selected", "press Open books" }).ToArray();

        /// <summary>As Books, then opens chapter 1 of Genesis.</summary>
        public static object[] Chapter(params int[] rows) => Books(rows).Concat(new[] { "tap 1", "tap 1" }).ToArray();

        class Script : TextReader
        {
            readonly Queue<object> _steps;

            public Script(object[] steps) => _steps = new Queue<object>(steps);

            public override string ReadLine()
            {
                while (_steps.Count > 0)
                {
                    var step = _steps.Dequeue();
                    if (step is Action action) action();
                    else return (string)step;
                }
                return null;
            }
        }
    }
}
