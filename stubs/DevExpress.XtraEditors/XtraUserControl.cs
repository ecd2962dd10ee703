// Stand-in for DevExpress.XtraEditors.XtraUserControl (DevExpress is not served by any registry):
// a plain UserControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors {
    /// <summary>
    /// Stand-in for the DevExpress user control: a plain UserControl
    /// </summary>
    public class XtraUserControl : UserControl {
    }
}
