using System;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// Base of the screens the shell shows in its screen area, one per menu entry.
    /// </summary>
    public class HmiScreen : UserControl, IHmiControl
    {
        #region Status of the screen (shown by its menu entry)
        public class StatusChangedEventArgs : EventArgs
        {
            public string Message;
            public HmiIcon.Type Icon;

            public StatusChangedEventArgs(string message, HmiIcon.Type icon)
            {
                Message = message;
                Icon = icon;
            }
        }

        public event EventHandler<StatusChangedEventArgs> OnScreenStatusChanged;

        private string _statusMessage = string.Empty;
        private HmiIcon.Type _statusIcon = HmiIcon.Type.None;

        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                _statusMessage = value;
                OnScreenStatusChanged.FireEvent(this, new StatusChangedEventArgs(_statusMessage, _statusIcon));
            }
        }

        public HmiIcon.Type StatusIcon
        {
            get { return _statusIcon; }
            set
            {
                _statusIcon = value;
                OnScreenStatusChanged.FireEvent(this, new StatusChangedEventArgs(_statusMessage, _statusIcon));
            }
        }
        #endregion

        #region Constructor(s)
        public HmiScreen()
            : this("Design Mode")
        {
        }

        public HmiScreen(string title)
            : this(title, string.Empty, string.Empty, string.Empty)
        {
        }

        public HmiScreen(string title, string helpTitle, string helpText, string setupScreen)
        {
            Title = title;
            HelpTitle = helpTitle;
            HelpText = helpText;
            SetupScreen = setupScreen;
        }
        #endregion

        #region Public Properties
        public static IHmiShell Shell { get { return HmiForm.Shell; } }

        /// <summary>Title shown in the shell's top bar.</summary>
        public string Title { get; private set; }

        public string HelpTitle { get; set; }

        public string HelpText { get; set; }

        /// <summary>Name of the screen that the shell's setup button opens.</summary>
        public string SetupScreen { get; set; }

        /// <summary>Whether the menu lists this screen on this instrument family and its options.</summary>
        public bool IsDisplayAllowed
        {
            get
            {
                try
                {
                    switch (Configuration.Instance.InstrumentFamily)
                    {
                        case "100": return CheckAllowed100();
                        case "101": return CheckAllowed101();
                        case "200": return CheckAllowed200();
                        case "201": return CheckAllowed201();
                        case "300": return CheckAllowed300();
                        case "400": return CheckAllowed400();
                        case "500": return CheckAllowed500();
                        case "640": return CheckAllowed640();
                        case "700": return CheckAllowed700();
                        default: return CheckAllowedDefault();
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion

        #region Virtuals the shell calls
        public Control GetControl()
        {
            return this;
        }

        /// <summary>Called when the shell adds the screen.</summary>
        public virtual void OnLoadScreen() { }

        /// <summary>Called on every screen when the shell starts.</summary>
        public virtual void OnInitialize() { }

        public virtual void OnGotFocus() { }

        public virtual void OnLostFocus() { }

        /// <summary>Called on the shown screen at each INSTRUMENT_TIME change.</summary>
        public virtual void RefreshData() { }

        public virtual void OnCloseScreen() { }

        public virtual void ApplySkin()
        {
            Shell.Skinner.Apply(this);
        }
        #endregion

        #region Display permission by instrument family
        /// <summary>Looks up what the display permission of this family depends on.</summary>
        protected void InitCheckAllowed()
        {
            switch (Configuration.Instance.InstrumentFamily)
            {
                case "100": InitCheckAllowed100(); break;
                case "101": InitCheckAllowed101(); break;
                case "200": InitCheckAllowed200(); break;
                case "201": InitCheckAllowed201(); break;
                case "300": InitCheckAllowed300(); break;
                case "400": InitCheckAllowed400(); break;
                case "500": InitCheckAllowed500(); break;
                case "640": InitCheckAllowed640(); break;
                case "700": InitCheckAllowed700(); break;
                default: InitCheckAllowedDefault(); break;
            }
        }

        protected virtual void InitCheckAllowedDefault() { }
        protected virtual void InitCheckAllowed100() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed101() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed200() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed201() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed300() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed400() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed500() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed640() { InitCheckAllowedDefault(); }
        protected virtual void InitCheckAllowed700() { InitCheckAllowedDefault(); }

        protected virtual bool CheckAllowedDefault() { return true; }
        protected virtual bool CheckAllowed100() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed101() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed200() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed201() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed300() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed400() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed500() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed640() { return CheckAllowedDefault(); }
        protected virtual bool CheckAllowed700() { return CheckAllowedDefault(); }

        /// <summary>A tag the permission depends on changed: the shell refreshes its menu.</summary>
        protected void DisplayAllow_TagValueChange(object sender, TagEventArgs e)
        {
            Shell.UpdateCylavelMenu();
        }
        #endregion
    }
}
