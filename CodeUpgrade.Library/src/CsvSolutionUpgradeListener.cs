using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Kentico.CodeUpgrade.ExtensionMethods;

namespace Kentico.CodeUpgrade
{
    /// <summary>An implementation of a standard file logging listener</summary>
    public sealed class CsvSolutionUpgradeListener : ISolutionUpgradeListener, IDisposable
    {
        /// <summary>Separator to be used between data structures in the csv file</summary>
        public string Separator = ";";

        /// <summary>Internal property for storing the specified file and its stream during a Kentico upgrade</summary>
        private readonly FileStream mFile;

        /// <summary>Indicates whether the file stream was already disposed</summary>
        private bool mDisposed;

        /// <summary>Is detailed log file mode enabled.</summary>
        public readonly bool Detailed;

        /// <summary>Initializes a new instance of the <see cref="CsvSolutionUpgradeListener"/> class</summary>
        /// <param name="filePath">Path to the file to log to</param>
        /// <param name="detailed">Log more columns</param>
        public CsvSolutionUpgradeListener(string filePath, bool detailed = false)
        {
            // FileMode.Create truncates an existing file; FileShare.None keeps it locked until
            // disposed.
            mFile = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096);

            Detailed = detailed;

            WriteHeaders();
        }

        /// <summary>Writes headers for the CSV file</summary>
        private void WriteHeaders()
        {
            // The "Sep=" line comes first so spreadsheet programs pick up the separator; it is
            // written quoted like any other field.
            var sepArgs = new List<string>
            {
                "Sep=" + Separator
            };
            // separator
            var sepLine = GetFormattedLine(sepArgs);
            WriteToFile(sepLine);

            // headers
            var args = new List<string>
            {
                "Status",
                "File",
                "Line",
                "Character",
                "Instructions",
                "Source"
            };

            // The detailed header adds three columns, and Log must add the same three in the same
            // order.
            if (Detailed)
            {
                args.AddRange(new[]
                {
                    "Custom file",
                    "Region",
                    "Type"
                });
            }

            var line = GetFormattedLine(args);
            WriteToFile(line);

            // The extra newline leaves a blank row between the header and the first record.
            WriteToFile(Environment.NewLine);
        }

        /// <summary>Logs formated data about a found issue</summary>
        /// <param name="instance">Instance of the found issue</param>
        public void Log(IssueInstance instance)
        {
            var args = new List<string>
            {
                instance.Status.ToString(),
                instance.FilePath,
                (instance.LineIndex + 1).ToString(CultureInfo.InvariantCulture),
                (instance.CharacterIndex + 1).ToString(CultureInfo.InvariantCulture),
                instance.Issue.GetInstructions().ToText(),
                instance.Line.Trim()
            };

            if (Detailed)
            {
                args.AddRange(new[]
                {
                    instance.IsCustomFile ? "Yes" : "No",
                    instance.RegionName,
                    instance.Issue.GetType().Name
                });
            }

            var line = GetFormattedLine(args);
            WriteToFile(line);
        }

        /// <summary>Logs information about the given exception</summary>
        /// <param name="message">Message to log along with the exception</param>
        /// <param name="exception">Exception to log</param>
        public void LogError(string message, Exception exception)
        {
            string excMessage = null;
            string stackTrace = null;

            if (exception != null)
            {
                excMessage = exception.Message;
                stackTrace = exception.StackTrace;
            }

            // Error rows put "Error" in the Status column and then the message, exception message
            // and stack trace; they do not follow the issue columns.
            var args = new List<string> {
                "Error",
                message,
                excMessage,
                stackTrace
            };

            var line = GetFormattedLine(args);
            WriteToFile(line);
        }

        /// <summary>Gets formatted line from input arguments</summary>
        /// <param name="args">Arguments</param>
        /// <returns>Formatted string</returns>
        private string GetFormattedLine(List<string> args)
        {
            var format = "";
            for (var i = 0; i < args.Count; i++)
            {
                // Each field is quoted, e.g. two fields with ";" give "\"{0}\";\"{1}\";" before
                // the trailing separator is removed.
                format += $"\"{{{i}}}\"{Separator}";
                // Null fields become empty text so string.Format gets no null argument.
                if (args[i] != null)
                {
                    args[i] = args[i].EscapeQuotes();
                }
                else
                {
                    args[i] = "";
                }
            }

            // replace the last separator
            format = format.Remove(format.Length - 1) + Environment.NewLine;

            return string.Format(format, args.ToArray());
        }

        /// <summary>Writes a newline to the given file</summary>
        /// <param name="line">Line to write to the file</param>
        private void WriteToFile(string line)
        {
            // Every write is UTF-16 without a byte order mark.
            var bytesToWrite = Encoding.Unicode.GetBytes(line);
            mFile.Write(bytesToWrite, 0, bytesToWrite.Length);
        }

        /// <summary>Disposes the file stream</summary>
        public void Dispose()
        {
            // A second Dispose call does nothing.
            if (!mDisposed && mFile != null)
            {
                mFile.Dispose();
            }

            mDisposed = true;
        }
    }
}
