/*
 * Test helpers: TempDir gives a test its own temporary folder, writes files into it and deletes it
 * on Dispose, while ConsoleOut captures what an action prints. The assembly attribute runs all
 * tests one at a time, so a swapped Console.Out, the shared SQL server and the environment
 * variable are never used by two tests at once.
 */
using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Obnoza.FC.Tests
{
    /// <summary>A fresh folder under /tmp for one test, removed afterwards.</summary>
    public sealed class TempDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "obnoza-" + Guid.NewGuid().ToString("N"));

        public TempDir()
        {
            Directory.CreateDirectory(Path);
        }

        /// <summary>
        /// Creates any subfolders named in name, e.g. "a/b.txt", then writes content and returns
        /// the full path.
        /// </summary>
        public string File(string name, string content = "x")
        {
            string file = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, content);
            return file;
        }

        /// <summary>
        /// Only builds a path inside the folder; nothing is created.
        /// </summary>
        public string this[string name]
        {
            get { return System.IO.Path.Combine(Path, name); }
        }

        public void Dispose()
        {
            // Read-only attributes are cleared first, since they can make the recursive delete
            // fail.
            foreach (string f in Directory.GetFiles(Path, "*", SearchOption.AllDirectories))
            {
                System.IO.File.SetAttributes(f, FileAttributes.Normal);
            }
            Directory.Delete(Path, true);
        }
    }

    /// <summary>Captures what the code under test writes to Console.</summary>
    public static class ConsoleOut
    {
        public static string Of(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            // The finally restores Console.Out even when action throws; the exception then
            // propagates and no text is returned.
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return writer.ToString();
        }
    }
}
