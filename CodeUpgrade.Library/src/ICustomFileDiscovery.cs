namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Contains methods for custom file discovery - to enable upgrading of files without specific naming convention.
    /// </summary>
    public interface ICustomFileDiscovery
    {
        /// <summary>
        /// Returns true if the given file contains custom code.
        /// </summary>
        bool ContainsCustomCode(string filePath);


        /// <summary>
        /// Returns true if the given file is custom file (containing custom code).
        /// </summary>
        bool IsCustomFile(string filePath);
    }
}
