namespace PELDEBEX.Client.Config {
    /// <summary>
    /// Map settings
    /// </summary>
    public static class Map {
        /// <summary>
        /// Units of the route distances
        /// </summary>
        public enum DistanceUnits {
            /// <summary>
            /// Metric is the first member, so the default zero value of DistanceUnit means metric.
            /// </summary>
            Metric,
            Imperial
        }

        /// <summary>
        /// Unit of the route distances, metric unless set otherwise
        /// </summary>
        public static DistanceUnits DistanceUnit { get; set; }
    }
}
