using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Kentico.CodeUpgrade
{
    /// <summary>A base class for the Kentico hashing algorithm used to verify that checksum does not have false alerts</summary>
    public abstract class AbstractKenticoHashStrategy : IHashStrategy
    {
        /// <summary>
        /// Used to store the project's base folder.
        /// </summary>
        private string mProjectBasePath;
        // used to store excluded hashes for files
        private readonly Dictionary<string, List<string>> mHashCodes = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>Gets the hash of a file</summary>
        /// <param name="path">Path to the file in question</param>
        /// <returns>The hash of the file in a <see langword="string" /> representation</returns>
        protected abstract string CalculateHashForFile(string path);

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractKenticoHashStrategy"/> class.
        /// </summary>
        /// <param name="file">File that contains all hash codes used to verify that checksum does not have false alerts.</param>
        /// <param name="projectBasePath">Base folder for the project. This enables verification of files that are in the project's sub folders without providing their full path.</param>
        public AbstractKenticoHashStrategy(string file, string projectBasePath)
        {
            // Hashes load before the base path is set; loaded paths are trimmed with a null base,
            // so the checksum file must already hold project-relative paths.
            LoadExistingHashes(file);

            mProjectBasePath = projectBasePath;
        }

        /// <summary>Adds any existing hashes into a <see cref="Dictionary{TKey, TValue}"/>.</summary>
        /// <param name="file">File that contains all hash codes used to verify that checksum does not have false alerts.</param>
        public void LoadExistingHashes(string file)
        {
            // A missing checksum file leaves the table empty, so every file then counts as having
            // no known hash.
            if (!File.Exists(file))
            {
                return;
            }

            using (StreamReader sr = new StreamReader(file))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();

                    if (line != null)
                    {
                        // Each line is "path;hash1;hash2;..."; a line with no ';' has no hash and
                        // is skipped.
                        string[] splitLine = line.Split(';');
                        if (splitLine.Length > 1)
                        {
                            // Every hash after the path is added under the same key, so one file
                            // may match any of several stock versions.
                            for (int i = splitLine.Length - 1; i > 0; i--)
                            {
                                // A leading "cms\" is cut once, on the first pass; later passes no
                                // longer see it, so a path "cms\a.cs" is stored as "a.cs".
                                if (splitLine[0].StartsWith("cms\\"))
                                {
                                    // fix for Kentico 7.1.0
                                    splitLine[0] = splitLine[0].Substring(4);
                                }

                                AddHashCode(splitLine[0], splitLine[i], null);
                            }
                        }
                    }
                }

                sr.Close();
            }
        }

        /// <summary>
        /// Checks if a file's hash exists within the hash strategy.
        /// </summary>
        /// <param name="file">Path to the file in question.</param>
        /// <returns>True - the hash for the file given exists; otherwise false.</returns>
        public bool HashExistsForFile(string file)
        {
            // Lookups trim the project base path so an absolute path finds the relative key that
            // was loaded.
            string key = TrimPath(file, mProjectBasePath);
            return mHashCodes.Keys.Contains(key);
        }

        /// <summary>
        /// Verifies if file is unmodified.
        /// </summary>
        /// <param name="file">Path to the file in question.</param>
        /// <returns>True - the hash for the file given exists and the file is unmodifed; otherwise false.</returns>
        public bool FileIsValid(string file)
        {
            string key = TrimPath(file, mProjectBasePath);
            return FileIsValidInternal(key, file);
        }


        /// <summary>
        /// Verifies if file is unmodified.
        /// </summary>
        /// <param name="key">Hash table key of the file</param>
        /// <param name="file">Path to the file in question.</param>
        /// <returns>True - the hash for the file given exists and the file is unmodifed; otherwise false.</returns>
        private bool FileIsValidInternal(string key, string file)
        {
            // The file hash is recomputed for each stored hash it is compared with, so a file with
            // three stored hashes may be hashed three times.
            return mHashCodes.Keys.Contains(key) && mHashCodes[key] != null && mHashCodes[key].Any(h => String.CompareOrdinal(h, CalculateHashForFile(file)) == 0);
        }

        /// <summary>Adds a hash code into <see cref="Dictionary{TKey, TValue}"/>.</summary>
        /// <param name="path">Path to the file that hash code is attached to.</param>
        /// <param name="hashCode">Hash code of the file in <paramref name="path"/> parameter.</param>
        /// <param name="basePath">Base path where the file is located.</param>
        private void AddHashCode(string path, string hashCode, string basePath)
        {
            // Keys are lowered here, and the dictionary also ignores case, so lookups with other
            // casing still match.
            path = TrimPath(path, basePath).ToLower();

            List<string> hashCodes;

            if (mHashCodes.Keys.Contains(path))
            {
                hashCodes = mHashCodes[path];

                // do not add hash code if it exists already
                if (hashCodes.Find(item => String.CompareOrdinal(item, hashCode) == 0) == null)
                {
                    hashCodes.Add(hashCode);
                }
            }
            else
            {
                hashCodes = new List<string> { hashCode };

                mHashCodes[path] = hashCodes;
            }
        }

        /// <summary>Trims a file path to remove filesystem-specific parts</summary>
        /// <param name="path">Path to be trimmed</param>
        /// <param name="basePath">Base path</param>
        /// <returns>Relative path</returns>
        private string TrimPath(string path, string basePath)
        {
            // remove base path
            if (!String.IsNullOrEmpty(basePath))
            {
                // The base path is removed only when it is a case-insensitive prefix; other paths
                // keep their full form and will not match relative keys.
                if (path.StartsWith(basePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    path = path.Substring(basePath.Length);
                }
            }

            // use "\" as the separator, remove starting "\" and replace "\\" with "\"
            return path.Replace('/', '\\').TrimStart('\\').Replace("\\\\", "\\");
        }
    }
}
