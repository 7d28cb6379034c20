using System;
using System.IO;

namespace Kentico.CodeUpgrade
{
    /// <summary>Discovery of custom files used to change compilation release</summary>
    public class CustomFileDiscoveryByChecksum : ICustomFileDiscovery
    {
        /// <summary>Path to the file that contains all checksums for standard files</summary>
        public static string DefaultChecksumPath { get; set; }

        /// <summary>Type of the hashing strategy</summary>
        public static string HashStrategy { get; set; }

        /// <summary>Local variable for working with Kentico's hash stratgeies</summary>
        private readonly IHashStrategy mHashGen;

        /// <summary>Initializes a new instance of the <see cref="CustomFileDiscoveryByChecksum"/> class</summary>
        /// <param name="projectRoot">Base path of the working project</param>
        /// <param name="checksumFilePath">Path to the checksum file</param>
        public CustomFileDiscoveryByChecksum(string projectRoot, string checksumFilePath = null)
        {
            // With no path given, the default name is used and also stored in the static
            // DefaultChecksumPath.
            if (checksumFilePath == null)
            {
                checksumFilePath = DefaultChecksumPath = "checksum.zip";
            }

            // Update checksum file path
            checksumFilePath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) ?? string.Empty, checksumFilePath);
            // The text file is extracted beside the zip, and its name is fixed as "checksum.txt".
            string extractPath = Path.GetDirectoryName(checksumFilePath);
            var fileListFilePath = Path.Combine(extractPath, "checksum.txt");

            // Provide checksum file (zip file)
            if (File.Exists(checksumFilePath))
            {
                // Delete previously extracted file
                if (File.Exists(fileListFilePath))
                {
                    // ExtractToDirectory throws when the target file already exists, so the old
                    // copy is removed first.
                    File.Delete(fileListFilePath);
                }

                // Unzip it
                System.IO.Compression.ZipFile.ExtractToDirectory(checksumFilePath, extractPath);
            }

            // HashStrategy must be set before construction; any other value throws after the zip
            // was already extracted.
            switch (HashStrategy)
            {
                case ClassicHashStrategy.CODE_NAME:
                    mHashGen = new ClassicHashStrategy(fileListFilePath, projectRoot);
                    break;

                case EolInvariantHashStrategy.CODE_NAME:
                    mHashGen = new EolInvariantHashStrategy(fileListFilePath, projectRoot);
                    break;

                default:
                    throw new InvalidOperationException("Cannot verify custom files without hash calculation strategy.");
            }
        }

        /// <summary>Checks if given file contains custom code</summary>
        /// <param name="filePath">Path to the file checked for custom code</param>
        /// <returns>True the given file contains customized code against the Kentico base install</returns>
        public bool ContainsCustomCode(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                // An empty path throws too, although the exception type names null.
                throw new ArgumentNullException("filePath");
            }

            // A file with no stored hash also counts as custom, since FileIsValid is then false.
            return !mHashGen.FileIsValid(filePath);
        }

        /// <summary>Checks if the given file is a custom file</summary>
        /// <param name="filePath">Path to the file checked for custom code</param>
        /// <returns>True if the given file is some sort of custom file</returns>
        public bool IsCustomFile(string filePath)
        {
            // Unlike ContainsCustomCode, there is no null or empty check here.
            return !mHashGen.HashExistsForFile(filePath);
        }
    }
}
