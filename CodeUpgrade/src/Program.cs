/*
 * Parses command-line switches into static settings, builds the list of issue definitions, and
 * runs a solution upgrade over the given solution file. Main calls LoadParameters first, and only
 * when it returns true does GetIssues load the issues and RunUpgrade run them. RunUpgrade combines
 * console, CSV and optional statistics listeners into one listener and resolves the solution path
 * against the executable's folder. It fills in web site folders when none were given, runs the
 * upgrade and then prints the statistics reports. All configuration passes through the static
 * fields at the bottom, so parsing must finish before either later step reads them.
 */
using System;
using System.Reflection;
using System.IO;
using System.Configuration;
using System.Diagnostics;
using Kentico.CodeUpgrade.Issues;
using System.Linq;
using System.Collections.Generic;

namespace Kentico.CodeUpgrade.Sandbox
{
    class Program
    {
        /// <summary>
        /// Switches ending in '=' are matched by prefix and carry their value after it; the others
        /// must equal the whole argument.
        /// </summary>
        private const string PARAM_HELP = "-help";
        private const string PARAM_WEBSITES = "-websites=";
        private const string PARAM_WEBSITE_STANDALONE = "-website";
        private const string PARAM_OUTPUT = "-output=";
        private const string PARAM_RESOLUTIONS = "-resolutions=";
        private const string PARAM_CHECKSUMS = "-checksum=";
        private const string PARAM_RESOLVE = "-resolve";
        private const string PARAM_DEBUG = "-debug";
        private const string PARAM_CUSTOMREGION = "-customregion=";
        private const string PARAM_VSTOOLSPATH = "-vstoolspath=";
        private const string PARAM_VERBOSE = "-verbose=";
        private const string PARAM_VERBOSE_STANDALONE = "-verbose";
        private const string PARAM_DETAILED = "-detailed";
        private const string PARAM_TEST = "-test";

        /// <summary>
        /// Folder name under the executable's directory, used as the upgrade's output folder.
        /// </summary>
        private const string OUTPUT_FOLDER = "Converted";
        private const string VSTOOLS_PATH_DEFAULT = @"C:\Program Files (x86)\Microsoft Visual Studio\2017\BuildTools\MSBuild\Microsoft\VisualStudio\v15.0";

        /// <summary>
        /// Printed for -help, for an empty argument list, and when no argument supplies a solution
        /// path.
        /// </summary>
        private const string HELP = @"This utility detects and helps resolve issues in custom code that occur after
upgrading to a newer version of Kentico. You will be provided with instructions
on how to resolve each detected code issue. The utility also features limited
ability to resolve certain code issues automatically. It is a work in progress,
please check Kentico DevNet for the most recent version.

The tool requires a solution that builds without errors, so you need to run it
on your original solution before you apply the upgrade!

NOTE: This utility was created with pre-release, time-sensitive, unsupported
software that may not operate correctly.

Please contact support@vendor.example for more information.

Usage: codeupgrade <solution file path> [ <options> ]

Example: codeupgrade C:\inetpub\wwwroot\KenticoCMS\WebProject.sln

Options:
    
  -websites=<folders>
   Use if you have one or more web site projects in a different location than
   the solution file. Specify the folders containing the web site files.
   Note: Separate multiple folders with semicolons ';'
   Example: -websites=WebSite1;WebSite2
                            
  -verbose
   Sets maximum details for the tool's console output

  -verbose=<level>
   The detail level of the tool's console output (0-3)
   Note: Higher is more verbose
   Default: 0
   Example: -verbose=2

  -output
   Output file name for the report
   Default: 'issues.csv' in the current directory
   Example: -output=C:\report.csv

  -resolutions
   Path to the file with data for code resolutions
   Default: 'resolutions.zip' in the current directory
   Example: -resolutions=C:\resolutions.zip

  -checksum
   Path to the file with checksums used to detect customized files
   Default: 'checksum.zip' in the current directory
   Example: -checksum=C:\checksum.zip

  -resolve
   If added, the tool resolves code in the output folder for issues that can
   be automatically resolved
   Default: Only detection with results in the output file

  -detailed
   Produces a detailed output of the issue report

  -customregion=<name>
   Regular expressions to match the custom region names to identify
   customizations in the system files. Separated by semicolon
   If not set, all code in changed system files will be processed

  -vstoolspath=<path>
   Path to Visual Studio build tools
   Default: '" + VSTOOLS_PATH_DEFAULT + @"'
              
Examples:

  Detection:
  codeupgrade C:\inetpub\wwwroot\KenticoCMS\WebProject.sln

