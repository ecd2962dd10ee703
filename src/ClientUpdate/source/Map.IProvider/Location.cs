namespace PELDEBEX.Client.Map.IProvider {
    /// <summary>
    /// A location on the map
    /// </summary>
    public class Location {
        /// <summary>
        /// Text shown on the location's marker
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Address; the map sets it to the address it found
        /// </summary>
        public string Address { get; set; }
    }
}
