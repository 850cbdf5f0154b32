/*
 * Drives the remote software update screen through shared tags: button clicks write commands to a
 * control tag, and the screen redraws itself from a state tag. OnInitialize looks up all the tags
 * by name and must run before OnGotFocus, because focus handling only subscribes to tags that were
 * found. While the screen has focus, updates to the state and download percent tags call
 * updateControls. That method picks the info text, button labels, enabled flags and status text
 * for the current state string. OnLostFocus removes the same handlers that OnGotFocus added, so
 * each focus cycle subscribes once.
 */
using System;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class RemoteUpdateScreen : HmiScreen
    {
        /// <summary>
        /// Command tag shared with the update logic. It reads "NONE" when idle, and the buttons
        /// write "POLL", "DOWNLOAD" or "ABORT" to it.
        /// </summary>
        private TagEnum tagControl;
        /// <summary>
        /// State tag whose string value selects the branch in updateControls and gates the download
        /// button.
        /// </summary>
        private TagEnum tagState;
        /// <summary>
        /// Changes to this tag only trigger a redraw; updateControls does not read its value.
        /// </summary>
        private TagInt tagDownloadPercent;
        /// <summary>
        /// Version text placed into the upgrade-available and already-downloaded messages.
        /// </summary>
        private TagString tagAvailableVersion;
        private TagString tagCurrentVersion;
        /// <summary>
        /// Disk space tags, read only by the not-enough-space branch.
        /// </summary>
        private TagInt tagDiskSpaceNeeded;
        private TagInt tagDiskSpaceAvailable;

        /// <summary>
        /// The title goes to the base screen. Help title and text come from required localized
        /// strings, so a missing key fails while the screen is being built.
        /// </summary>
        public RemoteUpdateScreen(string title) : base(title)
        {
            InitializeComponent();

            // Runs after InitializeComponent, because it restyles the controls that method
            // creates.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("RemoteUpdateHelpTitle");
            HelpText = Localizer.GetRequiredString("RemoteUpdateHelp");
        }

        /// <summary>
        /// Each Invoke call re-enters this method on the UI thread and blocks the caller until it
        /// finishes. The other entry points use the same pattern.
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
            }
            else
            {
                try
                {
                    // Replaces the designer's fixed "Status:" caption with the localized word plus
                    // a colon.
                    lbStatus.Text = Localizer.GetRequiredString("Status")+":";                    

                    // The 'as' casts give null when a tag is missing or has another type. Every
                    // later use checks for null, except the state and version tags inside
                    // updateControls.
                    tagControl = Shell.TagsManager.FindByName("REMOTE_UPDATE_CONTROL") as TagEnum;
                    tagState = Shell.TagsManager.FindByName("REMOTE_UPDATE_STATE") as TagEnum;
                    tagDownloadPercent = Shell.TagsManager.FindByName("REMOTE_UPDATE_DOWNLOAD_PERCENT") as TagInt;
                    tagAvailableVersion = Shell.TagsManager.FindByName("REMOTE_UPDATE_VERSION") as TagString;
                    tagDiskSpaceNeeded = Shell.TagsManager.FindByName("REMOTE_UPDATE_REQUIRED_DISK_SPACE") as TagInt;
                    tagDiskSpaceAvailable = Shell.TagsManager.FindByName("SYSTEM_AVAILABLE_DISK_SPACE") as TagInt;
                    tagCurrentVersion = Shell.TagsManager.FindByName("PACKAGE_VERSION") as TagString;
                }
                catch (Exception ex)
                {
                    // Only the message is logged. The fields assigned before the failing lookup
                    // keep their values, and the rest stay null.
                    Shell.Log.Error(string.Format("Failed to initialize {0}: {1}", Title, ex.Message));
                }
                finally
                {
                    // Sits in finally so the base initialization runs even when a tag lookup
                    // throws.
                    base.OnInitialize();
                }
            }
        }

        /// <summary>
        /// Subscribes to tag updates while the screen is visible, then draws the current state at
        /// once instead of waiting for the next tag change.
        /// </summary>
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
            }
            else
            {
                try
                {
                    if (tagState != null)
                    {
                        // Calling this twice without an OnLostFocus in between adds the handler
                        // twice, and each tag update then redraws twice.
                        tagState.OnTagValueUpdate += OnStateTagValueUpdate;
                    }

                    if (tagDownloadPercent != null)
                    {
                        tagDownloadPercent.OnTagValueUpdate += OnPercentTagValueUpdate;
                    }

                    // Exceptions thrown here, for example from a missing state tag, are caught and
                    // logged below.
                    updateControls();
                }
                catch (Exception ex)
                {
                    Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
                }
                finally
                {
                    base.OnGotFocus();
                }
            }
        }

        /// <summary>
        /// Removes exactly the handlers added in OnGotFocus, so a hidden screen stops redrawing on
        /// tag updates.
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
            }
            else
            {
                try
                {
                    if (tagState != null)
                    {
                        tagState.OnTagValueUpdate -= OnStateTagValueUpdate;
                    }

                    if (tagDownloadPercent != null)
                    {
                        tagDownloadPercent.OnTagValueUpdate -= OnPercentTagValueUpdate;
                    }
                }
                catch (Exception ex)
                {
                    Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
                }
                finally
                {
                    base.OnLostFocus();
                }
            }
        }

        /// <summary>
        /// Skipped when Shell is null, which leaves the designer's colors and fonts in place. The
        /// whole screen is skinned first, then each child control, with the status panel and its
        /// contents in the light style.
        /// </summary>
        private void applySkin()
        {
            if (Shell != null)
            {
                HmiSkinner.Apply(this);
                
                HmiSkinner.Apply(boxInfo, SkinType.Regular);
                HmiSkinner.Apply(btCheckForUpdates, SkinType.Regular);
                HmiSkinner.Apply(pnlStatus, SkinType.Light);
                HmiSkinner.Apply(lbStatus, SkinType.Light);
                HmiSkinner.Apply(lbState, SkinType.Light);
                HmiSkinner.Apply(btDownloadOrCancel, SkinType.Light);
            }
        }


        /// <summary>
        /// Sends a poll request only when the control tag reads "NONE". A click while any other
        /// command is pending changes nothing.
        /// </summary>
        private void btCheckUpdates_Click(object sender, EventArgs e)
        {
            if (tagControl != null)
            {
                if (tagControl.ValueStr == "NONE")
                {
                    tagControl.ValueStr = "POLL";
                }
            }
        }

        /// <summary>
        /// One button both starts and cancels. In UPGRADE_AVAILABLE it requests a download.
        /// Otherwise it writes "ABORT", but only while the control tag still reads "DOWNLOAD". Any
        /// other combination, or a missing control or state tag, does nothing.
        /// </summary>
        private void btDownloadOrCancel_Click(object sender, EventArgs e)
        {
            if (tagControl != null && tagState != null)
            {
                if (tagState.ValueStr == "UPGRADE_AVAILABLE")
                {
                    tagControl.ValueStr = "DOWNLOAD";
                }
                else if (tagControl.ValueStr == "DOWNLOAD")
                {
                    tagControl.ValueStr = "ABORT";
                }
            }
        }

        /// <summary>
        /// Both tag handlers share one redraw, so a state change and a percent change end in the
        /// same screen update.
        /// </summary>
        private void OnStateTagValueUpdate(object sender, TagEventArgs e)
        {
            updateControls();
        }

        private void OnPercentTagValueUpdate(object sender, TagEventArgs e)
        {
            updateControls();
        }

        /// <summary>
        /// Marshals to the UI thread itself, so it works from whichever thread raises the tag
        /// events as well as from OnGotFocus.
        /// </summary>
        private void updateControls()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateControls));
            }
            else
            {
                // Each case sets the same four things: info text, check button enabled flag,
                // action button text and enabled flag, and status text. A state string not listed
                // here leaves the controls as they were.
                switch (tagState.ValueStr)
                {
                    case "IDLE":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateIdleInfo");

                        // Idle allows a new check, but the action button stays disabled because
                        // nothing is available to download yet.
                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");                        
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateIdle");
                        break;

                    case "POLLING":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdatePollingInfo");

                        // Checking is disabled during polling so a second poll cannot be
                        // requested.
                        btCheckForUpdates.Enabled = false;
                        
                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStatePolling");
                        break;

                    case "CANCELLED":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateCanceledInfo");

                        btCheckForUpdates.Enabled = true;
                        
                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;
                        
                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateCancelled");
                        break;

                    case "UPGRADE_AVAILABLE":
                        // The localized text is a format string that takes the available version
                        // as its {0} argument.
                        boxInfo.Text = string.Format(Localizer.GetRequiredString("RemoteUpdateAvailableInfo"), tagAvailableVersion.ValueStr);

                        btCheckForUpdates.Enabled = true;
                        
                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        // This is the only state in which the action button both reads as an
                        // update and is enabled, which matches the UPGRADE_AVAILABLE branch of the
                        // click handler.
                        btDownloadOrCancel.Enabled = true;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateUpgradeAvailable");
                        break;

                    case "UPGRADE_NOT_AVAILABLE":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateNotAvailableInfo");

                        btCheckForUpdates.Enabled = true;
                        
                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateUpgradeNotAvailable");
                        break;

                    case "UPGRADE_ALREADY_DOWNLOADED":
                        boxInfo.Text = string.Format(Localizer.GetRequiredString("RemoteUpdateAlreadyDownloadedInfo"), tagAvailableVersion.ValueStr);

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");                       
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateUpgradeAlreadyDownloaded");
                        break;

                    case "DOWNLOADING":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateDownloadingInfo");

                        // Checking stays disabled while a download is running.
                        btCheckForUpdates.Enabled = false;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionCancel");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateDownloading");
                        break;

                    case "DOWNLOAD_ABORTED_NOT_ENOUGH_SPACE":
                        // Needs both size tags for the detailed message. If either is missing, a
                        // generic not-enough-space text is shown instead.
                        if (tagDiskSpaceAvailable != null && tagDiskSpaceNeeded != null)
                        {
                            // Integer division by 1024 twice truncates to whole units. For
                            // example, 52428800 gives 50 and 1572864 gives 1.
                            int diskSpaceNeededInMBs = tagDiskSpaceNeeded.Value / 1024 / 1024;
                            int diskSpaceAvailableInMBs = tagDiskSpaceAvailable.Value / 1024 / 1024;

                            // The format string takes the needed amount as {0} and the available
                            // amount as {1}.
                            boxInfo.Text = string.Format(Localizer.GetRequiredString("RemoteUpdateNotEnoughDiskSpace1Info"), diskSpaceNeededInMBs, diskSpaceAvailableInMBs);
                        }
                        else
                        {
                            boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateNotEnoughDiskSpace2Info");
                        }

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateDownloadAbortedNotEnoughSpace");
                        break;

                    case "DOWNLOAD_SUCCESS":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateDownloadSuccessInfo");

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateDownloadSuccess");
                        break;

                    case "DOWNLOAD_FAILED":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateDownloadFailedInfo");

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");   
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateDownloadFailed");
                        break;

                    case "INSTALLING":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateInstallingInfo");

                        btCheckForUpdates.Enabled = false;

                        // Enabled with the cancel label. A click here writes "ABORT" only if the
                        // control tag still reads "DOWNLOAD".
                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionCancel");                        
                        btDownloadOrCancel.Enabled = true;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateInstalling");
                        break;

                    case "INSTALL_SUCCESS":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateInstallSuccessInfo");

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateInstallSuccess");
                        break;

                    case "INSTALL_FAILED":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateInstallFailedInfo");

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateInstallFailed");
                        break;

                    // Connection errors re-enable checking so the user can retry once online.
                    case "ERROR_NOT_CONNECTED_TO_INTERNET":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateNoConnectInfo");

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");                        
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateErrorNotConnectedToInternet");
                        break;
                    // Unknown errors end in the same button layout as the other failure states:
                    // checking on, action disabled.
                    case "ERROR_UNKNOWN":
                        boxInfo.Text = Localizer.GetRequiredString("RemoteUpdateUnknownInfo");

                        btCheckForUpdates.Enabled = true;

                        btDownloadOrCancel.Text = Localizer.GetRequiredString("RemoteUpdateActionUpdate");                        
                        btDownloadOrCancel.Enabled = false;

                        lbState.Text = Localizer.GetRequiredString("RemoteUpdateStateErrorUnknown");
                        break;
                }
            }
        }
    }
}
