using System.IO;
using System.Reflection;
using Kentico.CodeUpgrade.Issues;
using System.Collections.Generic;
using System.Linq;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Handles exporting and importing issues to and from an external file for import/export.
    /// </summary>
    public class ZipImport : IImportIssues
    {
        #region Fields

        /// <summary>
        /// Import file name.
        /// </summary>
        private const string IMPORT_FILE_NAME = "resolutions.xml";

        /// <summary>
        /// Path of the archive to import.
        /// </summary>
        private readonly string mPath;

        #endregion


        #region Properties

        /// <summary>
        /// Gets then app path.
        /// </summary>
        private string AppPath
        {
            get
            {
                // CodeBase is a URI, so its local path is taken before the folder.
                return Path.GetDirectoryName(new System.Uri(Assembly.GetAssembly(typeof(ZipImport)).CodeBase).LocalPath);
            }
        }

        #endregion


        #region Construtors

        /// <summary>
        /// Default constuctor.
        /// </summary>
        /// <param name="path">Path of the archive to import.</param>
        public ZipImport(string path)
        {
            mPath = path;
        }

        #endregion


        /// <summary>
        /// Gets all issues from the specified path.
        /// </summary>
        public List<Issue> GetIssues()
        {
            string path = AppPath;
            string file = Path.Combine(path, IMPORT_FILE_NAME);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            System.IO.Compression.ZipFile.ExtractToDirectory(mPath, path);

            return Issues.IssueLoader.LoadAllIssuesFromFile(file).Select(IssueFactory.GetIssue).ToList();
        }
    }
}
