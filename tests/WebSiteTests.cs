/*
 * Extends ProgramTests with runs against a web site data folder and against the bundled sample
 * solution. SiteSolution copies the built platform assembly into the site's bin folder before each
 * run, and Checksums with Md5 build the checksum archive that lists files with their expected
 * hashes. One test sets the static CustomFileDiscoveryByChecksum.HashStrategy directly and leaves
 * it at Classic at its end; the value is static, so it carries over to later code in the same
 * process.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;

using Kentico.CodeUpgrade;
using Xunit;

namespace CodeUpgrade.Tests
{
    public partial class ProgramTests
    {
        private static readonly string mSite = Path.Combine(mData, "Site");

        /// <summary>
        /// Puts the built platform assembly into the web site's bin folder.
        /// </summary>
        private static string SiteSolution()
        {
            Directory.CreateDirectory(Path.Combine(mSite, "bin"));
            // Overwriting is allowed, so each run replaces the copy left by a previous one.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CMS.SamplePlatform.dll"), Path.Combine(mSite, "bin", "CMS.SamplePlatform.dll"), true);

            return Path.Combine(mSite, "Site.sln");
        }

        [Fact]
        public void WebSiteFolderBecomesProjectWithItsReferences()
        {
            // One folder, written with and without a trailing separator, is one project.
            Run(out var rows, SiteSolution(), "-websites=../Site/;../Site", "-resolutions=" + Zip("Site"));

            var places = rows.Select(row => $"{row[1].Substring(mSite.Length + 1)}:{row[2]}:{row[3]}").OrderBy(x => x);
            // Each place appears once, even though the same folder was given twice.
            Assert.Equal(new[] { "App_Code/Changed.cs:14:16", "App_Code/Changed.cs:7:16", "App_Code/Custom.cs:7:16", "App_Code/Untouched.cs:7:16", "Pages/Changed.aspx:4:12", "Pages/Changed.aspx:6:23", "Pages/Inline.aspx:5:12", "Pages/Inline.aspx:6:16" }, places);
        }

        [Fact]
        public void MarkupIsReportedInPlaceAndWrittenBackResolved()
        {
            // Only the site's converted output is cleared before resolving.
            string converted = Path.Combine(ProgramFolder, "Converted", "Website1");
            if (Directory.Exists(converted))
            {
                Directory.Delete(converted, true);
            }

            Run(out var rows, SiteSolution(), "-resolutions=" + Zip("Site"), "-resolve");

            // Column 5 holds the markup source line, so the expected rows keep the <%= and <%:
            // code blocks and their markup comments.
            var page = rows.Where(row => row[1].EndsWith("Inline.aspx")).Select(row => $"{row[2]}:{row[3]}:{row[0]}:{row[5]}");
            Assert.Equal(new[] { "5:12:Resolved:<p><%= UrlHelper.GetDomain(\"http://example.com/\") %></p> <%-- MemberNameChangedIssue --%>", "6:16:Resolved:<p><%: new ClassMoved().Name %></p> <%-- TypeMovedIssue --%>" }, page);
            Assert.DoesNotContain(rows, row => row[1].EndsWith("Broken.aspx"));
            // No file ending in .markup.cs may remain anywhere under the site folder after the
            // run.
            Assert.Empty(Directory.GetFiles(mSite, "*.markup.cs", SearchOption.AllDirectories));

            string markup = File.ReadAllText(Path.Combine(converted, "Pages", "Inline.aspx"));
            // Import directives for the old and the new namespace stand on their own lines,
            // separated by a bare newline, right before <html>.
            Assert.Contains("<%@ Import Namespace=\"CMS.SamplePlatform.TypeMoved\" %>\n<%@ Import Namespace=\"CMS.SamplePlatform.TypeMovedHere\" %>\n<html>", markup);
            // The GetDomain call inside the code block is written back as GetHost.
            Assert.Contains("<p><%= UrlHelper.GetHost(\"http://example.com/\") %></p>", markup);
        }

        [Fact]
        public void ChecksumSkipsSystemFilesAndLimitsChangedOnesToCustomRegions()
        {
            string untouched = Path.Combine(mSite, "App_Code", "Untouched.cs");
            // Lines of checksum.txt are path;hash pairs with backslash paths and CRLF breaks.
            // Untouched.cs gets its real MD5, while both Changed files get 00, which no 32-digit
            // MD5 hex string equals.
            string zip = Checksums(Path.Combine(Path.GetTempPath(), "site-checksum"), $"App_Code\\Untouched.cs;{Md5(File.ReadAllBytes(untouched))}\r\nApp_Code\\Changed.cs;00\r\nPages\\Changed.aspx;00");

            Run(out var rows, SiteSolution(), "-website", "-resolutions=" + Zip("Site"), "-checksum=" + zip, "-customregion=Custom", "-detailed");

            var reported = rows.Select(row => $"{row[2]}:{row[8]}").OrderBy(x => x);
            // Expected issues are gathered from the comments of three code files and two pages,
            // then compared with the report as one sorted list.
            var expected = new[] { "Changed.cs", "Custom.cs", "Untouched.cs" }.SelectMany(file => Expected(Path.Combine(mSite, "App_Code", file)))
                .Concat(new[] { "Inline.aspx", "Changed.aspx" }.SelectMany(file => Expected(Path.Combine(mSite, "Pages", file)))).OrderBy(x => x);
            Assert.Equal(expected, reported);
            // For Changed.cs, a row with column 6 set to No and column 7 set to Custom code must
            // exist; for Changed.aspx, column 7 reads Custom.
            Assert.Contains(rows, row => row[1].EndsWith("Changed.cs") && row[6] == "No" && row[7] == "Custom code");
            Assert.Contains(rows, row => row[1].EndsWith("Changed.aspx") && row[7] == "Custom");
        }

        [Fact]
        public void EolInvariantHashIgnoresLineEndsOfTextFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), "eol-site");
            Directory.CreateDirectory(root);
            // The file on disk has CRLF line ends, while the hash listed for it is the MD5 of the
            // same text with LF only.
            File.WriteAllText(Path.Combine(root, "Page.cs"), "class Page\r\n{\r\n}\r\n");
            string zip = Checksums(root, "Page.cs;" + Md5(System.Text.Encoding.UTF8.GetBytes("class Page\n{\n}\n")));

            // With the EolInvariant strategy, line ends do not count, so the hashes agree and the
            // file is found to hold no custom code.
            CustomFileDiscoveryByChecksum.HashStrategy = "EolInvariant";
            Assert.False(new CustomFileDiscoveryByChecksum(root, zip).ContainsCustomCode(Path.Combine(root, "Page.cs")));

            // Classic hashes the raw bytes, which differ, so the file counts as holding custom
            // code; IsCustomFile is still expected to return false for this listed file.
            CustomFileDiscoveryByChecksum.HashStrategy = "Classic";
            var classic = new CustomFileDiscoveryByChecksum(root, zip);
            Assert.True(classic.ContainsCustomCode(Path.Combine(root, "Page.cs")));
            Assert.False(classic.IsCustomFile(Path.Combine(root, "Page.cs")));
        }

        [Fact]
        public void SampleSolutionIsDetectedAndResolved()
        {
            string converted = Path.Combine(ProgramFolder, "Converted");
            // -test runs the bundled sample solution; the second run adds -resolve and writes into
            // the Converted folder.
            Run(out var detected, "-test");
            Run(out var resolved, "-test", "-resolve");

            var files = detected.Select(row => Path.GetFileName(row[1])).Distinct().OrderBy(x => x);
            Assert.Equal(new[] { "Default.aspx", "Default.aspx.cs", "Links.cs", "SampleCode.cs" }, files);
            // Eleven issues are detected across the four sample files, and the resolving run must
            // report eleven Resolved rows.
            Assert.Equal(11, detected.Count(row => row[0] == "Detected"));
            Assert.Equal(11, resolved.Count(row => row[0] == "Resolved"));
            Assert.Contains("using CMS.SamplePlatform.TypeMovedHere;", File.ReadAllText(Path.Combine(converted, "Acme.SampleCustom", "Links.cs")));
            string page = File.ReadAllText(Path.Combine(converted, "Website1", "Default.aspx"));
            Assert.Contains("<%@ Import Namespace=\"CMS.SamplePlatform.TypeMovedHere\" %>", page);
            // The page's GetDomain call on Request.Url comes out renamed to GetHost.
            Assert.Contains("UrlHelper.GetHost(Request.Url.ToString())", page);
        }

        /// <summary>
        /// Zips a checksum.txt with the given lines into the folder.
        /// </summary>
        private static string Checksums(string folder, string lines)
        {
            Directory.CreateDirectory(folder);
            string zip = Path.Combine(folder, "checksum.zip");
            File.Delete(zip);

            // The writer is disposed before the archive, so its text is flushed into the entry
            // before the archive closes; StreamWriter's default encoding is UTF-8 without a byte
            // order mark.
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("checksum.txt").Open()))
            {
                writer.Write(lines);
            }

            return zip;
        }

        private static string Md5(byte[] bytes)
        {
            using (var md5 = MD5.Create())
            {
                // The hash bytes become uppercase hex with BitConverter's dashes removed, for
                // example 0A-1B becomes 0A1B.
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "");
            }
        }
    }
}
