/*
 * Lets the operator pick the next UI language and install language packs from a USB drive.
 * OnInitialize loads the supported languages and finds the current one from the registry.
 * OnGotFocus and OnLostFocus attach and detach the USB monitor and the static LanguagePack
 * completion events. The Check and Install buttons start LanguagePack work, and its completion
 * events store the results and advance currentState. Every path that changes currentState then
 * calls updateControls, which sets the buttons and status text. usbDi, result and the two lists of
 * available packs are shared between the check, install and refresh steps.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Library.Localization;
using Cylavel.Tags;


using System.Collections.Generic;
using OpenNETCF.WindowsCE;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// The language select screen
    /// </summary>
    public partial class LanguageSelectScreen : HmiScreen
    {
        private const String USB_DRIVE = "\\USB Storage\\";

        /// <summary>
        /// Name of the language the registry marks as current, or "Undefined" or "English" when it
        /// cannot be matched; set once in OnInitialize.
        /// </summary>
        private String currentLanguageName;
        /// <summary>
        /// Name shown on btLanguage and kept across focus changes, so a choice made earlier is
        /// shown again when the screen returns.
        /// </summary>
        private String newLanguageName;
        private List<Cylavel.Library.Localization.Language> supportedLanguages;
        /// <summary>
        /// Filled only by a successful check and passed unchanged to InstallNewLanguagePackFiles
        /// together with the language names below.
        /// </summary>
        private List<String> languageFileNamesAvailableToInstall;
        private List<String> languageNamesAvailableToInstall;

        private DeviceStatusMonitor usbMon;
        /// <summary>
        /// Root of the attached USB drive, taken from Configuration.UsbFolder on attach;
        /// btnCheck_Click searches it for packs.
        /// </summary>
        private DirectoryInfo usbDi;
        private Boolean usbPresent;

        // UI state
        private enum State
        {
            IDLE,
            USB_INSERTED,
            CHECKING_LANGUAGE_PACK_IN_PROGRESS,
            CHECKING_LANGUAGE_PACK_COMPLETE,
            INSTALLING_LANGUAGE_PACK_IN_PROGRESS,
            INSTALLING_LANGUAGE_PACK_COMPLETE
        };

        /// <summary>
        /// Drives updateControls; every handler sets this field and then calls updateControls.
        /// </summary>
        private State currentState;
        /// <summary>
        /// Outcome of the most recent check or install; updateControls reads it in both *_COMPLETE
        /// states.
        /// </summary>
        private Cylavel.Library.Localization.LanguagePack.Result result;

        /// <summary>
        /// Constructor
        /// </summary>
        public LanguageSelectScreen()
            : base("Language Select")
        {
            InitializeComponent();

            // Runs after InitializeComponent so the skins override the designer colours.
            applySkin();
        }

        /// <summary>
        /// This method is called before the first time this screen is displayed
        /// </summary>
        public override void OnInitialize()
        {
            // Marshals the call onto the UI thread, because the body touches controls.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // 1. create access to hardware
                usbMon = (DeviceStatusMonitor)Shell.Service.Platform.USBDeviceMon();

                // 2. get supported languages
                supportedLanguages = Cylavel.Library.Localization.Language.ListSupportedLanguages(Shell.Service.Platform.GetPathToLanguagesFolder());

                // 3. detect current language
                currentLanguageName = "Undefined";
                // Stays unassigned by the code here when the registry read fails; the loop below
                // then finds no match and the name stays "English".
                String currentLanguageCultureCode;
                if (!Cylavel.Library.Localization.LanguageRegistry.Read(Cylavel.Library.Localization.LanguageRegistry.REGISTRY_KEY_VALUE_NAME.CURRENT_LANGUAGE, out currentLanguageCultureCode))
                {
                    currentLanguageName = "English";
                }

                // Maps the stored culture code to a display name. For example, a stored code with
                // no entry in supportedLanguages leaves the name "Undefined".
                foreach (Cylavel.Library.Localization.Language lang in supportedLanguages)
                {
                    if (lang.languageCultureCode.Equals(currentLanguageCultureCode))
                    {
                        currentLanguageName = lang.languageName;
                        break;
                    }
                }

                // 4. Initialize the UI
                newLanguageName = currentLanguageName;
                btLanguage.Text = newLanguageName;
                lblInstruction.Text = "Please restart instrument for language changes to take effect";
            }
            catch (Exception ex)
            {
                // On any failure the screen still works, but it offers only English, with culture
                // code "en-US".
                Shell.Log.Error(String.Format("Failed to initialize {0}: {1}", Title, ex.Message));

                // fall back to English
                supportedLanguages = new List<Cylavel.Library.Localization.Language>();
                supportedLanguages.Add(new Cylavel.Library.Localization.Language("English", "en-US", ""));
                currentLanguageName = "English";
                newLanguageName = currentLanguageName;
                btLanguage.Text = newLanguageName;
            }
            finally
            {
                // Runs whether or not initialization failed, so the base class always completes
                // its own setup.
                base.OnInitialize();
            }
        }


        /// <summary>
        /// This method is called each time when this screen is displayed
        /// </summary>
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // update selected language on every focus
                btLanguage.Text = newLanguageName;

                // Drive presence is re-learned on each display; the state moves to USB_INSERTED
                // only when OnUsbMon_Notification reports the drive attached.
                usbPresent = false;
                
                if (usbMon != null)
                {
                    usbMon.DeviceNotification += OnUsbMon_Notification;
                    usbMon.StartStatusMonitoring();
                }
                
                // The LanguagePack events are static, so subscriptions must be paired with the
                // removals in OnLostFocus. Otherwise each new focus would add another handler and
                // results would be handled more than once.
                Cylavel.Library.Localization.LanguagePack.OnFindingNewLanguagePacksComplete += LanguagePack_OnFindingNewLanguagePacksComplete;
                Cylavel.Library.Localization.LanguagePack.OnInstallingNewLanguagePacksComplete += LanguagePack_OnInstallingNewLanguagePacksComplete;

                currentState = usbPresent ? State.USB_INSERTED : State.IDLE;
                updateControls();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally 
            {
                base.OnGotFocus();
            }
        }


        /// <summary>
        /// This method is called each time when this screen is removed from display
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Unsubscribing here stops a hidden screen from reacting to USB changes or to pack
                // results.
                usbPresent = false;

                if (usbMon != null)
                {
                    usbMon.DeviceNotification -= OnUsbMon_Notification;
                    usbMon.StopStatusMonitoring();
                }
                
                Cylavel.Library.Localization.LanguagePack.OnFindingNewLanguagePacksComplete -= LanguagePack_OnFindingNewLanguagePacksComplete;
                Cylavel.Library.Localization.LanguagePack.OnInstallingNewLanguagePacksComplete -= LanguagePack_OnInstallingNewLanguagePacksComplete;
            }
            catch (Exception ex)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally 
            {
                base.OnLostFocus();
            }
        }


        /// <summary>
        /// Applies the selected skin
        /// </summary>
        private void applySkin()
        {
            // Returns without skinning when no Shell is available to this control.
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(lbSelectedLanguageLabel, SkinType.Light);
            HmiSkinner.Apply(btLanguage, SkinType.Light);

            HmiSkinner.Apply(pnlInstallLanguagePack, SkinType.Light);
            HmiSkinner.Apply(lbCheckInstall, SkinType.Light);
            HmiSkinner.Apply(btnCheck, SkinType.Light);
            HmiSkinner.Apply(btnInstall, SkinType.Light);

            HmiSkinner.Apply(pnlStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            // The Cancel/Done button and the instruction text use the Regular skin, unlike the
            // Light skin on the other panel contents.
            HmiSkinner.Apply(btCancelOrDone, SkinType.Regular);

            HmiSkinner.Apply(lblInstruction, SkinType.Regular);
        }

        /// <summary>
        /// choose language select button click event handler
        /// </summary>
        /// <param name="sender">the button</param>
        /// <param name="e">Event</param>
        private void btLanguage_Click(object sender, EventArgs e)
        {
            // Kept so that closing the editor with the same name writes nothing to the registry.
            String previousLanguage = newLanguageName;

            // 1. get list of languages supported on this instrument
            try
            {
                // Re-read on every click so that packs installed since OnInitialize appear in the
                // list; if the read fails, the list falls back to English only.
                supportedLanguages = Cylavel.Library.Localization.Language.ListSupportedLanguages(Shell.Service.Platform.GetPathToLanguagesFolder());
            }
            catch
            {
                supportedLanguages = new List<Cylavel.Library.Localization.Language>();
                supportedLanguages.Add(new Cylavel.Library.Localization.Language("English", "en-US", ""));
            }

            List<EnumItem> enumItems = new List<EnumItem>();
            foreach (Cylavel.Library.Localization.Language lang in supportedLanguages)
            {
                enumItems.Add(new EnumItem(lang.languageName));
            }

            // 2. display UI
            Cylavel.Library.Localization.LanguageRegistry.RegistryKeyValuePair[] kvp;

            TagEnum.Properties prop = new TagEnum.Properties();
            prop.Enums = enumItems;
            TagEnum tag = new TagEnum("LANGUAGE_SELECT", prop);
            tag.ValueStr = newLanguageName;
            // The editor starts on the current name, and its return value replaces
            // newLanguageName.
            newLanguageName = Shell.ShowEditor(tag);

            // 3. if language changed, update UI and write to registry
            if (!previousLanguage.Equals(newLanguageName))
            {
                btLanguage.Text = newLanguageName;

                // Only a name found in supportedLanguages is written. NEXT_LANGUAGE gets its
                // culture code and COPY_LANGUAGE_PACK gets "True", so CURRENT_LANGUAGE is left
                // untouched.
                foreach (Cylavel.Library.Localization.Language lang in supportedLanguages)
                {
                    if (newLanguageName.Equals(lang.languageName))
                    {
                        kvp = new Cylavel.Library.Localization.LanguageRegistry.RegistryKeyValuePair[]
                        {
                            new Cylavel.Library.Localization.LanguageRegistry.RegistryKeyValuePair(Cylavel.Library.Localization.LanguageRegistry.REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, lang.languageCultureCode),
                            new Cylavel.Library.Localization.LanguageRegistry.RegistryKeyValuePair(Cylavel.Library.Localization.LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, Boolean.TrueString)
                        };

                        Cylavel.Library.Localization.LanguageRegistry.Write(kvp);
                        break;
                    }
                }
            }
        }

        private void OnUsbMon_Notification(Object sender, DeviceNotificationArgs e)
        {
            // Only the "USB Storage" device changes usbPresent, but any notification recomputes
            // the state below. A check or install shown on screen is then replaced by IDLE or
            // USB_INSERTED.
            if ("USB Storage".Equals(e.DeviceName))
            {
                if (e.DeviceAttached)
                {
                    try
                    {
                        // If the folder object cannot be created, the drive is treated as absent
                        // and Check stays disabled.
                        usbDi = new DirectoryInfo(Configuration.UsbFolder);
                        usbPresent = true;
                    }
                    catch
                    {
                        usbPresent = false;
                    }
                }
                else
                {
                    usbPresent = false;
                }
            }

            currentState = usbPresent ? State.USB_INSERTED : State.IDLE;
            updateControls();
        }


        private void updateControls()
        {
            // Called from USB and LanguagePack event handlers as well as button clicks, so it
            // re-invokes itself on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateControls));
                return;
            }

            switch (currentState)
            {
                // Each case sets all four controls, so the screen depends only on currentState,
                // result and the available-pack list, not on the previous state.
                case State.IDLE:
                    btnCheck.Enabled = false;
                    btnInstall.Enabled = false;
                    btCancelOrDone.Text = "Cancel";
                    btCancelOrDone.Enabled = false;
                    lbStatusVal.Text = "Insert USB Drive";
                    break;

                case State.USB_INSERTED:
                    btnCheck.Enabled = true;
                    btnInstall.Enabled = false;
                    btCancelOrDone.Text = "Cancel";
                    btCancelOrDone.Enabled = false;
                    lbStatusVal.Text = "Ready to Check";
                    break;

                case State.CHECKING_LANGUAGE_PACK_IN_PROGRESS:
                    btnCheck.Enabled = false;
                    btnInstall.Enabled = false;
                    btCancelOrDone.Text = "Cancel";
                    // Cancel is enabled during a check. Its handler only resets the displayed
                    // state from usbPresent.
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = "Checking For New Language Packs...";
                    break;

                case State.CHECKING_LANGUAGE_PACK_COMPLETE:
                    if (result == Cylavel.Library.Localization.LanguagePack.Result.SUCCESS)
                    {
                        // The list holds e.Languages from a successful check. For example, a count
                        // of 1 shows "Found 1 New Language Pack" and a count of 3 shows "Found 3
                        // New Language Packs".
                        if (languageNamesAvailableToInstall.Count > 0)
                        {
                            btnCheck.Enabled = false;
                            btnInstall.Enabled = true;
                            btCancelOrDone.Text = "Cancel";
                            btCancelOrDone.Enabled = true;
                            lbStatusVal.Text = String.Format("Found {0} New Language {1}", languageNamesAvailableToInstall.Count, (languageNamesAvailableToInstall.Count == 1 ? "Pack" : "Packs"));
                        }
                        else
                        {
                            btnCheck.Enabled = false;
                            btnInstall.Enabled = false;
                            btCancelOrDone.Text = "Done";
                            btCancelOrDone.Enabled = true;
                            lbStatusVal.Text = "No New Language Packs Found";
                        }
                    }
                    else
                    {
                        btnCheck.Enabled = false;
                        btnInstall.Enabled = false;
                        btCancelOrDone.Text = "Done";
                        btCancelOrDone.Enabled = true;
                        lbStatusVal.Text = "Error During Check";
                    }
                    break;

                case State.INSTALLING_LANGUAGE_PACK_IN_PROGRESS:
                    btnCheck.Enabled = false;
                    btnInstall.Enabled = false;
                    btCancelOrDone.Text = "Cancel";
                    // Cancel stays disabled while installing, so the screen cannot leave this
                    // state except through the completion event or a USB notification.
                    btCancelOrDone.Enabled = false;
                    lbStatusVal.Text = "Installing New Language Packs...";
                    break;

                case State.INSTALLING_LANGUAGE_PACK_COMPLETE:
                    if (result == Cylavel.Library.Localization.LanguagePack.Result.SUCCESS)
                    {
                        btnCheck.Enabled = false;
                        btnInstall.Enabled = false;
                        btCancelOrDone.Text = "Done";
                        btCancelOrDone.Enabled = true;
                        lbStatusVal.Text = "Install Complete";
                    }
                    else
                    {
                        btnCheck.Enabled = false;
                        btnInstall.Enabled = false;
                        btCancelOrDone.Text = "Done";
                        btCancelOrDone.Enabled = true;
                        lbStatusVal.Text = "Error During Install";
                    }
                    break;
            }
        }


        private void btnCheck_Click(object sender, EventArgs e)
        {
            currentState = State.CHECKING_LANGUAGE_PACK_IN_PROGRESS;
            updateControls();

            // Returns before the search finishes; LanguagePack_OnFindingNewLanguagePacksComplete
            // delivers the result. Uses usbDi from the last attach notification and compares it
            // against the installed languages folder.
            Cylavel.Library.Localization.LanguagePack.CheckForNewLanguagePackFiles(Configuration.Instance.InstrumentFamily, usbDi, new DirectoryInfo(Shell.Service.Platform.GetPathToLanguagesFolder()));

        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // Confirmation Dialog
            String title = "Confirm";
            String message = "";

            // For example, two available packs give "Install 2 language packs?".
            message += String.Format("Install {0} language {1}?", languageNamesAvailableToInstall.Count, (languageNamesAvailableToInstall.Count == 1 ? "pack" : "packs"));

            DialogResult Result = Shell.ShowMessageBox(title, message, MessageBoxButtons.OKCancel);

            if (Result == DialogResult.OK)
            {
                currentState = State.INSTALLING_LANGUAGE_PACK_IN_PROGRESS;
                updateControls();

                // Installs the file and name lists stored by the last successful check;
                // LanguagePack_OnInstallingNewLanguagePacksComplete reports the result.
                Cylavel.Library.Localization.LanguagePack.InstallNewLanguagePackFiles(languageFileNamesAvailableToInstall, languageNamesAvailableToInstall, new DirectoryInfo(Shell.Service.Platform.GetPathToLanguagesFolder()));
            }
        }

        /// <summary>
        /// receive language update event notification
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Event information</param>
        private void LanguagePack_OnFindingNewLanguagePacksComplete(object sender, Cylavel.Library.Localization.LanguagePack.LanguagePackUpdateEventArgs e)
        {
            // Cleared first so that a failed check leaves no lists from an earlier check. In that
            // case Install stays disabled, so the lists are not read.
            languageFileNamesAvailableToInstall = null;
            languageNamesAvailableToInstall = null;

            result = e.Result;

            if (result == Cylavel.Library.Localization.LanguagePack.Result.SUCCESS)
            {
                languageFileNamesAvailableToInstall = e.FileNames;
                languageNamesAvailableToInstall = e.Languages;

                // The decision uses the file count, while the title and list use the language
                // names.
                if (e.FileNames.Count > 0)
                {
                    /* If new Language Pack(s) found, show msg box info */
                    String title = String.Format("Found {0} New Language {1}", languageNamesAvailableToInstall.Count, (languageNamesAvailableToInstall.Count == 1 ? "Pack" : "Packs"));
                    String message = "";

                    message += String.Format("The following languages are available for install/update:");

                    Int32 index = 0;
                    foreach (String lang in e.Languages)
                    {
                        message += lang;

                        // Adds a separator after every name but the last. For example, ["French",
                        // "German", "Italian"] becomes "French, German, Italian".
                        if (index < (e.Languages.Count - 1))
                        {
                            message += ", ";
                        }

                        index++;
                    }

                    Shell.ShowMessageBox(title, message, MessageBoxButtons.OK);
                }
            }

            // Set after the message box call returns, so the controls change only once the list
            // has been shown.
            currentState = State.CHECKING_LANGUAGE_PACK_COMPLETE;
            updateControls();
        }

        private void LanguagePack_OnInstallingNewLanguagePacksComplete(object sender, Cylavel.Library.Localization.LanguagePack.LanguagePackUpdateEventArgs e)
        {
            // The state is updated before the result box appears, so the controls already show
            // Done while the operator reads it.
            result = e.Result;

            currentState = State.INSTALLING_LANGUAGE_PACK_COMPLETE;
            updateControls();

            /* Display the install result */

            String title = "";
            String message = "";

            if ((e.Result == Cylavel.Library.Localization.LanguagePack.Result.SUCCESS))
            {
                title = "Installation Success";

                message += String.Format("The following language packs have been successfully installed:");

                Int32 index = 0;
                // Builds the installed-name list the same way as the check handler, with ", "
                // between names only.
                foreach (String lang in e.Languages)
                {
                    message += lang;

                    if (index < (e.Languages.Count - 1))
                    {
                        message += ", ";
                    }

                    index++;
                }
            }
            else
            {
                title = "Installation Failed";
                message += "Errors were encountered during installation of language packs";
            }

            Shell.ShowMessageBox(title, message, MessageBoxButtons.OK);
        }


        private void btCancelOrDone_Click(object sender, EventArgs e)
        {
            // Returns to the USB-based state. result and the stored lists are kept until the next
            // check replaces them.
            currentState = usbPresent ? State.USB_INSERTED : State.IDLE;
            updateControls();
        }
    }
}
