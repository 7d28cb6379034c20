using System.Configuration;
using System.IO;

namespace Kentico.CodeUpgrade.Helpers
{
    /// <summary>
    /// Contains methods to work with the files of a project or web site.
    /// </summary>
    public static class ProjectHelper
    {
        /// <summary>
        /// Opens the web.config of the specified folder, so its system.web sections can be read.
        /// </summary>
        /// <param name="path">Folder that holds the web.config.</param>
        public static Configuration GetWebConfig(string path)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(path, "web.config") };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}
