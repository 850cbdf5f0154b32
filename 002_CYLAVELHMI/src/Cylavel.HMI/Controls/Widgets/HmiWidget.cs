using System.Windows.Forms;


namespace Cylavel.HMI.Controls.Widgets
{
    // This is the base class for all widgets on the HMI. The HMI can exist anywhere
    // within the software system so this one class provides the minimum functions that
    // any HMI widget must support.
    public class HmiWidget : System.Windows.Forms.UserControl
    {
        public HmiWidget()
        {
        }

        /// <summary>
        /// Static, so every widget shares the one shell held by HmiForm.
        /// </summary>
        public static IHmiShell Shell { get { return HmiForm.Shell; } }


        /// <summary>
        /// Separate from WinForms' OnGotFocus(EventArgs); these hooks do nothing unless overridden.
        /// </summary>
        public virtual void OnGotFocus() { }
        public virtual void OnLostFocus() { }
        public virtual void RefreshData() { }
    }
}
