/*
 * Tests the Bing map provider through one shared Provider and its CtrlBingMap. Before each call
 * that waits on the page, a test queues the page's reply with Answer, so that a callback such as
 * AddressFound or ScriptDone arrives during the call. CloseDialog likewise dismisses the message
 * dialog that the provider opens and keeps its text for the assertion. Because the fixture is
 * shared, locations added in one test stay in the provider for the others, so each test uses its
 * own Location objects.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Map.IProvider;
using Xunit;

namespace PELDEBEX.Client.Map.VirtualEarth.Tests {
    /// <summary>
    /// One Provider for all the tests, so that its 15-second wait for the page runs once
    /// </summary>
    public class ProviderFixture : IDisposable {
        public static readonly string[] Files = { "Bing.htm", "GreenFlag.png", "RedFlag.png", "BlueFlag.png" };

        public ProviderFixture() {
            // Deleting the files first means the check in
            // Ctrl_AfterLoadTimeout_GivesControlWithPageAndFlagsWritten shows that this Provider
            // wrote them, not an earlier run.
            foreach (string file in Files) File.Delete(Path.Combine(Global.Global.TempPath, file));
            Provider = new Provider();
            Ctrl = Provider.Ctrl;
        }

        public Provider Provider { get; }

        public Control Ctrl { get; }

        public void Dispose() {
            // xUnit disposes a class fixture once, after all the tests in the class have run.
            Provider.Close();
        }
    }

    /// <summary>
    /// The jobs of the provider; the tests play the page's part through the control's callbacks
    /// </summary>
    public class ProviderTests : IClassFixture<ProviderFixture> {
        private readonly Provider m_provider;
        private readonly CtrlBingMap m_ctrl;

        public ProviderTests(ProviderFixture fixture) {
            m_provider = fixture.Provider;
            m_ctrl = (CtrlBingMap) fixture.Ctrl;
        }

        /// <summary>
        /// Plays the page's answer on this thread once the control waits for it
        /// </summary>
        private static void Answer(Action answer) {
            // A Windows Forms timer ticks through this thread's message queue, so the answer can
            // only run while the code under test processes messages. Stopping the timer before
            // answering keeps it to a single call.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) => {
                timer.Stop();
                answer();
            };
            timer.Start();
        }

        /// <summary>
        /// Closes the message dialog once it opens, and gives its message
        /// </summary>
        private static Func<string> CloseDialog() {
            // The timer polls every 200 ms until a frmDialog is open. The returned function reads
            // the captured text later and gives null if no dialog was found before it is called.
            string message = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) => {
                frmDialog dialog = Application.OpenForms.OfType<frmDialog>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                message = dialog.Message;
                dialog.Close();
            };
            timer.Start();
            return () => message;
        }

        [Fact]
        public void Ctrl_AfterLoadTimeout_GivesControlWithPageAndFlagsWritten() {
            Assert.NotNull(m_ctrl);
            // The control is handed out although Loaded is still false, that is, after the wait
            // for the page ran out.
            Assert.False(m_ctrl.Loaded);
            foreach (string file in ProviderFixture.Files) {
                Assert.True(File.Exists(Path.Combine(Global.Global.TempPath, file)), file);
            }
            Assert.Contains("findLocation", File.ReadAllText(Path.Combine(Global.Global.TempPath, "Bing.htm")));
        }

        [Fact]
        public void AddLocation_Found_StoresReportedAddress_SameLocationAgainGivesFalse() {
            // The padded address differs from the reported one, so the equality below shows that
            // the reported text replaced the given text.
            var location = new Location { Label = "1", Address = " Main Street 1 " };
            Answer(() => m_ctrl.AddressFound("Main Street 1, Town"));
            Assert.True(m_provider.AddLocation(location));
            Assert.Equal("Main Street 1, Town", location.Address);
            // The same object a second time gives false, even though no answer is queued.
            Assert.False(m_provider.AddLocation(location));
        }

        [Fact]
        public void AddLocation_NotFoundOrServerBusy_GivesFalseAndShowsMessage() {
            var location = new Location { Label = "1", Address = "Nowhere" };
            Answer(() => m_ctrl.AddressNotFound("Nowhere"));
            Func<string> message = CloseDialog();
            Assert.False(m_provider.AddLocation(location));
            Assert.Equal("Address not found: Nowhere", message());

            // ServerBusy fails the add the same way a missing address does, but the dialog shows
            // the server message instead.
            Answer(() => m_ctrl.ServerBusy());
            message = CloseDialog();
            Assert.False(m_provider.AddLocation(location));
            Assert.Equal("The map server is not available.", message());
            // Neither failed add stored the location, so removing it gives false.
            Assert.False(m_provider.RemoveLocation(location));
        }

        [Fact]
        public void RemoveLocation_NeverAddedGivesFalse_AddedGivesTrue() {
            var location = new Location { Label = "2", Address = "Station Road 2" };
            Assert.False(m_provider.RemoveLocation(location));
            Answer(() => m_ctrl.AddressFound("Station Road 2, Town"));
            m_provider.AddLocation(location);
            // The removal is answered with ScriptDone. The second removal has no answer queued and
            // still gives false.
            Answer(() => m_ctrl.ScriptDone());
            Assert.True(m_provider.RemoveLocation(location));
            Assert.False(m_provider.RemoveLocation(location));
        }

        [Fact]
        public void ShowRoute_FewerThanTwoLocations_ReturnsWithoutWaiting() {
            Stopwatch watch = Stopwatch.StartNew();
            m_provider.ShowRoute(new[] { new Location() });
            // A time under five seconds shows that the call did not wait for an answer from the
            // page, since none is queued.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5));
        }
    }
}
