using System.Security.Cryptography;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Hashes are kept in the back-up directory and used to tell whether a file matches its
    /// backed-up original.
    /// </summary>
    internal interface IHashStrategy
    {
        /// <summary>
        /// Loads the existing hashes from the back-up directory.
        /// </summary>
        /// <param name="file">Full path to the file.</param>
        void LoadExistingHashes(string file);


        /// <summary>
        /// Determines whether the hash based on the original file (path) exists in the back-up directory.
        /// </summary>
        /// <param name="file">Full path to the file.</param>
        bool HashExistsForFile(string file);


        /// <summary>
        /// Determines whether the file path and file hash are valid - whether they exist in the back-up directory.
        /// </summary>
        /// <param name="file">Full path to the file.</param>
        bool FileIsValid(string file);
    }
}
