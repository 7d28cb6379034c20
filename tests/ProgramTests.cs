/*
 * Runs the built program through the bash start script, as a user would, and checks both its
 * console output and its CSV report. Run quotes each argument, adds an -output path for the
 * report, reads the printed text and then parses the report rows. Zip packs a data folder's
 * resolutions.xml into an archive for -resolutions, and Expected builds the reference list from
 * issue names written in comments of the data files. Root is found by walking up from the test
 * binaries to the folder that holds the script, and ProgramFolder derives from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Xunit;

namespace CodeUpgrade.Tests
{
    /// <summary>
    /// Runs the built program through the start script, as a user does, and reads its report.
    /// </summary>
    public partial class ProgramTests
    {
        /// <summary>
        /// Test data is read from a data folder beside the test binaries.
        /// </summary>
        private static readonly string mData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>
        /// Both -help and a -resolutions option left empty must end in the help text, which begins
        /// with the product line.
        /// </summary>
        [Theory]
        [InlineData("-help")]
        [InlineData("-resolve", "-resolutions=")]
        public void HelpPrintsProductLineAndUsage(params string[] options)
        {
            string output = Run(out _, options);

            Assert.StartsWith("Code Upgrade 1.0.0", output);
            Assert.Contains("Usage: codeupgrade <solution file path> [ <options> ]", output);
        }

        [Fact]
        public void DetectionReportsEachUseOnceWhereItStands()
        {
            // Report columns used below: 0 status, 1 file, 2 line, 3 column, 4 instruction text, 5
            // source line, 8 issue type.
            string output = Run(out var rows, Path.Combine(mData, "Detection", "Detection.sln"), "-resolutions=" + Zip("Detection"), "-detailed", "-verbose=1");

            // Sorting the line:issue pairs and comparing them as a whole means each expected issue
            // is reported exactly once and nothing else is; a line whose comment names an issue
            // twice must be reported twice.
            var reported = rows.Select(row => $"{row[2]}:{row[8]}").OrderBy(x => x).ToList();
            Assert.Equal(Expected(Path.Combine(mData, "Detection", "Custom", "Uses.cs")), reported);
            Assert.All(rows, row => Assert.Equal("Detected", row[0]));

            // Places: a member access, a name in a qualified type, a named argument and a base list.
            var places = rows.Select(row => $"{row[8]}@{row[2]}:{row[3]}").ToList();
            Assert.Contains("MemberRemovedIssue@40:13", places);
            Assert.Contains("TypeMovedIssue@28:41", places);
            Assert.Contains("ParameterNameChangedIssue@54:23", places);
            Assert.Contains("ClassSealedIssue@7:28", places);
            // Column 4 carries the instruction text without tags, and column 5 the trimmed source
            // line together with its comment.
            Assert.Contains(rows, row => row[4] == "Class method System.Void Platform.Api.RemovedMethod() was removed. Instead, you can use Other()." && row[5] == "api.RemovedMethod(); // MemberRemovedIssue");

            Assert.Contains("Found issue statistics:", output);
            Assert.Contains("Top 10 instructions:", output);
        }

        [Fact]
        public void ResolveWritesConvertedFilesAndLeavesSolutionAlone()
        {
            // The original content is kept so the test can show afterwards that resolving never
            // writes over the source.
            string source = Path.Combine(mData, "Resolve", "Custom", "Resolved.cs");
            string original = File.ReadAllText(source);
            string converted = Path.Combine(ProgramFolder, "Converted");
            // Output from an earlier run is removed first, so the asserts below read only files
            // that this run wrote.
            if (Directory.Exists(converted))
            {
                Directory.Delete(converted, true);
            }

            Run(out var rows, Path.Combine(mData, "Resolve", "Resolve.sln"), "-resolutions=" + Zip("Resolve"), "-resolve", "-detailed");

            var statuses = rows.Select(row => $"{row[2]}:{row[8]}:{row[0]}").OrderBy(x => x).ToList();
            // MemberRemovedIssue gets no automatic resolution here, so its rows stay Detected,
            // while every other expected issue must become Resolved.
            Assert.Equal(Expected(source).Select(x => x + (x.EndsWith("MemberRemovedIssue") ? ":Detected" : ":Resolved")), statuses);

            byte[] written = File.ReadAllBytes(Path.Combine(converted, "Custom", "Resolved.cs"));
            // Converted files start with the 3-byte UTF-8 preamble, and the rest must match the
            // .expected file exactly.
            Assert.Equal(Encoding.UTF8.GetPreamble(), written.Take(3));
            Assert.Equal(File.ReadAllText(source + ".expected"), Encoding.UTF8.GetString(written, 3, written.Length - 3));
            Assert.Equal(original, File.ReadAllText(source));
        }

        /// <summary>
        /// Folder of the built program, where the start script runs it from.
        /// </summary>
        internal static string ProgramFolder => Path.Combine(Root, "CodeUpgrade", "bin", "Debug", "net48");

        /// <summary>
        /// Folder of the repository, which holds the start script.
        /// </summary>
        internal static string Root
        {
            // Walks up from the test binaries until a folder holds a file named codeupgrade; if no
            // folder does, GetDirectoryName eventually returns null and Path.Combine throws
            // ArgumentNullException.
            get
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "codeupgrade")))
                {
                    root = Path.GetDirectoryName(root);
                }

                return root;
            }
        }

        /// <summary>
        /// Reads the issue types that the comment at the end of each line of a source file expects there.
        /// </summary>
        internal static List<string> Expected(string sourceFile)
        {
            return File.ReadAllLines(sourceFile)
                .SelectMany((line, index) => Regex.Matches(line, @"(//|<%--).*$").Cast<Match>()
                    .SelectMany(comment => Regex.Matches(comment.Value, @"\w+Issue\b").Cast<Match>())
                    .Select(type => $"{index + 1}:{type.Value}"))
                .OrderBy(x => x)
                .ToList();
        }

        /// <summary>
        /// Zips the resolutions of a data folder, as the program reads them.
        /// </summary>
        internal static string Zip(string folder)
        {
            // The archive gets a fixed name per folder in the temp folder. File.Delete drops an
            // archive left by an earlier run, because ZipArchiveMode.Create will not open an
            // existing file, and it does nothing when there is no such file.
            string zip = Path.Combine(Path.GetTempPath(), folder + "-resolutions.zip");
            File.Delete(zip);

            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // The entry sits at the archive root under the name resolutions.xml.
                archive.CreateEntryFromFile(Path.Combine(mData, folder, "resolutions.xml"), "resolutions.xml");
            }

            return zip;
        }

        /// <summary>
        /// Runs the program with the arguments and returns what it printed, with the rows of its CSV report.
        /// </summary>
        internal static string Run(out List<string[]> rows, params string[] args)
        {
            // A temp file receives the CSV report through -output, which is placed ahead of the
            // caller's arguments.
            string csv = Path.GetTempFileName();
            // Every argument, the script path included, is wrapped in double quotes, so a path
            // with spaces reaches the script as one word.
            var start = new ProcessStartInfo("bash")
            {
                Arguments = string.Join(" ", new[] { Path.Combine(Root, "codeupgrade"), "-output=" + csv }.Concat(args).Select(arg => "\"" + arg + "\"")),
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            string output;
            using (var process = Process.Start(start))
            {
                // Standard output is read to the end before WaitForExit; waiting first could hang
                // once the pipe buffer fills.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }

            // The report is read as UTF-16 and its first three lines are skipped. Each field is
            // taken from a quoted value, with doubled quotes turned back into one, so column
            // indexes count quoted fields.
            rows = File.ReadAllLines(csv, Encoding.Unicode).Skip(3)
                .Select(line => Regex.Matches(line, "\"((?:[^\"]|\"\")*)\"").Cast<Match>().Select(m => m.Groups[1].Value.Replace("\"\"", "\"")).ToArray())
                .ToList();
            File.Delete(csv);

            return output;
        }
    }
}