  Resolving:
  codeupgrade -resolve C:\inetpub\wwwroot\KenticoCMS\WebProject.sln";

        private static void Main(string[] args)
        {
            // The product name and version come from the executable's file version resource and
            // are printed before any argument is read.
            FileVersionInfo info =
              FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            Console.WriteLine($"{info.ProductName} {info.ProductVersion}{Environment.NewLine}");

            // When LoadParameters returns false, help has already been shown and no issues are
            // loaded; Finished still runs either way.
            if (LoadParameters(args))
            {
                RunUpgrade(GetIssues());
            }

            Finished();
        }



        /// <summary>
        /// Has no body, so the program simply ends after it.
        /// </summary>
        private static void Finished()
        {

        }

        static void RunUpgrade(IEnumerable<Issue> issues)
        {
            if (debug)
            {
                // With -debug, a debugger attach is requested before any upgrade work begins.
                Debugger.Launch();
            }

            var issueFinder = new IssueFinder(issues);

            // The CSV listener is disposed at the end of this block, including on the early return
            // below.
            using (var csvListener = new CsvSolutionUpgradeListener(outputFile, detailed))
            {
                var consoleListener = new ConsoleSolutionUpgradeListener();

                // The combined listener forwards events to the console and CSV listeners, and to
                // any statistics listeners added below.
                var listener = new SolutionUpgradeListener(consoleListener, csvListener);

                var stats = new List<AbstractIssueStatisticsListener>();

                // Each statistics listener is registered only at BRIEF verbosity or higher and is
                // also kept in stats, so its Report can run after Execute.
                if (verboseLevel >= Verbosity.BRIEF)
                {
                    var s = new IssueTypeStatisticsListener();

                    stats.Add(s);

                    listener.Add(s);
                }

                if (verboseLevel >= Verbosity.BRIEF)
                {
                    var s = new IssueInstructionsStatisticsListener();

                    stats.Add(s);

                    listener.Add(s);
                }

                string executablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // GetDirectoryName returns null for a root path, and then nothing is processed or
                // reported.
                if (executablePath == null)
                {
                    return;
                }

                // Path.Combine returns slnPath unchanged when it is absolute; a relative path
                // resolves against the executable's folder, not the current directory. For
                // example, the -test path "..\..\..\SampleApplication.sln" ends up three levels
                // above the executable.
                var fullPath = Path.Combine(executablePath, slnPath);

                // Runs only when neither -websites nor -website was given. App_Code beside the
                // solution gives the empty folder name, and CMS\App_Code gives "CMS". If neither
                // exists, the value stays null and no web sites are added.
                if (webSiteFolders == null)
                {
                    var slnDir = Path.GetDirectoryName(fullPath);
                    if( Directory.Exists(Path.Combine( slnDir, "App_Code")))
                    {
                        webSiteFolders = "";
                    }
                    else if( Directory.Exists(Path.Combine( slnDir, "CMS", "App_Code")))
                    {
                        webSiteFolders = "CMS";
                    }

                }

                var upgrade = new SolutionUpgrade(issueFinder, listener, mode)
                {
                    VerboseLevel = verboseLevel,
                    CustomRegionNames = customRegionNames,
                    OutputEncodingName = ConfigurationManager.AppSettings["OutputEncoding"],
                };

                upgrade.OutputFolder = Path.Combine(executablePath, OUTPUT_FOLDER);

                upgrade.VSToolsPath = vsToolsPath;
                if (webSiteFolders != null)
                {
                    // Split keeps empty entries, so the empty string yields one empty folder
                    // entry, and "A;B" yields two entries.
                    upgrade.WebSites.AddRange(webSiteFolders.Split(';'));
                }

                // A static setting, assigned before Execute so that checksum-based discovery of
                // customized files uses it.
                CustomFileDiscoveryByChecksum.HashStrategy = ConfigurationManager.AppSettings["HashStrategy"];

                upgrade.Execute(fullPath);

                // Reports print after Execute returns and while the CSV listener is still open.
                stats.ForEach(stat => stat.Report());
            }
        }

