using System.Collections.Generic;

namespace PELDEBEX.Client.Language {
    /// <summary>
    /// Texts of the client
    /// </summary>
    public static class LanguageService {
        /// <summary>
        /// The GoogleMap keys also serve the Bing control.
        /// </summary>
        private static readonly IDictionary<string, string> m_texts = new Dictionary<string, string> {
            { "Form.Map.GoogleMap.Message.ServerNotAvailable", "The map server is not available." },
            { "Form.Map.GoogleMap.frmDialog.Title", "Map" },
            { "Form.Map.Message.AddressNotFound", "Address not found: {0}" }
        };

        /// <summary>
        /// Get the text of a key
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>English text</returns>
        public static string GetString(string key) {
            // An unknown key throws KeyNotFoundException; callers use only the three keys above.
            return m_texts[key];
        }
    }
}
