using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Map.IProvider;

namespace PELDEBEX.Client.Map.VirtualEarth {
    /// <summary>
    /// Control Virtual Earth
    /// </summary>
    public class Provider : IMapProvider {
        #region Fields

        private readonly IList<Location> m_locationList = new List<Location>();

        /// <summary>
        /// Created lazily by Ctrl. Every member except Close uses it without a null check, so Ctrl
        /// must be read first.
        /// </summary>
        private CtrlBingMap m_ctrlVirtualEarth;

        #endregion

        #region IMapProvider Members
        /// <summary>
        /// In seconds, compared against TotalSeconds.
        /// </summary>
        private const int Timeout = 15;
        private static readonly ILog m_logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Get the control
        /// </summary>
        public Control Ctrl {
            get {
                if (m_ctrlVirtualEarth == null) {
                    try {
                        m_ctrlVirtualEarth = new CtrlBingMap();
                        var time = DateTime.UtcNow;
                        // Pumps the message loop while waiting so the control can keep processing
                        // messages until it reports Loaded, or until Timeout seconds have passed.
                        while (!m_ctrlVirtualEarth.Loaded) {
                            Application.DoEvents();
                            if (DateTime.UtcNow.Subtract(time).TotalSeconds >= Timeout) {
                                // Thrown only to reach the catch. The field is already assigned,
                                // so the unloaded control is still returned and later reads do not
                                // recreate it.
                                throw new Exception();
                            }
                        }
                        
                    } catch (Exception ex) {
                        // If the map did not load in time, log the error
                        m_logger.Error("Failed to create control!", ex);
                    }
                }
                return m_ctrlVirtualEarth;
            }
        }

        /// <summary>
        /// Add a location
        /// </summary>
        /// <param name="location">Location</param>
        /// <returns>True if location was successfully added</returns>
        public bool AddLocation(Location location) {
            // A duplicate is not added again; the map is recentred on it and false is returned.
            if (m_locationList.Contains(location)) {
                m_ctrlVirtualEarth.CenterMap(location);
                return false;
            }
            // Only locations the control could find are tracked, so the list mirrors what the map
            // shows.
            bool isSuccess = m_ctrlVirtualEarth.FindLocation(location);
            if (isSuccess) m_locationList.Add(location);
            return isSuccess;
        }

        /// <summary>
        /// Remove a location
        /// </summary>
        /// <param name="location">Location to be removed</param>
        /// <returns>True if the location was successfully removed</returns>
        public bool RemoveLocation(Location location) {
            if (!m_locationList.Contains(location)) return false;
            
            m_locationList.Remove(location);
            m_ctrlVirtualEarth.RemoveLocation(location);
            return true;
        }

        /// <summary>
        /// Print the map
        /// </summary>
        public void Print() {
            m_ctrlVirtualEarth.Print();
        }

        /// <summary>
        /// Show the route trough all the locations
        /// </summary>
        /// <param name="locations">Locations</param>
        public void ShowRoute(Location[] locations) {
            // Fewer than two locations draw nothing; the array is only checked for length.
            if (locations.Length < 2) return;
            m_ctrlVirtualEarth.ShowRoute();
        }

        public void CenterLocation(Location location) {
            if (!m_locationList.Contains(location)) return;
            m_ctrlVirtualEarth.CenterMap(location);
        }

        /// <summary>
        /// Unique name of the control
        /// </summary>
        public string Name {
            get { return "Virtual Earth"; }
        }

        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            if (m_ctrlVirtualEarth != null)
            {
                m_ctrlVirtualEarth.Close();
            }
        }

        /// <summary>
        /// Clear the route
        /// </summary>
        public void ClearRoute() {
            m_ctrlVirtualEarth.ClearRoute();
        }

        /// <summary>
        /// Moves the index up
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool MoveUp(int index) {
            // Always reports true, whatever the control did.
            m_ctrlVirtualEarth.MoveUp(index);
            return true;
        }

        /// <summary>
        /// Moves the index down
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool MoveDown(int index) {
            m_ctrlVirtualEarth.MoveDown(index);
            return true;
        }
        #endregion
    }
}
