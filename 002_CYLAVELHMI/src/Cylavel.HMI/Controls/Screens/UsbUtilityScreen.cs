/*
 * Drives a USB maintenance screen with three features: a DAS data download run through command and
 * state tags, a firmware check and install, and upload or download of a config file. Each Start,
 * Check or Install click sets currentOperation and the feature's own state, starts the module or
 * writes the tag, and then calls updateControls. Module completion events, tag changes and USB
 * attach or detach notifications change that state again and call updateControls too.
 * updateControls moves onto the UI thread and picks one panel renderer from currentOperation.
 * OnInitialize must run before OnGotFocus, which subscribes to every event that OnLostFocus later
 * removes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Library;

using OpenNETCF.WindowsCE;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens {

    /// <summary>
    /// One screen instance keeps all of its progress in the operation and state fields below.
    /// Nothing is saved between focus visits: OnGotFocus and OnLostFocus reset the state fields,
    /// and OnGotFocus also resets the operation fields.
    /// </summary>
    public class UsbUtilityScreen : HmiScreen {
        //*******************************************************************************
        //** USB FEATURES - MON FEB 27 2012
        //*******************************************************************************
        //
        // VIEW 1: USB AVAILABLE
        //     I.   DOWNLOAD DAS DATA      [START]     - triggers HMI->DAS process
        //                                             DAS takes care of rest
        //                                               - indicates DAS is in progress
        //     II.  UPDATE FIRMWARE        [CHECK]     - verifies valid latest firmware
        //     III. DATA LOGGER CONFIGURE
        //                                 [UPLOAD]    - uploads config file from USB
        //                                 [DOWNLOAD]  - downloads config file to USB
        //      IV. STATUS
        //                                 "USB Detected"
        //
        // VIEW 2: INSTALLING FIRMWARE
        //     II.  UPDATE FIRMWARE        [INSTALL]   valid latest firmware available - enabled
        //                                 [      ]   no update available - disabled
        //      IV. STATUS
        //
        // VIEW 3: MAIN SCREEN (No USB Stick attached)
        //     I.   DOWNLOAD DAS DATA      [      ]    disabled
        //     II.  UPDATE FIRMWARE        [      ]    disabled
        //     III. DATA LOGGER CONFIGURE
        //                                 [UPLOAD]    disabled
        //                                 [DOWNLOAD]  disabled
        //      IV. STATUS
        //                                 "Insert a USB Drive"
        //
        //*******************************************************************************  

        //** STATE DATA & STATE MACHINE
        //  0. CHECK USB PRESENT (use OnUsbMon_Notification)
        //  1. DEFAULT SCREEN: USB present
        //  2. DOWNLOAD DAS: User initiates DAS download. (updateDASControls)
        //  3. UPDATE FIRMWARE: User initiates a firmware update - check for new version. (updateFirmwareUpdateControls)
        //  4. INSTALL FIRMWARE: From updated firmware screen, user can install firmware. (updateFirmwareUpdateControls)
        //  6. CONFIGURE DATALOG: User initiates a data log config(updateCfgUploadDownloadControls)

        private enum ConfigOperation {
            None,
            DownloadConfig,
            UploadConfig
        };

        /// <summary>
        /// Progress of a config transfer, kept in cfgUploadDownloadState. The click handlers and
        /// the module's completion events set it, and updateCfgUploadDownloadControls turns each
        /// value into a view. Cancelled lasts only until the next render, which puts the field back
        /// to Idle.
        /// </summary>
        private enum ConfigUploadDownloadState {
            Idle, 
            Downloading,
            SearchingForConfigFile, 
            Uploading, 
            Success, 
            FailedNoConfigFileFound, 
            Failed, 
            Cancelled
        }

        /// <summary>
        /// Progress of a firmware check or install, kept in firmwareState. The check and install
        /// clicks set it first, and OnFirmwareUpdate_Found or OnFirmwareUpdate_Done then move it to
        /// a result. Like the config Cancelled value, Cancelled is consumed by the renderer and
        /// replaced with Idle.
        /// </summary>
        private enum FirmwareUpdateState {
            Idle,
            Cancelled,
            ValidatingLatestUpdate,
            NoUpdateFound,
            UpdateValidated,
            UpdateInvalid,
            PerformingFirmwareUpdate,
            FirmwareUpdateComplete,
            Failed
        };
        /// <summary>
        /// currentOperation uses these values to choose the renderer in updateControls. None and
        /// Done show the default view. Cancel shows nothing new, so the view already on screen
        /// stays in place. nextOperation is only ever compared with Cancel: it marks that a cancel
        /// is pending, so renderers keep the "Cancelling..." text instead of overwriting it.
        /// </summary>
        private enum Operation {
            None,
            DASDownload,
            FirmwareCheck,
            FirmwareUpgrade,
            ConfigUpload,
            ConfigDownload,
            Cancel,
            Done,
        };

        /// <summary>
        /// Static, so every instance shares it. getNumDots advances it in the cycle 1 to 2, 2 to 3,
        /// 3 to 1. Any other value would stay fixed.
        /// </summary>
        private static int numDots = 3;

        private DeviceStatusMonitor usbMon;
        /// <summary>
        /// Root of the USB drive that the availability checks and the modules are given. An attach
        /// notification sets it to Configuration.UsbFolder, and isUsbDrivePresent sets it to the
        /// "USB Storage" subdirectory it finds.
        /// </summary>
        private DirectoryInfo usbDi;
        /// <summary>
        /// Gates the whole screen: while false, updateControls shows only the insert-drive view.
        /// Both focus handlers set it back to false, and only an attach notification sets it to
        /// true.
        /// </summary>
        private bool usbPresent;

        /// <summary>
        /// The screen writes "UPLOAD", "CANCEL" and "NONE" to the command tag. It reads "IDLE",
        /// "UPLOADING", "SUCCESS", "FAILED" and "NO_ROOM" from the state tag, and writes "IDLE"
        /// back to it when Done is pressed.
        /// </summary>
        private TagEnum dasCmdTag;
        private TagEnum dasStateTag;

        private FirmwareUpdate fwUpdateModule;
        private FirmwareUpdateState firmwareState;
        /// <summary>
        /// OnFirmwareUpdate_Found fills firmwareFile and firmwareVersion. btInstallFW_Click then
        /// reads the file's length for the disk-space check and compares the version with the
        /// running one.
        /// </summary>
        private string firmwareFile;
        private string firmwareVersion;

        /// <summary>
        /// The four firmware tags are only watched: any value change triggers a re-render, and
        /// their values are never read here.
        /// </summary>
        private ITag firmwareUpdatePercentTag;
        private ITag firmwareUpdateStateTag;
        private ITag firmwareUpdateResultTag;
        private ITag firmwareUpdateErrorDetailsTag;
        /// <summary>
        /// Created the first time a PerformingFirmwareUpdate render runs while no cancel is
        /// pending. Its callback clears this reference once the install state is left, so a later
        /// install can create a new timer.
        /// </summary>
        private System.Threading.Timer firmwareUpdateProgressTimer;

        private ConfigUploadDownload cfgUploadDownloadModule;
        private ConfigUploadDownloadState cfgUploadDownloadState;
        /// <summary>
        /// Set only from the FileName of a successful completion event. Success views show it
        /// through Path.GetFileName, and Failed views append it as it is stored.
        /// </summary>
        private string cfgUploadDownloadFile;

        /// <summary>
        /// Like the firmware tags, the four config tags only trigger a re-render when their values
        /// change.
        /// </summary>
        private ITag cfgUploadDownloadPercentTag;
        private ITag cfgUploadDownloadStateTag;
        private ITag cfgUploadDownloadResultTag;
        private ITag cfgUploadDownloadErrorDetailsTag;

        /// <summary>
        /// The pair forms the screen's state machine together with firmwareState and
        /// cfgUploadDownloadState. See the Operation enum for how each value is read.
        /// </summary>
        Operation nextOperation;
        Operation currentOperation;

        /// <summary>
        /// Builds the designer controls and skins them, then sets the help text. Tags and modules
        /// are not looked up until OnInitialize.
        /// </summary>
        public UsbUtilityScreen(string title)
            : base(title) {
            InitializeComponent();
            applySkin();
            this.HelpTitle = Localizer.GetRequiredString("UsbUtilityHelpTitle");
            this.HelpText = Localizer.GetRequiredString("UsbUtilityHelp");
        }

        /// <summary>
        /// Looks up tags by name, creates the two modules and sets the localized captions. Every
        /// action button starts disabled until a USB drive is seen. An exception is only logged,
        /// and the finally block still runs base.OnInitialize. Any field after the failing step
        /// stays null, though.
        /// </summary>
        public override void OnInitialize() {
            // Control.Invoke re-enters this method on the UI thread and waits for it to finish, so
            // the body below always runs on that thread.
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try {
                usbMon = (DeviceStatusMonitor)Shell.Service.Platform.USBDeviceMon();
                dasCmdTag = Shell.TagsManager.FindByName<TagEnum>("DAS_UPLOAD_CONTROL");
                dasStateTag = Shell.TagsManager.FindByName<TagEnum>("DAS_UPLOAD_STATE");
                lbDownloadDAS.Text = Localizer.GetRequiredString("DownloadDas");
                lbDownloadDAS.Visible = true;
                this.btDownloadDAS.Text = Localizer.GetRequiredString("Start");
                this.btDownloadDAS.Enabled = false;

                // fw update state
                fwUpdateModule = new FirmwareUpdate();
                // A null timer makes the first PerformingFirmwareUpdate render create one.
                this.firmwareUpdateProgressTimer = null;

                this.firmwareUpdateStateTag = Shell.TagsManager.FindByName("FIRMWARE_UPDATE_STATE");
                this.firmwareUpdateResultTag = Shell.TagsManager.FindByName("FIRMWARE_UPDATE_RESULT");
                this.firmwareUpdatePercentTag = Shell.TagsManager.FindByName("FIRMWARE_UPDATE_PROGRESS_PERCENT");
                this.firmwareUpdateErrorDetailsTag = Shell.TagsManager.FindByName("FIRMWARE_UPDATE_ERROR_DETAILS");

                
                this.lbUpdateFW.Text = Localizer.GetRequiredString("UpdateFirmware");
                this.lbUpdateFW.Visible = true;
                this.btCheckUpdate.Text = Localizer.GetRequiredString("Check");
                this.btCheckUpdate.Enabled = false;
                
                this.btInstallUpdate.Text = Localizer.GetRequiredString("Install");
                this.btCheckUpdate.Enabled = false;

                // config operations
                this.cfgUploadDownloadModule = new ConfigUploadDownload();
                this.lbUploadCfg.Text = Localizer.GetRequiredString("UploadConfig");
                this.lbUploadCfg.Visible = true;

                this.lbDownloadCfg.Text = Localizer.GetRequiredString("DownloadConfig");
                this.lbDownloadCfg.Visible = true;
                
                this.btUploadCfg.Text = Localizer.GetRequiredString("Start");
                this.btUploadCfg.Enabled = false;
                this.btDownloadCfg.Text = Localizer.GetRequiredString("Start");
                this.btDownloadCfg.Enabled = false;

                cfgUploadDownloadPercentTag = Shell.TagsManager.FindByName("CONFIG_DOWNLOAD_UPLOAD_PROGRESS_PERCENT");
                cfgUploadDownloadStateTag = Shell.TagsManager.FindByName("CONFIG_DOWNLOAD_UPLOAD_STATE");
                cfgUploadDownloadResultTag = Shell.TagsManager.FindByName("CONFIG_DOWNLOAD_UPLOAD_RESULT");
                cfgUploadDownloadErrorDetailsTag = Shell.TagsManager.FindByName("CONFIG_DOWNLOAD_UPLOAD_ERROR_DETAILS");

                // status
                this.lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                this.lbStatus.Visible = true;
                // The shared button begins as Cancel and disabled. The renderers switch its text
                // between Cancel and Done and enable it while an operation is running or finished.
                this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                this.btCancelOrDone.Enabled = false;

                this.Invalidate();
            }
            catch (Exception e) {
                Shell.Log.Error(String.Format("Failed to initialize USB Utility screen [{0}]: {1}", Title, e.Message));
            }
            finally {
                base.OnInitialize();
            }        
        }

        /// <summary>
        /// Runs each time the screen is shown. It clears both operations and subscribes to the USB
        /// monitor, the DAS state tag, and both modules with their progress tags. usbPresent starts
        /// false, so the screen shows the insert-drive view until the monitor raises an attach
        /// notification.
        /// </summary>
        public override void OnGotFocus() {

            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try {
                this.currentOperation = Operation.None;
                this.nextOperation = Operation.None;

                // usb
                this.usbPresent = false;
                if (usbMon != null) {
                    usbMon.DeviceNotification += OnUsbMon_Notification;
                    usbMon.StartStatusMonitoring();
                }

                // das
                if (dasStateTag != null) {
                    dasStateTag.OnTagValueChange += OnDASState_Changed;
                }

                // fw update
                this.firmwareState = FirmwareUpdateState.Idle;

                // The firmware tag subscriptions sit inside the module's null check, but the tags
                // themselves are not checked. If a tag lookup failed, an exception here is logged
                // by the catch and the remaining subscriptions are skipped.
                if (fwUpdateModule != null) {
                    fwUpdateModule.OnFirmwareUpdateComplete += OnFirmwareUpdate_Done;
                    fwUpdateModule.OnLatestFirmwareFindComplete += OnFirmwareUpdate_Found;

                    this.firmwareUpdateStateTag.OnTagValueChange += OnTagValueChange_FirmwareUpdateTags;
                    this.firmwareUpdateResultTag.OnTagValueChange += OnTagValueChange_FirmwareUpdateTags;
                    this.firmwareUpdatePercentTag.OnTagValueChange += OnTagValueChange_FirmwareUpdateTags;
                    this.firmwareUpdateErrorDetailsTag.OnTagValueChange += OnTagValueChange_FirmwareUpdateTags;
                }

                // config upload/download state
                this.cfgUploadDownloadState = ConfigUploadDownloadState.Idle;
                
                if (cfgUploadDownloadModule != null) {
                    cfgUploadDownloadModule.OnDownloadConfigComplete += cfgUploadDownload_OnDownloadConfigComplete;
                    cfgUploadDownloadModule.OnLatestUploadConfigFileFound += cfgUploadDownload_OnLatestUploadConfigFileFound;                
                    cfgUploadDownloadModule.OnUploadConfigComplete += cfgUploadDownload_OnUploadConfigComplete;

                    this.cfgUploadDownloadStateTag.OnTagValueChange += OnTagValueChange_CfgUploadDownloadTags;
                    this.cfgUploadDownloadResultTag.OnTagValueChange += OnTagValueChange_CfgUploadDownloadTags;
                    this.cfgUploadDownloadPercentTag.OnTagValueChange += OnTagValueChange_CfgUploadDownloadTags;
                    this.cfgUploadDownloadErrorDetailsTag.OnTagValueChange += OnTagValueChange_CfgUploadDownloadTags;
                }
            }
            catch (Exception e) {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, e.Message));
            }

            // Called outside the try, so the first render happens even if a subscription failed.
            updateControls();
            base.OnGotFocus();
        }

        /// <summary>
        /// Any change to a config progress tag just re-renders from the cached
        /// cfgUploadDownloadState. The tag value itself is not used.
        /// </summary>
        private void OnTagValueChange_CfgUploadDownloadTags(object sender, TagEventArgs e) {
            updateControls();
        }

        /// <summary>
        /// Reverses OnGotFocus: it unsubscribes every handler, stops USB monitoring and resets both
        /// feature states to Idle. The handlers must be removed here, or events from the long-lived
        /// monitor, tags and modules would keep re-rendering a hidden screen. currentOperation is
        /// left alone here and is reset on the next OnGotFocus.
        /// </summary>
        public override void OnLostFocus() {

            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try {
                // usb
                this.usbPresent = false;
                if (usbMon != null) {
                    usbMon.DeviceNotification -= OnUsbMon_Notification;
                    usbMon.StopStatusMonitoring();
                }

                // das
                if (dasStateTag != null) {
                    dasStateTag.OnTagValueChange -= OnDASState_Changed;
                }

                // fw update

                this.firmwareState = FirmwareUpdateState.Idle;

                if (fwUpdateModule != null) {
                    fwUpdateModule.OnFirmwareUpdateComplete -= OnFirmwareUpdate_Done;
                    fwUpdateModule.OnLatestFirmwareFindComplete -= OnFirmwareUpdate_Found;

                    this.firmwareUpdateStateTag.OnTagValueChange -= OnTagValueChange_FirmwareUpdateTags;
                    this.firmwareUpdateResultTag.OnTagValueChange -= OnTagValueChange_FirmwareUpdateTags;
                    this.firmwareUpdatePercentTag.OnTagValueChange -= OnTagValueChange_FirmwareUpdateTags;
                    this.firmwareUpdateErrorDetailsTag.OnTagValueChange -= OnTagValueChange_FirmwareUpdateTags;
                }

                // config
                this.cfgUploadDownloadState = ConfigUploadDownloadState.Idle;

                if (cfgUploadDownloadModule != null) {
                    cfgUploadDownloadModule.OnDownloadConfigComplete -= cfgUploadDownload_OnDownloadConfigComplete;
                    cfgUploadDownloadModule.OnLatestUploadConfigFileFound -= cfgUploadDownload_OnLatestUploadConfigFileFound;
                    cfgUploadDownloadModule.OnUploadConfigComplete -= cfgUploadDownload_OnUploadConfigComplete;

                    this.cfgUploadDownloadStateTag.OnTagValueChange -= OnTagValueChange_CfgUploadDownloadTags;
                    this.cfgUploadDownloadResultTag.OnTagValueChange -= OnTagValueChange_CfgUploadDownloadTags;
                    this.cfgUploadDownloadPercentTag.OnTagValueChange -= OnTagValueChange_CfgUploadDownloadTags;
                    this.cfgUploadDownloadErrorDetailsTag.OnTagValueChange -= OnTagValueChange_CfgUploadDownloadTags;
                }
            }
            catch (Exception e) {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }

            base.OnLostFocus();
        }

        /// <summary>
        /// Does nothing when Shell is not yet available. Otherwise it skins the screen and its
        /// panels and labels with the light style, and gives the shared Cancel/Done button the
        /// regular style.
        /// </summary>
        private void applySkin() {
            if (Shell == null) {
                return;
            }
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(pnlDAS, SkinType.Light);
            HmiSkinner.Apply(lbDownloadDAS, SkinType.Light);
            HmiSkinner.Apply(btDownloadDAS, SkinType.Light);

            HmiSkinner.Apply(pnlUpdate, SkinType.Light);
            HmiSkinner.Apply(lbUpdateFW, SkinType.Light);
            HmiSkinner.Apply(btCheckUpdate, SkinType.Light);
            HmiSkinner.Apply(btInstallUpdate, SkinType.Light);

            HmiSkinner.Apply(pnlConfig, SkinType.Light);
            HmiSkinner.Apply(lbUploadCfg, SkinType.Light);
            HmiSkinner.Apply(lbDownloadCfg, SkinType.Light);
            HmiSkinner.Apply(btUploadCfg, SkinType.Light);
            HmiSkinner.Apply(btDownloadCfg, SkinType.Light);

            HmiSkinner.Apply(pnlStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(lbStatusValSmall, SkinType.Light);
            
            HmiSkinner.Apply(btCancelOrDone, SkinType.Regular);
        }

        /// <summary>
        /// The single entry point for redrawing. It is called from click handlers, module events,
        /// tag changes and the timer's thread-pool callback, so it first moves onto the UI thread.
        /// The missing-drive check comes before the operation switch, so a detach during any
        /// operation shows the insert-drive view while the operation fields are kept.
        /// </summary>
        private void updateControls() {

            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(updateControls));
                return;
            }

            if(!usbPresent) {
                showDefaultScreen(false);
                return;
            }

            switch (currentOperation) {
                case Operation.DASDownload:
                    updateDASControls();
                    break;
                case Operation.FirmwareCheck:
                case Operation.FirmwareUpgrade:
                    updateFirmwareUpdateControls();
                    break;

                case Operation.ConfigDownload:
                case Operation.ConfigUpload:
                    updateCfgUploadDownloadControls();
                    break;

                case Operation.Done:
                case Operation.None:
                    showDefaultScreen(true);
                    break; 

                // Cancel is set by the Cancelled branches right after they show the default view.
                // Leaving the screen untouched here keeps that view until the next button click
                // sets a new operation.
                case Operation.Cancel:
                default:
                    break;
            }
        }

        /// <summary>
        /// The parameter hides the usbPresent field, so the callers decide which branch runs. In
        /// the present branch, Check is enabled only when an update newer than the running version
        /// is available on usbDi. Upload is enabled only when a matching config file is there.
        /// Install is always disabled, because only the UpdateValidated render enables it.
        /// </summary>
        private void showDefaultScreen(bool usbPresent) {

            if (usbPresent) {

                pnlDAS.Show();
                pnlUpdate.Show();
                pnlConfig.Show();

                lbStatusVal.Visible = true;
                lbStatusValSmall.Visible = false;

                btDownloadDAS.Enabled = true;
                btCheckUpdate.Enabled = FirmwareUpdate.IsFirmwareUpdateAvailable(usbDi, Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel, Configuration.Instance.Version);
                btInstallUpdate.Enabled = false;

                btDownloadCfg.Enabled = true;

                btUploadCfg.Enabled = ConfigUploadDownload.IsConfigFileAvailable(usbDi, Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel);
                lbStatusVal.Text = Localizer.GetRequiredString("UsbDriveDetected");

                btCancelOrDone.Enabled = false;
                this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
            }
            else {
                
                pnlDAS.Show();
                pnlUpdate.Show();
                pnlConfig.Show();

                lbStatusVal.Visible = true;
                lbStatusValSmall.Visible = false;

                btDownloadDAS.Enabled = false;
                btCheckUpdate.Enabled = false;
                btInstallUpdate.Enabled = false;
                btUploadCfg.Enabled = false;
                btDownloadCfg.Enabled = false;
                
                lbStatusVal.Text = Localizer.GetRequiredString("UsbInsertDrive");

                btCancelOrDone.Enabled = false;
                this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
            }
        }

        /// <summary>
        /// Shows only the DAS panel and follows the DAS state tag as a string. A value not listed
        /// below leaves the buttons and text unchanged. Right after the Start click, the tag may
        /// still read "IDLE" until the DAS responds, so the shared button briefly offers Done.
        /// </summary>
        private void updateDASControls() {
            pnlDAS.Show();
            pnlUpdate.Hide();
            pnlConfig.Hide();

            lbStatusVal.Visible = true;
            lbStatusValSmall.Visible = false;

            // nextOperation is not read here, so after a cancel this view follows whatever state
            // the DAS reports next.
            switch (dasStateTag.ValueStr) {
                case "IDLE":
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    break;
                case "UPLOADING":
                    btDownloadDAS.Enabled = false;
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = "DOWNLOAD IN PROGRESS...";
                    break;
                case "SUCCESS":
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = "DOWNLOAD SUCCESS";
                    break;
                case "FAILED":
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = "DOWNLOAD FAILED";
                    break;
                case "NO_ROOM":
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    btCancelOrDone.Enabled = true;
                    lbStatusVal.Text = "INSUFFICIENT DISK SPACE";
                    break;
            }           
        }
        
        /// <summary>
        /// Shows only the firmware panel and the smaller status label, and renders firmwareState.
        /// In the check and install states, a pending cancel keeps the "Cancelling..." text set by
        /// btCancelOrDone_Click instead of replacing it.
        /// </summary>
        private void updateFirmwareUpdateControls() {
            pnlDAS.Hide();
            pnlUpdate.Show();
            pnlConfig.Hide();

            lbStatusVal.Visible = false;
            lbStatusValSmall.Visible = true;

            switch (firmwareState) {
                case FirmwareUpdateState.ValidatingLatestUpdate:
                    if (nextOperation != Operation.Cancel) {
                        this.lbStatusValSmall.Text = Localizer.GetRequiredString("FirmwareValidatingFile");
                    }
                    this.btCheckUpdate.Enabled = false;
                    this.btInstallUpdate.Enabled = false;
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    this.btCancelOrDone.Enabled = true;
                    break;
                case FirmwareUpdateState.NoUpdateFound:
                    {
                        if (nextOperation != Operation.Cancel) {
                            this.lbStatusValSmall.Text = Localizer.GetRequiredString("FirmwareNoUpdateFound");
                        }
                        this.btCheckUpdate.Enabled = false;
                        this.btInstallUpdate.Enabled = false;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                        this.btCancelOrDone.Enabled = true;
                    }
                    break;
                case FirmwareUpdateState.UpdateInvalid:
                    {
                        if (nextOperation != Operation.Cancel) {
                            this.lbStatusValSmall.Text = String.Format("Firmware file {0} is invalid", firmwareFile);
                        }
                        this.btCheckUpdate.Enabled = false;
                        this.btInstallUpdate.Enabled = false;
                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    }
                    break;
                case FirmwareUpdateState.UpdateValidated:
                    {
                        if (nextOperation != Operation.Cancel) {
                            this.lbStatusValSmall.Text = String.Format(Localizer.GetRequiredString("FirmwareVersionIsAvailable"), firmwareVersion);
                        }
                        this.btCheckUpdate.Enabled = false;
                        this.btInstallUpdate.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                        this.btCancelOrDone.Enabled = true;
                    }
                    break;
                // During the install the shared button is disabled, so the update cannot be
                // cancelled from this screen. The timer re-renders the view while it runs.
                case FirmwareUpdateState.PerformingFirmwareUpdate:
                    {
                        if (nextOperation != Operation.Cancel) {
                            if (this.firmwareUpdateProgressTimer == null) {
                                // The first tick fires after 5000 ms and later ticks every 3000
                                // ms, with no state object. Each tick calls updateControls from a
                                // thread-pool thread.
                                this.firmwareUpdateProgressTimer = new System.Threading.Timer(new TimerCallback(OnFirmwareUpdateProgressTimer), null, 5000, 3000);
                            }
                            this.lbStatusValSmall.Text = String.Format("Updating Firmware. Please Wait...");
                        }
                        this.btCheckUpdate.Enabled = false;
                        this.btInstallUpdate.Enabled = false;

                        this.btCancelOrDone.Enabled = false;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    }
                    break;
                case FirmwareUpdateState.FirmwareUpdateComplete:
                    {
                        this.lbStatusValSmall.Text = String.Format("Firmware update complete. Recycle power to complete installation");
                        this.btCheckUpdate.Enabled = false;
                        this.btInstallUpdate.Enabled = false;

                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    }
                    break;
                // A failed install keeps the button labelled Cancel, so pressing it goes through
                // the FirmwareUpgrade cancel path, which returns to the default view.
                case FirmwareUpdateState.Failed:
                    {
                        this.lbStatusValSmall.Text = String.Format("Firmware update failed.");
                        this.btCheckUpdate.Enabled = false;
                        this.btInstallUpdate.Enabled = false;

                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel");
                    }
                    break;
                case FirmwareUpdateState.Cancelled:
                    {
                        // The Cancelled result is consumed here. The state goes back to Idle, and
                        // currentOperation becomes Cancel so later renders leave the default view
                        // alone. Drive presence is checked again on disk, which also refreshes
                        // usbDi.
                        firmwareState = FirmwareUpdateState.Idle;
                        currentOperation = Operation.Cancel;
                        nextOperation = Operation.None;
                        showDefaultScreen(isUsbDrivePresent());
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows only the config panel and renders cfgUploadDownloadState. Success and Failed use
        /// currentOperation to choose between download and upload wording. Every finished state
        /// offers Done, and every running state offers Cancel.
        /// </summary>
        private void updateCfgUploadDownloadControls() {
            pnlDAS.Hide();
            pnlUpdate.Hide();
            pnlConfig.Show();

            lbStatusVal.Visible = false;
            lbStatusValSmall.Visible = true;

            switch (cfgUploadDownloadState) {
                case ConfigUploadDownloadState.Downloading: {
                    this.lbStatusValSmall.Text = Localizer.GetRequiredString("DownloadingConfig") + ". " + Localizer.GetRequiredString("PleaseWait");
                    this.btDownloadCfg.Enabled = false;
                    this.btUploadCfg.Enabled = false;

                    this.btCancelOrDone.Enabled = true;
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel"); 
                    break;
                }
                case ConfigUploadDownloadState.SearchingForConfigFile: {                    
                    this.lbStatusValSmall.Text = Localizer.GetRequiredString("ValidatingConfigFile") + ". " + Localizer.GetRequiredString("PleaseWait");
                    this.btDownloadCfg.Enabled = false;
                    this.btUploadCfg.Enabled = false;

                    this.btCancelOrDone.Enabled = true;
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel"); 
                    break;
                }
                case ConfigUploadDownloadState.Uploading: {                    
                    this.lbStatusValSmall.Text = Localizer.GetRequiredString("UploadingConfigFile") + ". " + Localizer.GetRequiredString("PleaseWait");
                    this.btDownloadCfg.Enabled = false;
                    this.btUploadCfg.Enabled = false;

                    this.btCancelOrDone.Enabled = true;
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Cancel"); 
                    break;
                }
                // Success always reaches one of the two branches, because only the config clicks
                // move the state out of Idle, and both set currentOperation to ConfigDownload or
                // ConfigUpload.
                case ConfigUploadDownloadState.Success: {
                    if (currentOperation == Operation.ConfigDownload) {
                        this.lbStatusValSmall.Text = Localizer.GetRequiredString("DownloadSuccessful") + " - " + Path.GetFileName(cfgUploadDownloadFile); 
                        this.btDownloadCfg.Enabled = false;
                        this.btUploadCfg.Enabled = false;

                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                        break;
                    }
                    else if (currentOperation == Operation.ConfigUpload) {
                        this.lbStatusValSmall.Text = Localizer.GetRequiredString("UploadSuccessful") + " - " + Path.GetFileName(cfgUploadDownloadFile); 
                        this.btDownloadCfg.Enabled = false;
                        this.btUploadCfg.Enabled = false;

                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                        break;
                    }
                    break;
                }
                case ConfigUploadDownloadState.FailedNoConfigFileFound: {                    
                    this.lbStatusValSmall.Text = Localizer.GetRequiredString("UploadFailed") + " - " + Localizer.GetRequiredString("NoValidFileFound"); 
                    this.btDownloadCfg.Enabled = false;
                    this.btUploadCfg.Enabled = false;

                    this.btCancelOrDone.Enabled = true;
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    break;
                }
                case ConfigUploadDownloadState.Failed: {
                    if (currentOperation == Operation.ConfigDownload) {
                        this.lbStatusValSmall.Text = Localizer.GetRequiredString("DownloadFailed") + " - " + cfgUploadDownloadFile; 
                        this.btDownloadCfg.Enabled = false;
                        this.btUploadCfg.Enabled = false;

                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                        break;
                    }
                    else if (currentOperation == Operation.ConfigUpload) {
                        this.lbStatusValSmall.Text = Localizer.GetRequiredString("UploadFailed") + " - " + cfgUploadDownloadFile;
                        this.btDownloadCfg.Enabled = false;
                        this.btUploadCfg.Enabled = false;

                        this.btCancelOrDone.Enabled = true;
                        this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                        break;
                    }
                    break;
                }
                // Consumed like the firmware Cancelled state: the state returns to Idle and the
                // Cancel operation holds the default view.
                case ConfigUploadDownloadState.Cancelled: {
                    cfgUploadDownloadState = ConfigUploadDownloadState.Idle;
                    currentOperation = Operation.Cancel;
                    nextOperation = Operation.None;
                    showDefaultScreen(isUsbDrivePresent());
                    break;
                }
                case ConfigUploadDownloadState.Idle: {
                    break;
                }
                default: {
                    this.btCancelOrDone.Text = Localizer.GetRequiredString("Done");
                    break;
                }
            }
        }

        /// <summary>
        /// Looks for a directory named exactly "USB Storage" in the parent of
        /// Configuration.UsbFolder. The name match is case-sensitive. When it finds one, it stores
        /// that directory in usbDi as a side effect before returning true.
        /// </summary>
        private bool isUsbDrivePresent() {
            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(Configuration.UsbFolder));
            foreach (DirectoryInfo subdi in di.GetDirectories()) {
                    if ("USB Storage".Equals(subdi.Name)) {
                        usbDi = subdi;
                        return true;
                    }
                }
            return false;
        }

        /// <summary>
        /// Starts the download only by writing the command tag. Later views come from
        /// OnDASState_Changed as the DAS reports its state.
        /// </summary>
        private void btDownloadDAS_Click(object sender, EventArgs e)
        {
            currentOperation = Operation.DASDownload;
            dasCmdTag.ValueStr = "UPLOAD";
            updateControls();
        }

        /// <summary>
        /// firmwareState is set before the search starts, so a completion event raised during or
        /// after the call is not overwritten by the Validating state. The result arrives in
        /// OnFirmwareUpdate_Found.
        /// </summary>
        private void btCheckFW_Click(object sender, EventArgs e)
        {
            currentOperation = Operation.FirmwareCheck;
            nextOperation = Operation.FirmwareUpgrade;            
            firmwareState = FirmwareUpdateState.ValidatingLatestUpdate;
            fwUpdateModule.GetMostRecentFirmwareVersion(usbDi, Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel, Configuration.Instance.Version);
            updateControls();
        }

        /// <summary>
        /// Three checks guard the install, and enoughSpace carries the result of all of them:
        /// enough disk space, then the version comparison, which may ask a question. Only when
        /// every check passes does the update start on the module.
        /// </summary>
        private void btInstallFW_Click(object sender, EventArgs e)
        {
            // Make sure there is enough space
            ulong totalBytesAvailable, freeBytesAvailable, totalNumberOfFreeBytes;
            Shell.Service.Platform.GetDiskFreeSpace(Configuration.RootFolder, out freeBytesAvailable, out totalBytesAvailable, out totalNumberOfFreeBytes);
            FileInfo updateFile = new FileInfo(this.firmwareFile);
            // Example: a 30 MB firmware file needs 120 MB free under Configuration.RootFolder.
            ulong updateSizeInBytes = (ulong)updateFile.Length * 4;   // 4x the size should account for extracting the files to temp, then reading and writing again to Hard Disk
            bool enoughSpace;
            if (updateSizeInBytes > freeBytesAvailable) {
                enoughSpace = false;
                // Dividing by 1024 twice gives whole megabytes, with any remainder dropped. In the
                // example, with 100 MB free, the message reports 120 and 100.
                int updateSize = (int)(updateSizeInBytes / 1024 / 1024);
                int bytesAvailable = (int)(freeBytesAvailable / 1024 / 1024);
                Shell.ShowMessageBox(Localizer.GetRequiredString("DiskSpaceShortageTitle"), String.Format(Localizer.GetRequiredString("DiskSpaceShortageMessage"), updateSize, bytesAvailable), MessageBoxButtons.OK, true);
            }
            else {
                enoughSpace = true;
            }

            // Ask if we should continue even if it's the same version or a downgrade
            if (enoughSpace) {
                // A newer version proceeds, and an equal version asks whether to reinstall. An
                // older version stops the install with no message.
                int versionCompare = FirmwareUpdate.CompareApplicationVersion(this.firmwareVersion, Configuration.Instance.Version);
                if (versionCompare > 0) {
                    enoughSpace = true;
                }
                else if (versionCompare == 0) {
                    DialogResult result = Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmReinstallTitle"), String.Format(Localizer.GetRequiredString("ConfirmReinstallMessage"), Configuration.Instance.Version), MessageBoxButtons.YesNo, true);
                    enoughSpace = (result == DialogResult.Yes);
                }
                else {
                    enoughSpace = false;
                }
            }

            // Only proceed if all of the pre-checks pass
            if (enoughSpace) {
                currentOperation = Operation.FirmwareUpgrade;
                nextOperation = Operation.Done;
                // Setting the install state before starting the module makes the next render start
                // the progress timer.
                firmwareState = FirmwareUpdateState.PerformingFirmwareUpdate;
                fwUpdateModule.PerformFirmwareUpdateFromUSB(Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel, firmwareFile, Shell.Service.Tags);
                updateControls();
            }
        }

        /// <summary>
        /// An upload has two stages. This click starts only the search for the newest matching
        /// config file. cfgUploadDownload_OnLatestUploadConfigFileFound then starts the actual
        /// upload.
        /// </summary>
        private void btUploadCfg_Click(object sender, EventArgs e) {
            this.currentOperation = Operation.ConfigUpload;
            this.nextOperation = Operation.Done;
            this.cfgUploadDownloadState = ConfigUploadDownloadState.SearchingForConfigFile;
            this.cfgUploadDownloadModule.StartFindMostRecentConfigFile(usbDi, Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel);
            updateControls();
        }

        /// <summary>
        /// Downloads the device configuration to the USB drive. The module receives the part
        /// number, family, model and the tags manager, and reports back through
        /// cfgUploadDownload_OnDownloadConfigComplete.
        /// </summary>
        private void btDownloadCfg_Click(object sender, EventArgs e) {
            currentOperation = Operation.ConfigDownload;
            this.nextOperation = Operation.Done;
            this.cfgUploadDownloadState = ConfigUploadDownloadState.Downloading;
            cfgUploadDownloadModule.StartDownload(usbDi, Configuration.Instance.PartNumber, Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel, Shell.TagsManager);
            updateControls();
        }

        /// <summary>
        /// The one button serves as Done or Cancel, depending on its current text. Text that
        /// matches neither localized string does nothing.
        /// </summary>
        private void btCancelOrDone_Click(object sender, EventArgs e) {
            bool done = btCancelOrDone.Text == Localizer.GetRequiredString("Done");
            bool cancel = btCancelOrDone.Text == Localizer.GetRequiredString("Cancel");

            if (done) {
                // Putting both DAS tags back to their resting values means the next visit starts
                // from "IDLE" with no leftover command.
                if (currentOperation == Operation.DASDownload) {
                    dasCmdTag.ValueStr = "NONE";
                    dasStateTag.ValueStr = "IDLE";
                }
                currentOperation = Operation.Done;
                nextOperation = Operation.None;
                updateControls();
            }
            else if (cancel) {

                switch (currentOperation) {

                    // Writes the cancel request to the DAS. The view stays in the DAS panel, and
                    // the state tag changes decide what comes next.
                    case Operation.DASDownload:
                        dasCmdTag.ValueStr = "CANCEL";
                        this.nextOperation = Operation.Cancel;
                        updateControls();
                        break;

                    // Asks the module to stop the search whatever the state. While validating, the
                    // view waits for the Cancelled result, which leads back to the default view. A
                    // search that has already finished returns to the default view at once,
                    // because currentOperation becomes None.
                    case Operation.FirmwareCheck: {
                        fwUpdateModule.CancelFindLatestFirmware();                        

                        switch (this.firmwareState) {
                            case FirmwareUpdateState.ValidatingLatestUpdate:
                                this.nextOperation = Operation.Cancel;
                                this.lbStatusValSmall.Text = String.Format("Cancelling firmware check. Please wait...");
                                break;
                            case FirmwareUpdateState.NoUpdateFound:
                            case FirmwareUpdateState.UpdateValidated:
                            case FirmwareUpdateState.UpdateInvalid:
                                this.currentOperation = Operation.None;
                                this.nextOperation = Operation.None;
                                break;
                            case FirmwareUpdateState.Cancelled:
                                this.nextOperation = Operation.None;
                                break;
                            default:
                                currentOperation = Operation.None;
                                nextOperation = Operation.None;
                                break;
                        }
                        updateControls();
                    }
                    break;

                    // An install that has already finished or failed returns to the default view
                    // at once. A running install waits for the module's Cancelled result.
                    case Operation.FirmwareUpgrade: {
                        fwUpdateModule.CancelFirmwareUpdate();

                        switch (this.firmwareState) {
                            case FirmwareUpdateState.PerformingFirmwareUpdate:
                                this.nextOperation = Operation.Cancel;
                                this.lbStatusValSmall.Text = String.Format("Cancelling firmware update. Please wait...");
                                break;
                            case FirmwareUpdateState.FirmwareUpdateComplete:
                            case FirmwareUpdateState.Failed:
                                this.currentOperation = Operation.None;
                                this.nextOperation = Operation.None;
                                break;
                            default:
                                currentOperation = Operation.None;
                                nextOperation = Operation.None;
                                break;
                        }
                        updateControls();
                    }
                    break;

                    // Unlike the firmware cases, this branch does not call updateControls. The
                    // view changes only when the module's completion event or another tag event
                    // triggers a render.
                    case Operation.ConfigDownload: {
                        cfgUploadDownloadModule.CancelDownload();
                        switch (this.cfgUploadDownloadState) {
                            case ConfigUploadDownloadState.Downloading: {
                                this.nextOperation = Operation.Cancel; 
                                this.lbStatusValSmall.Text = String.Format("Cancelling config download. Please wait...");
                                break;
                            }
                            case ConfigUploadDownloadState.FailedNoConfigFileFound: {
                                break;
                            }
                            case ConfigUploadDownloadState.Success: {
                                this.nextOperation = Operation.None;
                                this.currentOperation = Operation.None;
                                break;
                            }
                            case ConfigUploadDownloadState.Failed: {
                                this.nextOperation = Operation.None;
                                this.currentOperation = Operation.None;
                                break;
                            }
                        }
                        break;                            
                    }

                    // Both cancel calls are made because the upload may still be searching for a
                    // file or may already be copying it. As with the download, no render is
                    // triggered here.
                    case Operation.ConfigUpload: {
                        cfgUploadDownloadModule.CancelFindLatestConfigFile();
                        cfgUploadDownloadModule.CancelUpload();

                        switch (cfgUploadDownloadState) {
                            case ConfigUploadDownloadState.SearchingForConfigFile: {
                                this.nextOperation = Operation.Cancel;
                                this.lbStatusValSmall.Text = String.Format("Cancelling config upload. Please wait...");
                                break;
                            }
                            case ConfigUploadDownloadState.FailedNoConfigFileFound: {
                                break;
                            }
                            case ConfigUploadDownloadState.Uploading: {
                                this.nextOperation = Operation.Cancel;
                                this.lbStatusValSmall.Text = String.Format("Cancelling config upload. Please wait...");
                                break;
                            }
                            case ConfigUploadDownloadState.Success: {
                                this.nextOperation = Operation.None;
                                this.currentOperation = Operation.None;
                                break;
                            }
                            case ConfigUploadDownloadState.Failed: {
                                this.nextOperation = Operation.None;
                                this.currentOperation = Operation.None;
                                break;
                            }
                        }
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Any DAS state other than "UPLOADING" puts the command tag back to "NONE", so the
        /// "UPLOAD" or "CANCEL" command is not left set once the DAS has answered.
        /// </summary>
        private void OnDASState_Changed(object sender, TagEventArgs e) {
            if (!"UPLOADING".Equals(dasStateTag.ValueStr)) {
                dasCmdTag.ValueStr = "NONE";
            }
            updateControls();
        }

        // This is the handler when the USB Notification handler generates USB device connect/disconnects
        private void OnUsbMon_Notification(object sender, DeviceNotificationArgs e) {

            // If the device that changed is the USB Storage Device
            if ("USB Storage".Equals(e.DeviceName)) {

                // If the device was just attached
                if (e.DeviceAttached) {

                    // Make sure the USB drive is mounted and readable.  
                    // I found that the CEBUS driver notifies then mounts and when trying a directory read, sometimes it was not ready
                    try {

                        // Make sure the USB drive is mounted
                        usbDi = new DirectoryInfo(Configuration.UsbFolder);
                        // Only the DirectoryInfo construction is inside the try. If it throws, the
                        // drive is treated as absent.
                        usbPresent = true;

                    } catch {
                        usbPresent = false;
                    }
                }
                // Else it just removed
                else {
                    usbPresent = false;
                }
                // Both attach and detach of the storage device re-render. Notifications for any
                // other device name are ignored.
                updateControls();
            }
        }

        /// <summary>
        /// Advances the shared counter first, then returns "Please Wait" with that many dots. From
        /// the starting value 3, successive calls give one, two, three, then one dot again. A
        /// counter outside 1 to 3 gives an empty string.
        /// </summary>
        private string getPleaseWaitString() {
            string pleaseWaitText = "";
            int dots = getNumDots();

            switch (dots)
            {
                case 1:
                    pleaseWaitText = "Please Wait.";
                    break;
                case 2:
                    pleaseWaitText = "Please Wait..";
                    break;
                case 3:
                    pleaseWaitText = "Please Wait...";
                    break;
            }
            return pleaseWaitText;
        }
        private int getNumDots() {
            switch (numDots) {
                case 1:
                    numDots = 2;
                    break;
                case 2:
                    numDots = 3;
                    break;
                case 3:
                    numDots = 1;
                    break;
                default:
                    break;
            }
            return numDots;
        }

        /// <summary>
        /// Runs on a thread-pool thread, and updateControls moves to the UI thread itself. Ticks
        /// re-render only while the install is running and no cancel is pending. Any other tick
        /// clears the stored reference.
        /// </summary>
        private void OnFirmwareUpdateProgressTimer(object t) {
            // Update the progress
            if (this.firmwareState == FirmwareUpdateState.PerformingFirmwareUpdate
                && this.nextOperation != Operation.Cancel) {
                updateControls();    
            }
            // Cleanup the timer when we leave updating firmware state
            else {
                this.firmwareUpdateProgressTimer = null;
            }
        }

        /// <summary>
        /// Any change to a firmware progress tag re-renders from the cached firmwareState.
        /// </summary>
        private void OnTagValueChange_FirmwareUpdateTags(object sender, TagEventArgs e) {
            updateControls();
        }

        /// <summary>
        /// Maps the search result to a screen state. Success and FileInvalid keep the file and
        /// version for the Install step or the error text. DirectoryNotFound clears both. Any
        /// result not listed is treated as an invalid update.
        /// </summary>
        private void OnFirmwareUpdate_Found(object sender, FirmwareUpdate.FirmwareUpdateEventArgs e){
            switch (e.Result) {
                case FirmwareUpdate.Result.Cancelled:
                    this.firmwareState = FirmwareUpdateState.Cancelled;
                    break;
                case FirmwareUpdate.Result.Success:
                    this.firmwareState = FirmwareUpdateState.UpdateValidated;
                    this.firmwareFile = e.FileName;
                    this.firmwareVersion = e.Version;
                    break;
                case FirmwareUpdate.Result.DirectoryNotFound:
                    this.firmwareState = FirmwareUpdateState.NoUpdateFound;
                    this.firmwareFile = "";
                    this.firmwareVersion = "";
                    break;
                case FirmwareUpdate.Result.FileInvalid:
                    this.firmwareState = FirmwareUpdateState.UpdateInvalid;
                    this.firmwareFile = e.FileName;
                    this.firmwareVersion = e.Version;
                    break;
                default:
                    this.firmwareState = FirmwareUpdateState.UpdateInvalid;
                    this.firmwareFile = e.FileName;
                    this.firmwareVersion = e.Version;
                    break;
            }
            updateControls();
        }
        /// <summary>
        /// Cancelled leads back to the default view through the renderer. Success shows the
        /// power-cycle message with Done. Every other result counts as a failure.
        /// </summary>
        private void OnFirmwareUpdate_Done(object sender, FirmwareUpdate.FirmwareUpdateEventArgs e) {
            if (e.Result == FirmwareUpdate.Result.Cancelled) {
                this.firmwareFile = e.Version;
                this.firmwareState = FirmwareUpdateState.Cancelled;
            }
            else if(e.Result == FirmwareUpdate.Result.Success) {
                this.firmwareVersion = e.Version;
                this.firmwareState = FirmwareUpdateState.FirmwareUpdateComplete;
            }
            else {
                this.firmwareVersion = e.Version;
                this.firmwareState = FirmwareUpdateState.Failed;
            }

            updateControls();
        }

        /// <summary>
        /// Success stores the written file name for the status text. The listed failure results map
        /// to Failed. A result not listed here leaves the state unchanged and only re-renders.
        /// </summary>
        private void cfgUploadDownload_OnDownloadConfigComplete(object sender, ConfigUploadDownload.ConfigDownloadUploadEventArgs e) {
            if (e.Result == ConfigUploadDownload.Result.SUCCESS) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Success;
                cfgUploadDownloadFile = e.FileName;
            }
            else if (e.Result == ConfigUploadDownload.Result.FAILED_UNKNOWN
                    || e.Result == ConfigUploadDownload.Result.DOWNLOAD_FAILED_ZIPPING_FILES
                    || e.Result == ConfigUploadDownload.Result.DOWNLOAD_FAILED_ADDING_HEADER
                    || e.Result == ConfigUploadDownload.Result.DOWNLOAD_FAILED_COPYING_FILES
                    || e.Result == ConfigUploadDownload.Result.DOWNLOAD_FAILED_VALIDATION
                    || e.Result == ConfigUploadDownload.Result.DOWNLOAD_FAILED_DELETING_FILES) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Failed;
            }
            else if (e.Result == ConfigUploadDownload.Result.CANCELLED) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Cancelled;
            }
            
            updateControls();
        }

        /// <summary>
        /// A found file moves straight into the upload stage. The state is set to Uploading before
        /// StartUpload runs, so a completion event from the upload is not overwritten. An empty
        /// search gives its own "no valid file" view.
        /// </summary>
        private void cfgUploadDownload_OnLatestUploadConfigFileFound(object sender, ConfigUploadDownload.ConfigDownloadUploadEventArgs e) {
            if (e.Result == ConfigUploadDownload.Result.SUCCESS) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Uploading;
                this.cfgUploadDownloadModule.StartUpload(Configuration.Instance.InstrumentFamily, Configuration.Instance.InstrumentModel, e.FileName);
            }
            else if (e.Result == ConfigUploadDownload.Result.UPLOAD_FAILED_NO_VALID_CONFIG_FILES) {
                this.cfgUploadDownloadState = ConfigUploadDownloadState.FailedNoConfigFileFound;
            }
            else if (e.Result == ConfigUploadDownload.Result.UPLOAD_FAILED_CONFIG_FILE_VALIDATION) {
                this.cfgUploadDownloadState = ConfigUploadDownloadState.Failed;
            }
            else if (e.Result == ConfigUploadDownload.Result.CANCELLED) {
                this.cfgUploadDownloadState = ConfigUploadDownloadState.Cancelled;
            }
            updateControls();
        }

        /// <summary>
        /// Maps the upload result the same way as the download one. Success records the uploaded
        /// file name, and results not listed leave the state as it was.
        /// </summary>
        private void cfgUploadDownload_OnUploadConfigComplete(object sender, ConfigUploadDownload.ConfigDownloadUploadEventArgs e) {
            if (e.Result == ConfigUploadDownload.Result.SUCCESS) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Success;
                cfgUploadDownloadFile = e.FileName;
            }
            else if (e.Result == ConfigUploadDownload.Result.FAILED_UNKNOWN
                    || e.Result == ConfigUploadDownload.Result.UPLOAD_FAILED_COPYING_FILE
                    || e.Result == ConfigUploadDownload.Result.UPLOAD_FAILED_CONFIG_FILE_VALIDATION) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Failed;
            }
            else if (e.Result == ConfigUploadDownload.Result.CANCELLED) {
                cfgUploadDownloadState = ConfigUploadDownloadState.Cancelled;
            }

            updateControls();
        }

        /// <summary>
        /// Disposes the designer component container when there is one, then lets the base class
        /// dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlUpdate;
        private HmiLabel lbUpdateFW;
        private HmiRoundPanel pnlConfig;
        private HmiButton btDownloadCfg;
        private HmiButton btUploadCfg;
        private HmiLabel lbUploadCfg;
        private HmiLabel lbDownloadCfg;
        private HmiButton btCheckUpdate;
        private HmiRoundPanel pnlDAS;
        private HmiButton btDownloadDAS;
        private HmiLabel lbDownloadDAS;
        private HmiLabel lbStatus;
        private HmiRoundPanel pnlStatus;
        /// <summary>
        /// lbStatusVal (16 pt) and lbStatusValSmall (14 pt) occupy the same spot in the status
        /// panel. The default and DAS views show the larger label, and the firmware and config
        /// views show the smaller one. The renderers switch which one is visible.
        /// </summary>
        private HmiLabel lbStatusVal;
        private HmiButton btInstallUpdate;
        private HmiButton btCancelOrDone;
        private HmiLabel lbStatusValSmall;

        /// <summary>
        /// Creates and positions the panels, labels and buttons, and wires the click handlers.
        /// Layout is suspended while the controls are built and resumed at the end. OnInitialize
        /// later replaces the fixed captions set here with localized strings.
        /// </summary>
        private void InitializeComponent() {
            this.pnlUpdate = new HmiRoundPanel();
            this.btInstallUpdate = new HmiButton();
            this.btCheckUpdate = new HmiButton();
            this.lbUpdateFW = new HmiLabel();
            this.pnlConfig = new HmiRoundPanel();
            this.lbUploadCfg = new HmiLabel();
            this.lbDownloadCfg = new HmiLabel();
            this.btUploadCfg = new HmiButton();
            this.btDownloadCfg = new HmiButton();
            this.pnlDAS = new HmiRoundPanel();
            this.btDownloadDAS = new HmiButton();
            this.lbDownloadDAS = new HmiLabel();
            this.btCancelOrDone = new HmiButton();
            this.lbStatus = new HmiLabel();
            this.pnlStatus = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatusValSmall = new HmiLabel();
            this.pnlUpdate.SuspendLayout();
            this.pnlConfig.SuspendLayout();
            this.pnlDAS.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUpdate
            // 
            this.pnlUpdate.BorderColor = System.Drawing.Color.Black;
            this.pnlUpdate.Controls.Add(this.btInstallUpdate);
            this.pnlUpdate.Controls.Add(this.btCheckUpdate);
            this.pnlUpdate.Controls.Add(this.lbUpdateFW);
            this.pnlUpdate.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlUpdate.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlUpdate.Location = new System.Drawing.Point(10, 82);
            this.pnlUpdate.Name = "pnlUpdate";
            this.pnlUpdate.Radius = 15;
            this.pnlUpdate.Size = new System.Drawing.Size(447, 71);
            // 
            // btInstallUpdate
            // 
            this.btInstallUpdate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btInstallUpdate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btInstallUpdate.DisabledColor = System.Drawing.Color.Empty;
            this.btInstallUpdate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btInstallUpdate.Location = new System.Drawing.Point(328, 9);
            this.btInstallUpdate.Name = "btInstallUpdate";
            this.btInstallUpdate.Size = new System.Drawing.Size(99, 54);
            this.btInstallUpdate.TabIndex = 7;
            this.btInstallUpdate.Text = "Install";
            this.btInstallUpdate.Click += new System.EventHandler(this.btInstallFW_Click);
            // 
            // btCheckUpdate
            // 
            this.btCheckUpdate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCheckUpdate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCheckUpdate.DisabledColor = System.Drawing.Color.Empty;
            this.btCheckUpdate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCheckUpdate.Location = new System.Drawing.Point(210, 9);
            this.btCheckUpdate.Name = "btCheckUpdate";
            this.btCheckUpdate.Size = new System.Drawing.Size(99, 54);
            this.btCheckUpdate.TabIndex = 2;
            this.btCheckUpdate.Text = "Check";
            this.btCheckUpdate.Click += new System.EventHandler(this.btCheckFW_Click);
            // 
            // lbUpdateFW
            // 
            this.lbUpdateFW.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbUpdateFW.BackColor = System.Drawing.Color.Transparent;
            this.lbUpdateFW.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbUpdateFW.Location = new System.Drawing.Point(15, 6);
            this.lbUpdateFW.Name = "lbUpdateFW";
            this.lbUpdateFW.Size = new System.Drawing.Size(170, 58);
            this.lbUpdateFW.Text = "Update Firmware";
            this.lbUpdateFW.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbUpdateFW.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlConfig
            // 
            this.pnlConfig.Controls.Add(this.lbUploadCfg);
            this.pnlConfig.Controls.Add(this.lbDownloadCfg);
            this.pnlConfig.Controls.Add(this.btUploadCfg);
            this.pnlConfig.Controls.Add(this.btDownloadCfg);
            this.pnlConfig.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.pnlConfig.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.pnlConfig.Location = new System.Drawing.Point(10, 161);
            this.pnlConfig.Name = "pnlConfig";
            this.pnlConfig.Radius = 15;
            this.pnlConfig.Size = new System.Drawing.Size(447, 151);
            // 
            // lbUploadCfg
            // 
            this.lbUploadCfg.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbUploadCfg.BackColor = System.Drawing.Color.Transparent;
            this.lbUploadCfg.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbUploadCfg.Location = new System.Drawing.Point(15, 8);
            this.lbUploadCfg.Name = "lbUploadCfg";
            this.lbUploadCfg.Size = new System.Drawing.Size(294, 58);
            this.lbUploadCfg.Text = "Config Upload";
            this.lbUploadCfg.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbUploadCfg.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbDownloadCfg
            // 
            this.lbDownloadCfg.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDownloadCfg.BackColor = System.Drawing.Color.Transparent;
            this.lbDownloadCfg.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDownloadCfg.Location = new System.Drawing.Point(15, 83);
            this.lbDownloadCfg.Name = "lbDownloadCfg";
            this.lbDownloadCfg.Size = new System.Drawing.Size(294, 58);
            this.lbDownloadCfg.Text = "Download Config";
            this.lbDownloadCfg.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDownloadCfg.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btUploadCfg
            // 
            this.btUploadCfg.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btUploadCfg.DisabledBackColor = System.Drawing.Color.Empty;
            this.btUploadCfg.DisabledColor = System.Drawing.Color.Empty;
            this.btUploadCfg.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btUploadCfg.Location = new System.Drawing.Point(330, 10);
            this.btUploadCfg.Name = "btUploadCfg";
            this.btUploadCfg.Size = new System.Drawing.Size(99, 54);
            this.btUploadCfg.TabIndex = 1;
            this.btUploadCfg.Text = "Start";
            this.btUploadCfg.Click += new System.EventHandler(this.btUploadCfg_Click);
            // 
            // btDownloadCfg
            // 
            this.btDownloadCfg.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDownloadCfg.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDownloadCfg.DisabledColor = System.Drawing.Color.Empty;
            this.btDownloadCfg.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDownloadCfg.Location = new System.Drawing.Point(330, 85);
            this.btDownloadCfg.Name = "btDownloadCfg";
            this.btDownloadCfg.Size = new System.Drawing.Size(99, 54);
            this.btDownloadCfg.TabIndex = 0;
            this.btDownloadCfg.Text = "Start";
            this.btDownloadCfg.Click += new System.EventHandler(this.btDownloadCfg_Click);
            // 
            // pnlDAS
            // 
            this.pnlDAS.BorderColor = System.Drawing.Color.Black;
            this.pnlDAS.Controls.Add(this.btDownloadDAS);
            this.pnlDAS.Controls.Add(this.lbDownloadDAS);
            this.pnlDAS.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlDAS.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlDAS.Location = new System.Drawing.Point(10, 5);
            this.pnlDAS.Name = "pnlDAS";
            this.pnlDAS.Radius = 15;
            this.pnlDAS.Size = new System.Drawing.Size(447, 69);
            // 
            // btDownloadDAS
            // 
            this.btDownloadDAS.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDownloadDAS.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDownloadDAS.DisabledColor = System.Drawing.Color.Empty;
            this.btDownloadDAS.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDownloadDAS.Location = new System.Drawing.Point(330, 8);
            this.btDownloadDAS.Name = "btDownloadDAS";
            this.btDownloadDAS.Size = new System.Drawing.Size(99, 54);
            this.btDownloadDAS.TabIndex = 2;
            this.btDownloadDAS.Text = "Start";
            this.btDownloadDAS.Click += new System.EventHandler(this.btDownloadDAS_Click);
            // 
            // lbDownloadDAS
            // 
            this.lbDownloadDAS.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDownloadDAS.BackColor = System.Drawing.Color.Transparent;
            this.lbDownloadDAS.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDownloadDAS.Location = new System.Drawing.Point(15, 6);
            this.lbDownloadDAS.Name = "lbDownloadDAS";
            this.lbDownloadDAS.Size = new System.Drawing.Size(294, 58);
            this.lbDownloadDAS.Text = "Download DAS Data from Instrument";
            this.lbDownloadDAS.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDownloadDAS.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCancelOrDone
            // 
            this.btCancelOrDone.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCancelOrDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.DisabledColor = System.Drawing.Color.Empty;
            this.btCancelOrDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCancelOrDone.Location = new System.Drawing.Point(478, 328);
            this.btCancelOrDone.Name = "btCancelOrDone";
            this.btCancelOrDone.Size = new System.Drawing.Size(105, 54);
            this.btCancelOrDone.TabIndex = 3;
            this.btCancelOrDone.Text = "Cancel";
            this.btCancelOrDone.TextMarginLeft = 1;
            this.btCancelOrDone.TextMarginRight = 1;
            this.btCancelOrDone.Click += new System.EventHandler(this.btCancelOrDone_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(0, 5);
            this.lbStatus.MarginLeftRight = 0;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(115, 58);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderColor = System.Drawing.Color.Black;
            this.pnlStatus.Controls.Add(this.lbStatus);
            this.pnlStatus.Controls.Add(this.lbStatusVal);
            this.pnlStatus.Controls.Add(this.lbStatusValSmall);
            this.pnlStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStatus.Location = new System.Drawing.Point(10, 320);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Radius = 15;
            this.pnlStatus.Size = new System.Drawing.Size(447, 70);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(115, 1);
            this.lbStatusVal.MarginTopBottom = 0;
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(320, 68);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatusValSmall
            // 
            this.lbStatusValSmall.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusValSmall.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusValSmall.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStatusValSmall.Location = new System.Drawing.Point(115, 1);
            this.lbStatusValSmall.MarginTopBottom = 0;
            this.lbStatusValSmall.Name = "lbStatusValSmall";
            this.lbStatusValSmall.Size = new System.Drawing.Size(320, 68);
            this.lbStatusValSmall.Text = "Idle";
            this.lbStatusValSmall.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // UsbUtilityScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.btCancelOrDone);
            this.Controls.Add(this.pnlDAS);
            this.Controls.Add(this.pnlConfig);
            this.Controls.Add(this.pnlUpdate);
            this.Name = "UsbUtilityScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlUpdate.ResumeLayout(false);
            this.pnlConfig.ResumeLayout(false);
            this.pnlDAS.ResumeLayout(false);
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