        private static bool LoadParameters(IEnumerable<string> args)
        {
            // Counts the arguments seen, so an empty argument list can be told apart after the
            // loop.
            var i = 0;

            foreach (string arg in args)
            {
                i++;

                // The prefix checks run before the exact-match switch. A bare "-verbose" does not
                // start with "-verbose=", so it reaches its own case below.
                if (arg.StartsWith(PARAM_WEBSITES))
                {
                    webSiteFolders = arg.Substring(PARAM_WEBSITES.Length);
                }
                else if (arg.StartsWith(PARAM_OUTPUT))
                {
                    outputFile = arg.Substring(PARAM_OUTPUT.Length);
                }
                else if (arg.StartsWith(PARAM_RESOLUTIONS))
                {
                    resolutionsPath = arg.Substring(PARAM_RESOLUTIONS.Length);
                }
                else if (arg.StartsWith(PARAM_CHECKSUMS))
                {
                    // The checksum path goes straight to a static property of
                    // CustomFileDiscoveryByChecksum instead of into a field of this class.
                    CustomFileDiscoveryByChecksum.DefaultChecksumPath = arg.Substring(PARAM_CHECKSUMS.Length);
                }
                else if (arg.StartsWith(PARAM_CUSTOMREGION))
                {
                    // Empty entries are dropped, so "-customregion=;A;" gives the single name "A".
                    // An empty value gives an empty list rather than null.
                    customRegionNames = arg.Substring(PARAM_CUSTOMREGION.Length).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else if (arg.StartsWith(PARAM_VSTOOLSPATH))
                {
                    vsToolsPath = arg.Substring(PARAM_VSTOOLSPATH.Length);
                }
                else if (arg.StartsWith(PARAM_VERBOSE))
                {
                    // A non-numeric or empty value, such as "-verbose=x" or "-verbose=", makes
                    // Convert.ToInt32 throw a FormatException, which ends the program.
                    verboseLevel = Convert.ToInt32(arg.Substring(PARAM_VERBOSE.Length));
                }                
                else switch (arg)
                {
                    case PARAM_RESOLVE:
                        mode = SolutionUpgradeMode.ResolveIssues;
                        break;

                    case PARAM_DEBUG:
                        debug = true;
                        break;

                    case PARAM_VERBOSE_STANDALONE:
                        verboseLevel = Verbosity.MAX;
                        break;

                    // Points at a sample solution and web site and clears resolutionsPath, so
                    // GetIssues falls back to the built-in sample issues. Later arguments can
                    // still override these values.
                    case PARAM_TEST:
                        slnPath = @"..\..\..\SampleApplication.sln";
                        webSiteFolders = "Acme.SampleWebSite";
                        resolutionsPath = null;
                        break;

                    case PARAM_DETAILED:
                        detailed = true;
                        break;

                    case PARAM_WEBSITE_STANDALONE:
                        webSiteFolders = "";
                        break;

                    // Parsing stops here, so any arguments after -help are ignored.
                    case PARAM_HELP:
                        DisplayHelp();
                        return false;

                    // Any unrecognized argument, including a misspelled switch, is taken as the
                    // solution path, and the last such argument wins.
                    default:
                        slnPath = arg;
                        break;
                }
            }

            // With no arguments at all, or none that gives a solution path, the help text is shown
            // and nothing runs.
            if (i == 0 || slnPath == null)
            {
                DisplayHelp();

                return false;
            }

            return true;
        }

        static void DisplayHelp()
        {
            Console.WriteLine(HELP);
        }

        static IEnumerable<Issue> GetIssues()
        {
            List<Issue> issues;

            // The default "resolutions.zip" means the archive is read unless -test or an empty
            // "-resolutions=" cleared the path.
            if (string.IsNullOrEmpty(resolutionsPath))
            {
                issues = SampleIssues.GetSampleIssues();
            }
            else
            {
                if (verboseLevel >= Verbosity.BRIEF)
                    Console.WriteLine("Loading resolutions ...");

                issues = new ZipImport(resolutionsPath).GetIssues();

                if (verboseLevel >= Verbosity.BRIEF)
                    Console.WriteLine("Loaded {0} resolutions ...", issues.Count);
            }

            return issues;
        }

        #region "Variables"

        private static string outputFile = "issues.csv";
        /// <summary>
        /// Only resolutionsPath is initialized here. slnPath and webSiteFolders start as null, and
        /// a null webSiteFolders is what triggers folder detection in RunUpgrade.
        /// </summary>
        private static string slnPath, webSiteFolders, resolutionsPath = "resolutions.zip";
        private static bool debug, detailed;
        /// <summary>
        /// Starts at 0 and is compared against the Verbosity constants.
        /// </summary>
        private static int verboseLevel;
        private static string vsToolsPath = VSTOOLS_PATH_DEFAULT;
        private static IEnumerable<string> customRegionNames;
        private static SolutionUpgradeMode mode = SolutionUpgradeMode.DetectIssues;

        #endregion
    }
}
