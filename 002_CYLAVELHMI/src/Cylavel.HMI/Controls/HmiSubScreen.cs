using System;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// Base of the panels a screen opens over part of itself (step editors, settings pages).
    /// </summary>
    public class HmiSubScreen : UserControl
    {
        public HmiSubScreen()
            : this(null)
        {
        }

        public HmiSubScreen(HmiScreen parent)
        {
            Screen = parent;
        }

        public static IHmiShell Shell { get { return HmiForm.Shell; } }

        /// <summary>The screen that owns this sub-screen.</summary>
        public HmiScreen Screen { get; private set; }

        /// <summary>Raised when the sub-screen closes.</summary>
        public event EventHandler OnScreenClose;

        /// <summary>Called once by the owning screen when it initializes.</summary>
        public virtual void Initialize() { }

        public virtual void OpenScreen()
        {
            Show();
            BringToFront();
        }

        public virtual void CloseScreen()
        {
            Hide();
            OnScreenClose.FireEvent(this, EventArgs.Empty);
        }
    }
}
