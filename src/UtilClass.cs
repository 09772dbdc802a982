using System.IO;

namespace HikkoshiServer
{
    public static class UtilClass
    {
        /// <summary>
        /// Folder that export files are written to; starts at the user's temp folder.
        /// </summary>
        public static string ExportDirectory { get; set; } = Path.GetTempPath();
    }
}
