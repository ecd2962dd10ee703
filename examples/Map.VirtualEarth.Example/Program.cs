using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net.Config;
using PELDEBEX.Client.Map.IProvider;

namespace PELDEBEX.Client.Map.VirtualEarth.Example {
    /// <summary>
    /// Does the client's part for the provider: its map in a form, a location for each address given, and the route
    /// </summary>
    internal static class Program {
        /// <summary>
        /// WinForms needs a single-threaded apartment for its UI thread.
        /// </summary>
        [STAThread]
        private static void Main(string[] args) {
            BasicConfigurator.Configure();
            var provider = new Provider();
            var form = new Form { Text = provider.Name };
            Control ctrl = provider.Ctrl;
            ctrl.Dock = DockStyle.Fill;
            form.Controls.Add(ctrl);
            // Labels follow argument position, so a rejected address leaves a gap: with three
            // addresses and the second not found, the route gets labels 1 and 3.
            form.Shown += (sender, e) => {
                var added = new List<Location>();
                for (int i = 0; i < args.Length; i++) {
                    var location = new Location { Label = (i + 1).ToString(), Address = args[i] };
                    if (provider.AddLocation(location)) added.Add(location);
                }
                provider.ShowRoute(added.ToArray());
            };
            form.FormClosed += (sender, e) => provider.Close();
            Application.Run(form);
        }
    }
}
