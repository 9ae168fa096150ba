using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace zenlelix.Tests
{
    /// <summary>
    /// Reads back what was printed: the default printer is cups-pdf, which writes each printed
    /// page as a PDF into the home folder's PDF/.
    /// </summary>
    static class Printer
    {
        static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        /// <summary>Runs the action and returns the text of the next count pages printed, in order.</summary>
        public static string[] Pages(Action action, int count)
        {
            var before = Printed();
            action();
            var watch = Stopwatch.StartNew();
            string[] added;
            while ((added = Printed().Except(before).ToArray()).Length < count && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(200);
            }
            Thread.Sleep(500);
            return added.OrderBy(File.GetLastWriteTimeUtc).ThenBy(f => f).Select(Text).ToArray();
        }

        static string[] Printed() => Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];

        static string Text(string pdf)
        {
            var process = Process.Start(new ProcessStartInfo("pdftotext", $"-layout \"{pdf}\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return string.Join(" ", text.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
