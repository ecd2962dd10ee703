/*
 * Hosts a WebBrowser that shows a Bing map page written to the temp folder, and drives that page
 * by calling its named script functions. The control exposes itself to the page's script through
 * ObjectForScripting and through the UI handler's GetExternal, so the page can call back into
 * MapLoaded, ScriptDone, AddressFound, AddressNotFound and ServerBusy. Commands share the flags
 * m_isDone and m_isFound with those callbacks. Most commands clear m_isDone, invoke the script,
 * and then block in WaitingBrowserScript until a callback sets the flag or ten seconds pass.
 * FindLocation then reads m_isFound and m_adjustAddress to build its result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MsHtmHstInterop;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Map.IProvider;
using Location=PELDEBEX.Client.Map.IProvider.Location;

namespace PELDEBEX.Client.Map.VirtualEarth {
    /// <summary>
    /// Bing (Virtual Earth) map control
    /// </summary>
    [ComVisible(true)]
    public class CtrlBingMap : XtraUserControl {
        #region Fields

        private WebBrowser m_webBrowser;
        /// <summary>
        /// Address reported by the page through AddressFound. FindLocation copies it back into the
        /// location only when the lookup succeeded.
        /// </summary>
        private string m_adjustAddress;
        private string m_htmlPath;
        /// <summary>
        /// Completion flag. Commands clear it before invoking script. ScriptDone, AddressFound or
        /// AddressNotFound set it, and so does the timeout branch of WaitingBrowserScript.
        /// </summary>
        private bool m_isDone;
        private bool m_isFound;
        
        /// <summary>
        /// Set only by MapLoaded, which the page calls after it has finished initialising. Navigate
        /// alone does not set it.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Delegates built on the first cross-thread callback and reused for later Invoke calls.
        /// </summary>
        private Action<string> m_addressFound;
        private Action<string> m_addressNotFound;

        private ServerBusyDlg m_serverBusy;
        /// <summary>
        /// With the 100 ms sleep in WaitingBrowserScript, this allows roughly one hundred polling
        /// rounds before giving up.
        /// </summary>
        private static readonly TimeSpan m_scriptTimeout = TimeSpan.FromSeconds(10);

        private IContainer components = null;
        #endregion


        #region Delegates
        /// <summary>
        /// Parameterless delegate so ServerBusy can marshal OnServerBusy through Invoke.
        /// </summary>
        private delegate void ServerBusyDlg();

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CtrlBingMap() {
            // The browser must exist before InitControls assigns ObjectForScripting. The
            // DocumentCompleted handler is attached before Navigate, so the first load is not
            // missed.
            InitializeComponent();
            InitControls();
            InitEvents();
            
            LoadDefaultMap();
        }
        #endregion

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            m_webBrowser = new WebBrowser();
            SuspendLayout();
            m_webBrowser.Dock = DockStyle.Fill;
            m_webBrowser.Location = new Point(0, 0);
            m_webBrowser.MinimumSize = new Size(20, 20);
            m_webBrowser.Name = "m_webBrowser";
            m_webBrowser.Size = new Size(859, 562);
            m_webBrowser.TabIndex = 0;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_webBrowser);
            Name = "CtrlBingMap";
            Size = new Size(859, 562);
            ResumeLayout(false);
        }
        #endregion

        #region Public Methods
        public bool Loaded {
            get { return m_loaded; }
        }

        public bool Done {
            get { return m_isDone; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initialize the controls
        /// </summary>
        private void InitControls() {
            // Lets page script reach this control's public methods. WinForms requires the class to
            // be COM-visible for this, hence the attribute on the class.
            m_webBrowser.ObjectForScripting = this;

            m_htmlPath = Path.Combine(Global.Global.TempPath, "Bing.htm");
            string greenPath = Path.Combine(Global.Global.TempPath, "GreenFlag.png");
            string redPath = Path.Combine(Global.Global.TempPath, "RedFlag.png");
            string bluePath = Path.Combine(Global.Global.TempPath, "BlueFlag.png");

            // Runs on every construction and overwrites any earlier copies of the page and flag
            // images in the temp folder.
            File.WriteAllText(m_htmlPath, Properties.Resources.Bing);
            Properties.Resources.GreenFlag.Save(greenPath, ImageFormat.Png);
            Properties.Resources.RedFlag.Save(redPath, ImageFormat.Png);
            Properties.Resources.BlueFlag.Save(bluePath, ImageFormat.Png);
        }

        /// <summary>
        /// Load the Bing map in the webbrowser
        /// </summary>
        private void LoadDefaultMap() {
            // Navigation is asynchronous. Loaded stays false until the page calls MapLoaded.
            m_webBrowser.Navigate(m_htmlPath);
        }
        
        /// <summary>
        /// Initialize the events
        /// </summary>
        private void InitEvents() {
            m_webBrowser.DocumentCompleted += m_webBrowser_DocumentComplete;
        }
        

        /// <summary>
        /// Close
        /// </summary>
        public void Close() {
            if (m_webBrowser != null) {
                m_webBrowser.Dispose();
            }
        }

        /// <summary>
        /// Add a marker on the map
        /// </summary>
        /// <param name="location">Marker to show on the map</param>
        /// <returns>True if the coordinated was found</returns>
        public bool FindLocation(Location location) {
            // Both flags are reset so that results from an earlier command cannot leak into this
            // one.
            m_isFound = false;
            m_isDone = false;

            // Without a document no script runs, so the wait below times out after ten seconds and
            // the unavailable message is shown.
            if (m_webBrowser.Document != null) {
                // A null address is sent as an empty string, and surrounding spaces are removed.
                string address = location.Address == null ? string.Empty : location.Address.Trim();

                m_webBrowser.Document.InvokeScript("findLocation", new object[] { location.Label, address });
            }
            // On timeout the wait forces m_isDone to true and returns false, so the caller gets
            // false without any address change.
            if (!WaitingBrowserScript()) {
                ShowMessage(LanguageService.GetString("Form.Map.GoogleMap.Message.ServerNotAvailable"));
                return false;
            }
            // Replaces the caller's address with the form the page resolved it to.
            if (m_isFound) location.Address = m_adjustAddress;
            return m_isFound;
        }

        /// <summary>
        /// Remove a marker from the map
        /// </summary>
        /// <param name="location">Marker to be removed</param>
        public void RemoveLocation(Location location) {
            m_isDone = false;
            if (m_webBrowser.Document != null)
            {
                m_webBrowser.Document.InvokeScript("removeLocation", new[] { location.Address });
            }
            // The wait result is ignored here, so a timeout passes silently.
            WaitingBrowserScript();
        }

        /// <summary>
        /// Show the route trough the given locations
        /// </summary>
        public void ShowRoute() {
            m_isDone = false;
            if (m_webBrowser.Document != null) m_webBrowser.Document.InvokeScript("createDirections");

            WaitingBrowserScript();
        }

        /// <summary>
        /// Clear all the routes
        /// </summary>
        public void ClearRoute() {
            // Unlike the other commands this does not clear m_isDone or wait for the page.
            if (m_webBrowser.Document != null) m_webBrowser.Document.InvokeScript("clearRoutes");
        }

        /// <summary>
        /// Centers the given location
        /// </summary>
        public void CenterMap(Location location)
        {
            // The flag is reset and the wait runs only when a document exists, so with no page
            // this returns at once instead of timing out.
            if (m_webBrowser.Document != null)
            {
                m_isDone = false;
                m_webBrowser.Document.InvokeScript("centerLocation", new object[] { location.Address });
                WaitingBrowserScript();
            }
        }

        /// <summary>
        /// Print
        /// </summary>
        public void Print() {
            m_webBrowser.ShowPrintDialog();
        }

        /// <summary>
        /// Attach the UI handler once the document is loaded
        /// </summary>
        private void m_webBrowser_DocumentComplete(object sender, WebBrowserDocumentCompletedEventArgs e) {
            if (m_webBrowser.Document != null) {
                // Installs a handler whose GetExternal returns this control. This is done again
                // after every completed load because each load brings a new DOM document.
                var customDoc = (ICustomDoc) m_webBrowser.Document.DomDocument;
                customDoc.SetUIHandler(new DocHostUIHandlerImpl(this));
            }
        }


        internal void MoveUp(int index) {
            if (m_webBrowser.Document != null) {
                m_isDone = false;
                // The index is handed to the page's moveUp function as is; no range check happens
                // here.
                m_webBrowser.Document.InvokeScript("moveUp", new object[] { index });
                WaitingBrowserScript();
            }
        }

        internal void MoveDown(int index) {
            if (m_webBrowser.Document != null) {
                m_isDone = false;
                m_webBrowser.Document.InvokeScript("moveDown", new object[] { index });
                WaitingBrowserScript();
            }
        }

        /// <summary>
        /// Runs on the UI thread. DoEvents lets the browser execute script and deliver callbacks
        /// while the loop spins, with 100 ms between checks. For example, a callback arriving after
        /// 350 ms ends the loop on about the fourth check. If m_isDone is already true, the method
        /// returns true without pumping.
        /// </summary>
        private bool WaitingBrowserScript() {
            var stopwatch = Stopwatch.StartNew();
            for (; !m_isDone; Thread.Sleep(100))
            {
                Application.DoEvents();
                if (stopwatch.Elapsed > m_scriptTimeout)
                {
                    stopwatch.Stop();
                    m_isDone = true;
                    return false;
                }
            }
            stopwatch.Stop();
            return true;
        }

        private static void ShowMessage(string message) {
            string title = LanguageService.GetString("Form.Map.GoogleMap.frmDialog.Title");
            // The dialog is top-most and modal, so the user must dismiss it before the calling
            // command returns.
            using (var frmAlert = new frmDialog {Text = title, TopMost = true, Message = message}) {
                frmAlert.ShowDialog();
            }
        }

        /// <summary>
        /// Called by the page's script once the map is ready. The distance unit can only be sent
        /// after this, when the page's functions exist.
        /// </summary>
        public void MapLoaded() {
            m_loaded = true;
            SetMapDistanceUnits();
        }

        private void SetMapDistanceUnits() {
            // Only the Metric setting sends true; any other configured unit sends false.
            bool isMetric = Config.Map.DistanceUnit == Config.Map.DistanceUnits.Metric;

            if (m_webBrowser.Document != null) {
                m_webBrowser.Document.InvokeScript("setDistanceUnit", new object[] {isMetric});
            }
        }

        public void ScriptDone() {
            m_isDone = true;
        }

        /// <summary>
        /// Callbacks may arrive off the UI thread, so they are marshalled with Invoke before the
        /// shared flags are touched.
        /// </summary>
        public void AddressNotFound(string address) {
            if (InvokeRequired) {
                if (m_addressNotFound == null) m_addressNotFound = OnAddressNotFound;
                Invoke(m_addressNotFound, new object[] {address});
            }
            else OnAddressNotFound(address);
        }

        private void OnAddressNotFound(string address) {
            m_isFound = false;
            m_isDone = true;
            // The address is formatted into the localized template before being shown.
            string message = string.Format(LanguageService.GetString("Form.Map.Message.AddressNotFound"), address);
            ShowMessage(message);
        }

        public void AddressFound(string address) {
            if (InvokeRequired) {
                if (m_addressFound == null) m_addressFound = OnAddressFound;
                Invoke(m_addressFound, new object[] {address});
            }
            else OnAddressFound(address);
        }

        /// <summary>
        /// The address is stored before m_isDone is set, so the waiting FindLocation sees it as
        /// soon as the loop exits.
        /// </summary>
        private void OnAddressFound(string address) {
            m_adjustAddress = address;
            m_isFound = true;
            m_isDone = true;
        }

        public void ServerBusy() {
            if (InvokeRequired) {
                if (m_serverBusy == null) m_serverBusy = OnServerBusy;
                Invoke(m_serverBusy);
            }
            else OnServerBusy();
        }

        /// <summary>
        /// Clearing m_isDone keeps any running WaitingBrowserScript polling until another callback
        /// arrives or the timeout is reached.
        /// </summary>
        private void OnServerBusy() {
            m_isFound = false;
            m_isDone = false;
        }

        #endregion
    }
}
