using System.Windows.Forms;

namespace PELDEBEX.Client.Map.IProvider {
    /// <summary>
    /// A map provider that the client loads
    /// </summary>
    public interface IMapProvider {
        /// <summary>
        /// Get the control
        /// </summary>
        Control Ctrl { get; }

        /// <summary>
        /// Add a location
        /// </summary>
        /// <param name="location">Location</param>
        /// <returns>True if location was successfully added</returns>
        bool AddLocation(Location location);

        /// <summary>
        /// Remove a location
        /// </summary>
        /// <param name="location">Location to be removed</param>
        /// <returns>True if the location was successfully removed</returns>
        bool RemoveLocation(Location location);

        /// <summary>
        /// Print the map
        /// </summary>
        void Print();

        /// <summary>
        /// Show the route trough all the locations
        /// </summary>
        /// <param name="locations">Locations</param>
        void ShowRoute(Location[] locations);

        /// <summary>
        /// Center the map on a location
        /// </summary>
        /// <param name="location">Location</param>
        void CenterLocation(Location location);

        /// <summary>
        /// Unique name of the control
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Close
        /// </summary>
        void Close();

        /// <summary>
        /// Clear the route
        /// </summary>
        void ClearRoute();

        /// <summary>
        /// Moves the index up
        /// </summary>
        bool MoveUp(int index);

        /// <summary>
        /// Moves the index down
        /// </summary>
        bool MoveDown(int index);
    }
}
