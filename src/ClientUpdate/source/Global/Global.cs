using System.IO;

namespace PELDEBEX.Client.Global {
    /// <summary>
    /// Settings global to the client
    /// </summary>
    public static class Global {
        /// <summary>
        /// Folder for temporary files
        /// </summary>
        public static string TempPath {
            // This is the per-user temp folder; the map page and flag images are written here.
            get { return Path.GetTempPath(); }
        }
    }
}
