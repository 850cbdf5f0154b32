/*
 * Shows one of three read-only information pages, chosen by the info type string given at
 * construction: product details with a list of enabled factory options, memory and disk figures,
 * or network settings. Every page reuses the same seven caption/value label rows. OnInitialize
 * looks up the tags, sets the captions and hides the rows and list that the page doesn't use.
 * OnGotFocus fills the values from the current tags, subscribes OnTagValueUpdate to that page's
 * tags and starts a timer that keeps writing "True" to the refresh tag. OnLostFocus stops the
 * timer and unsubscribes the same tags. Calls arriving on other threads are marshalled onto the UI
 * thread before any control is touched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Library;
using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// A HMI information screen.
    /// </summary>
    public class ProductInfoScreen : HmiScreen
    {
        #region Member Variables
        /// <summary>
        /// Selects the page: "Product", "System" or "Network", compared case-sensitively. Every
        /// switch and if-chain in the class sends any other value to the Product branch.
        /// </summary>
        private string m_infoType;

        /// <summary>
        /// Tags looked up by name in OnInitialize. The screen treats a null field as an absent tag:
        /// the Show methods display an empty string for it, and the handler helpers skip it.
        /// </summary>
        private TagString serialNumberTag;
        private TagString driverVersionTag;
        private TagString platformTag;
        private TagString OSVersionTag;
        private TagString cfNetVersionTag;
        /// <summary>
        /// These are integer tags, but the screen reads them through ValueStr and parses the text
        /// with int.Parse before formatting it as KB.
        /// </summary>
        private TagInt totalRamTag;
        private TagInt freeRAMTag;
        private TagInt totalDiskSizeTag;
        private TagInt availableDiskSpaceTag;
        private TagString addressTypeTag;
        private TagString ipAddressTag;
        private TagString subnetMaskTag;
        private TagString defaultGatewayTag;
        private TagString dns1Tag;
        private TagString dns2Tag;
        /// <summary>
        /// Written with "True" on focus and on every timer tick. This class never reads it back.
        /// </summary>
        private TagBool refreshSettingsTag;

        /// <summary>
        /// Created in OnInitialize, so OnGotFocus and OnLostFocus depend on OnInitialize having run
        /// first. It is enabled only while the screen has focus and the refresh tag exists.
        /// </summary>
        private System.Windows.Forms.Timer infoRefreshTimer;
        #endregion

        #region Construction

        /// <summary>
        /// Creates an instance of an information screen.
        /// </summary>
        /// <param name="title">The screen title.</param>
        /// <param name="infoType">The information type/title.</param>
        public ProductInfoScreen(string title, string infoType)
            : base(title)
        {
            // Kept for the screen's lifetime. OnInitialize, both focus handlers and
            // OnTagValueUpdate all branch on it.
            m_infoType = infoType;

            // Initialize the components to be used in this screen.
            this.InitializeComponent();

            // Apply skinning for this screen.
            this.applySkin();

            // Initialize the help title and content.
            this.HelpTitle = Localizer.GetRequiredString("ProductInfoHelpTitle");
            this.HelpText = Localizer.GetRequiredString("ProductInfoHelp");
        }

        #endregion

        #region HmiScreen Implementation

        /// <summary>
        /// Called when this HMI screen is first created.  
        /// Looks up the tags and initializes the labels on the screen.
        /// </summary>
        public override void OnInitialize()
        {
            // Get the required tags.
            Shell.TagsManager.TryFindByName("SV_SERIAL_NUMBER", out serialNumberTag);
            // All sixteen tags are looked up whatever the page, so every field is set before any
            // page-specific code reads it.
            Shell.TagsManager.TryFindByName("DRIVER_VERSION", out driverVersionTag);

            Shell.TagsManager.TryFindByName("OS_PLATFORM", out platformTag);
            Shell.TagsManager.TryFindByName("OS_VERSION", out OSVersionTag);
            Shell.TagsManager.TryFindByName("CFNET_VERSION", out cfNetVersionTag);
            Shell.TagsManager.TryFindByName("SYSTEM_TOTAL_RAM", out totalRamTag);
            Shell.TagsManager.TryFindByName("SYSTEM_FREE_RAM", out freeRAMTag);
            Shell.TagsManager.TryFindByName("SYSTEM_TOTAL_DISK_SIZE", out totalDiskSizeTag);
            Shell.TagsManager.TryFindByName("SYSTEM_AVAILABLE_DISK_SPACE", out availableDiskSpaceTag);

            // Network tags, used only when the page is "Network".
            Shell.TagsManager.TryFindByName("NETWORK_ADDRESS_TYPE", out addressTypeTag);
            Shell.TagsManager.TryFindByName("NETWORK_IP_ADDRESS", out ipAddressTag);
            Shell.TagsManager.TryFindByName("NETWORK_SUBNET_MASK", out subnetMaskTag);
            Shell.TagsManager.TryFindByName("NETWORK_DEFAULT_GATEWAY", out defaultGatewayTag);
            Shell.TagsManager.TryFindByName("NETWORK_DNS1", out dns1Tag);
            Shell.TagsManager.TryFindByName("NETWORK_DNS2", out dns2Tag);

            // This tag is optional. When it is missing, focus neither writes it nor starts the
            // timer.
            Shell.TagsManager.TryFindByName("REFRESH_INSTRUMENT_SETTINGS", out refreshSettingsTag);

            // Create the timer to refresh the values of the labels.
            this.infoRefreshTimer = new System.Windows.Forms.Timer();
            // The default gap between refresh requests is 60,000 ms (one minute). Only the System
            // page changes it.
            this.infoRefreshTimer.Interval = 60000;
            // Subscribed once here. The timer itself is toggled by the focus handlers.
            this.infoRefreshTimer.Tick += new EventHandler(infoRefreshTimer_Tick);

            // Sets captions and visibility for the chosen page only. The values are written later
            // by the Show methods each time the screen gains focus.
            switch (m_infoType)
            {
                case "Product":
                    InitProductValues();
                    break;
                case "System":
                    InitSystemValues();
                    // The System page requests a refresh every 10,000 ms (ten seconds). This is
                    // set after the timer is created and before OnGotFocus first enables it.
                    this.infoRefreshTimer.Interval = 10000;
                    break;
                case "Network":
                    InitNetworkValues();
                    break;
                default:
                    // Unknown page types get the Product layout, which matches the default
                    // branches in the focus handlers.
                    InitProductValues();
                    break;
            }

            // The base initialization runs after the tags, timer and layout are ready.
            base.OnInitialize();
        }

        /// <summary>
        /// Shows the current values and subscribes to tag updates
        /// when this screen gets the focus.
        /// </summary>
        public override void OnGotFocus()
        {
            // Control.Invoke blocks the caller until OnGotFocus has run again on the UI thread,
            // where the else branch does the work.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
            }
            else
            {
                // Each branch writes the current values before subscribing, so no label stays
                // stale until the next tag event.
                switch (m_infoType)
                {
                    case "Product":
                        // Update the values of the labels.
                        ShowProductValues();

                        // Add event handlers for the product.
                        AddTagValueUpdateHandlers(new ITag[] { serialNumberTag, driverVersionTag });

                        // Add factory options
                        this.tlb_factoryoptions.Items.Clear();

                        // Factory options are the tags whose groups contain "FO" and whose string
                        // value is exactly "True", sorted by HmiLabel. The comparison is
                        // case-sensitive, so "true" does not match. The query is deferred and runs
                        // in the foreach below.
                        var factoryOptions = from t in Shell.TagsManager
                                             where t.Groups.Contains("FO") && t.ValueStr == "True"
                                             orderby t.HmiLabel
                                             select t;

                        // The list is cleared and rebuilt on every focus, so options switched on
                        // since the last visit appear. Layout stays suspended while items are
                        // added.
                        tlb_factoryoptions.SuspendLayout();

                        foreach (ITag fo in factoryOptions)
                        {
                            // Each option becomes a non-selectable, skinned item that carries its
                            // tag.
                            TouchListDefaultItemA newItem = initItem(fo);
                            tlb_factoryoptions.Items.Add(newItem);
                        }

                        // When no tag matches, one placeholder item with the localized NoAddedFO
                        // text is added instead. Unlike initItem, it keeps the default item height
                        // and has no tag attached.
                        if (tlb_factoryoptions.Items.Count == 0)
                        {
                            TouchListDefaultItemA newItem = new TouchListDefaultItemA(this.tlb_factoryoptions);
                            newItem.IsSelectable = false;
                            newItem.TextPosition.LeftSpace = 6;
                            newItem.TextPosition.RightSpace = 6;
                            newItem.ShowSubText = false;
                            newItem.TrimText = true;
                            newItem.Text = Localizer.GetRequiredString("NoAddedFO");
                            newItem.SubText = "";
                            // Styled like the real items so the list looks the same either way.
                            applySkinToListItem(newItem);
                            tlb_factoryoptions.Items.Add(newItem);
                        }

                        // UpdateList runs before layout resumes and the list is shown.
                        this.tlb_factoryoptions.UpdateList();
                        this.tlb_factoryoptions.ResumeLayout();
                        // The designer starts the list box hidden, and InitProductValues only
                        // shows its panel, so this call is what makes the list visible.
                        this.tlb_factoryoptions.Show();
                        break;
                    // Only the seven system tags are subscribed. The refresh tag is written, not
                    // watched.
                    case "System":
                        // Update the values of the labels.
                        ShowSystemValues();

                        // Add event handlers for the system.
                        AddTagValueUpdateHandlers(new ITag[] 
                        { 
                            platformTag, OSVersionTag, cfNetVersionTag, totalRamTag,
                            freeRAMTag, totalDiskSizeTag, availableDiskSpaceTag
                        });
                        break;
                    // Six network rows; row 7 stays hidden for this page.
                    case "Network":
                        // Update the values of the labels.
                        ShowNetworkValues();

                        // Add event handlers for the network.
                        AddTagValueUpdateHandlers(new ITag[]
                        {
                            addressTypeTag, ipAddressTag, subnetMaskTag,
                            defaultGatewayTag, dns1Tag, dns2Tag
                        });
                        break;
                    // Same as the Product branch, minus the factory option list.
                    default:
                        // Update the values of the labels.
                        ShowProductValues();

                        // Add event handlers for the product.
                        AddTagValueUpdateHandlers(new ITag[] { serialNumberTag, driverVersionTag });
                        break;
                }

                // A refresh request is sent once immediately. The timer then repeats it each
                // interval for as long as the screen keeps focus.
                if (this.refreshSettingsTag != null)
                {
                    this.refreshSettingsTag.ValueStr = "True";
                    this.infoRefreshTimer.Enabled = true;
                }

                // The base handler runs after the values and subscriptions are in place.
                base.OnGotFocus();
            }
        }

        /// <summary>
        /// Stops the refresh timer and unsubscribes from tag updates
        /// when this screen loses the focus.
        /// </summary>
        public override void OnLostFocus()
        {
            // Marshalled the same way as OnGotFocus.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
            }
            else
            {
                // Stop the timer.
                this.infoRefreshTimer.Enabled = false;

                // Each branch must remove exactly the tags its OnGotFocus branch added. Adds and
                // removes of the same handler pair up, so the two lists must be kept in step.
                switch (m_infoType)
                {
                    case "Product":
                        // Remove the event handlers for this screen.
                        RemoveTagValueUpdateHandlers(new ITag[] { serialNumberTag, driverVersionTag });
                        break;
                    case "System":
                        // Remove the event handlers for this screen.
                        RemoveTagValueUpdateHandlers(new ITag[] 
                        { 
                            platformTag, OSVersionTag, cfNetVersionTag, totalRamTag,
                            freeRAMTag, totalDiskSizeTag, availableDiskSpaceTag
                        });
                        break;
                    case "Network":
                        // Remove the event handlers for this screen.
                        RemoveTagValueUpdateHandlers(new ITag[]
                        {
                            addressTypeTag, ipAddressTag, subnetMaskTag,
                            defaultGatewayTag, dns1Tag, dns2Tag
                        });
                        break;
                    default:
                        // Remove the event handlers for this screen.
                        RemoveTagValueUpdateHandlers(new ITag[] { serialNumberTag, driverVersionTag });
                        break;
                }

                // The base handler runs after the timer is stopped and the handlers are removed.
                base.OnLostFocus();
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Applies custom skin to this screen.
        /// </summary>
        private void applySkin()
        {
            // Skinning reads colours from Shell. Without it, the screen keeps the designer's
            // colours and fonts.
            if (Shell == null)
            {
                return;
            }

            // Skin the screen.
            HmiSkinner.Apply(this);

            // Skin the panel.
            HmiSkinner.Apply(pnlContainer, SkinType.Light);

            // Skin the labels.
            HmiSkinner.Apply(lb1, SkinType.Light);
            // Every caption and value label gets the Light skin, matching the panel behind them.
            HmiSkinner.Apply(lb2, SkinType.Light);
            HmiSkinner.Apply(lb3, SkinType.Light);
            HmiSkinner.Apply(lb4, SkinType.Light);
            HmiSkinner.Apply(lb5, SkinType.Light);
            HmiSkinner.Apply(lb6, SkinType.Light);
            HmiSkinner.Apply(lb7, SkinType.Light);
            HmiSkinner.Apply(lbFactoryOptions, SkinType.Light);

            HmiSkinner.Apply(lbValue1, SkinType.Light);
            HmiSkinner.Apply(lbValue2, SkinType.Light);
            HmiSkinner.Apply(lbValue3, SkinType.Light);
            HmiSkinner.Apply(lbValue4, SkinType.Light);
            HmiSkinner.Apply(lbValue5, SkinType.Light);
            HmiSkinner.Apply(lbValue6, SkinType.Light);
            HmiSkinner.Apply(lbValue7, SkinType.Light);


            // Replaces the designer's grey list background with the skin's list background.
            tlb_factoryoptions.BackColor = Shell.Skin.ListBackground;
        }

        /// <summary>
        /// Applies custom skin to the specified list item.
        /// </summary>
        /// <param name="item"></param>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            // The sub-text font is 0.8 times the list's small font size; for example, a size of 10
            // gives 8.
            float subTextFontSize = 0.8f;


            // Re-runs on the UI thread. The return stops the styling code below from also running
            // on the calling thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // The normal and selected states each get their own Font instance with the same
            // family, size and style.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subTextFontSize, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subTextFontSize, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            // 4 px of padding above and below, with the text centred vertically.
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Center;

            // Odd and even rows use the skin's two list background colours. Both selected colours
            // are the same.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// Init the labels for product information.
        /// </summary>
        private void InitProductValues()
        {
            // Row 1
            this.lb1.Text = Localizer.GetRequiredString("Model") + ":";
            // Rows 1 to 3 come from the static configuration, not from tags.
            this.lbValue1.Text = Configuration.Instance.InstrumentModel;
            this.lb1.Show();
            this.lbValue1.Show();

            // Row 2
            this.lb2.Text = Localizer.GetRequiredString("PackageVersion") + ":";
            // Shows the raw Version string at first. ShowProductValues replaces it with the
            // getPackageVersion form on every focus.
            this.lbValue2.Text = Configuration.Instance.Version;
            this.lb2.Show();
            this.lbValue2.Show();

            // Row 3
            this.lb3.Text = Localizer.GetRequiredString("PartNumber") + ":";
            this.lbValue3.Text = Configuration.Instance.PartNumber;
            this.lb3.Show();
            this.lbValue3.Show();

            // Row 4
            this.lb4.Text = Localizer.GetRequiredString("SerialNumber") + ":";
            // Initial value only. OnTagValueUpdate keeps rows 4 and 5 current while the screen has
            // focus.
            this.lbValue4.Text = this.serialNumberTag != null ? this.serialNumberTag.ValueStr : "";
            this.lb4.Show();
            this.lbValue4.Show();

            // Row 5
            this.lb5.Text = Localizer.GetRequiredString("DriverVersion") + ":";
            this.lbValue5.Text = this.driverVersionTag != null ? this.driverVersionTag.ValueStr : "";
            this.lb5.Show();
            this.lbValue5.Show();

            // Row 6
            this.lb6.Text = Localizer.GetRequiredString("Support") + ":";
            // Fixed text. No Show method or tag event writes lbValue6 on the Product page.
            this.lbValue6.Text = "support.example";
            this.lb6.Show();
            this.lbValue6.Show();

            // Factory Options
            this.lbFactoryOptions.Text = Localizer.GetRequiredString("FactoryOptions") + ":";
            this.lbFactoryOptions.Show();

            // Only the container panel is shown here. The list box inside it is shown in
            // OnGotFocus.
            this.panelList.Show();

            // The Product page uses six rows plus the factory option list, so row 7 is hidden.
            this.lb7.Hide();
            this.lbValue7.Hide();
        }

        /// <summary>
        /// Init the labels for system information.
        /// </summary>
        private void InitSystemValues()
        {
            // Row 1
            this.lb1.Text = Localizer.GetRequiredString("Platform") + ":";
            // Rows 1 to 3 get an initial value from the platform service and Environment.
            // ShowSystemValues overwrites them on each focus with the tag values, or with empty
            // strings when tags are missing.
            this.lbValue1.Text = Shell.Service.Platform.GetPlatformInfo();
            this.lb1.Show();
            this.lbValue1.Show();

            // Row 2
            this.lb2.Text = Localizer.GetRequiredString("WindowsVersion") + ":";
            this.lbValue2.Text = Environment.OSVersion.Version.ToString();
            this.lb2.Show();
            this.lbValue2.Show();

            // Row 3
            this.lb3.Text = Localizer.GetRequiredString("CFNETVersion") + ":";
            // Environment.Version is the version of the running .NET runtime.
            this.lbValue3.Text = Environment.Version.ToString();
            this.lb3.Show();
            this.lbValue3.Show();

            // Row 4
            this.lb4.Text = Localizer.GetRequiredString("TotalRAM") + ":";
            // Rows 4 to 7 get only captions here. Their values are written by ShowSystemValues and
            // tag events.
            this.lb4.Show();
            this.lbValue4.Show();

            // Row 5
            this.lb5.Text = Localizer.GetRequiredString("FreeRAM") + ":";
            this.lb5.Show();
            this.lbValue5.Show();

            // Row 6
            this.lb6.Text = "Total Disk Size" + ":";
            this.lb6.Show();
            this.lbValue6.Show();

            // Row 7
            this.lb7.Text = "Free Disk Space" + ":";
            this.lb7.Show();
            this.lbValue7.Show();

            // Hide factory options.
            this.lbFactoryOptions.Hide();

            // Both the panel and the list box are hidden so no part of the factory option list
            // shows on this page.
            this.panelList.Hide();
            this.tlb_factoryoptions.Hide();
        }

        /// <summary>
        /// Init the labels for network information.
        /// </summary>
        private void InitNetworkValues()
        {
            // Row 1
            this.lb1.Text = Localizer.GetRequiredString("AddressType") + ":";
            // Only captions are set here. All six network values come from tags in
            // ShowNetworkValues.
            this.lb1.Show();
            this.lbValue1.Show();

            // Row 2
            this.lb2.Text = Localizer.GetRequiredString("IPAddress") + ":";
            this.lb2.Show();
            this.lbValue2.Show();

            // Row 3
            this.lb3.Text = Localizer.GetRequiredString("SubnetMask") + ":";
            this.lb3.Show();
            this.lbValue3.Show();

            // Row 4
            this.lb4.Text = Localizer.GetRequiredString("DefaultGateway") + ":";
            this.lb4.Show();
            this.lbValue4.Show();

            // Row 5
            this.lb5.Text = Localizer.GetRequiredString("DNS1") + ":";
            this.lb5.Show();
            this.lbValue5.Show();

            // Row 6
            this.lb6.Text = Localizer.GetRequiredString("DNS2") + ":";
            this.lb6.Show();
            this.lbValue6.Show();

            // Hide
            this.lb7.Hide();
            // The Network page uses six rows, so row 7 is hidden.
            this.lbValue7.Hide();

            // Hide factory options.
            this.lbFactoryOptions.Hide();

            // The factory option list is hidden the same way as on the System page.
            this.panelList.Hide();
            this.tlb_factoryoptions.Hide();
        }

        /// <summary>
        /// Shows the product values.
        /// </summary>
        private void ShowProductValues()
        {
            // Refreshes rows 1 to 5 only. Row 6 keeps the fixed text from InitProductValues.
            this.lbValue1.Text = Cylavel.Common.Configuration.Instance.InstrumentModel;
            // Formatted as "major.minor.revision, build N", or empty when the version doesn't
            // split into at least four parts.
            this.lbValue2.Text = getPackageVersion();
            this.lbValue3.Text = Cylavel.Common.Configuration.Instance.PartNumber;
            this.lbValue4.Text = this.serialNumberTag != null ? this.serialNumberTag.ValueStr : "";
            this.lbValue5.Text = this.driverVersionTag != null ? this.driverVersionTag.ValueStr : "";
        }

        /// <summary>
        /// Shows the system values.
        /// </summary>
        private void ShowSystemValues()
        {
            // A missing tag shows as an empty string rather than keeping the initial value from
            // InitSystemValues.
            this.lbValue1.Text = this.platformTag != null ? this.platformTag.ValueStr : "";
            this.lbValue2.Text = this.OSVersionTag != null ? this.OSVersionTag.ValueStr : "";
            this.lbValue3.Text = this.cfNetVersionTag != null ? this.cfNetVersionTag.ValueStr : "";
            // The tag text is parsed as an int and grouped with "#,##0" in the current culture.
            // For example, "2048000" becomes "2,048,000 KB" where the group separator is a comma.
            this.lbValue4.Text = this.totalRamTag != null ? string.Format("{0} {1}", int.Parse(this.totalRamTag.ValueStr).ToString("#,##0"), "KB") : "";
            this.lbValue5.Text = this.freeRAMTag != null ? string.Format("{0} {1}", int.Parse(this.freeRAMTag.ValueStr).ToString("#,##0"), "KB") : "";
            this.lbValue6.Text = this.totalDiskSizeTag != null ? string.Format("{0} {1}", int.Parse(this.totalDiskSizeTag.ValueStr).ToString("#,##0"), "KB") : "";
            this.lbValue7.Text = this.availableDiskSpaceTag != null ? string.Format("{0} {1}", int.Parse(this.availableDiskSpaceTag.ValueStr).ToString("#,##0"), "KB") : "";
        }

        /// <summary>
        /// Shows the network values.
        /// </summary>
        private void ShowNetworkValues()
        {
            // These are plain strings shown unchanged, with one tag per row.
            this.lbValue1.Text = this.addressTypeTag != null ? this.addressTypeTag.ValueStr : "";
            this.lbValue2.Text = this.ipAddressTag != null ? this.ipAddressTag.ValueStr : "";
            this.lbValue3.Text = this.subnetMaskTag != null ? this.subnetMaskTag.ValueStr : "";
            this.lbValue4.Text = this.defaultGatewayTag != null ? this.defaultGatewayTag.ValueStr : "";
            this.lbValue5.Text = this.dns1Tag != null ? this.dns1Tag.ValueStr : "";
            this.lbValue6.Text = this.dns2Tag != null ? this.dns2Tag.ValueStr : "";
        }

        /// <summary>
        /// Adds an event handler for tag value update event.
        /// </summary>
        /// <param name="tags">The tags.</param>
        private void AddTagValueUpdateHandlers(ITag[] tags)
        {
            // Null tags are skipped, so a page still works when some of its tags are missing.
            foreach (ITag tag in tags)
            {
                if (tag != null)
                {
                    // The same handler serves every tag and tells them apart by name.
                    tag.OnTagValueUpdate += OnTagValueUpdate;
                }
            }
        }

        /// <summary>
        /// Removes an event handler for tag value update event.
        /// </summary>
        /// <param name="tags">The tags.</param>
        private void RemoveTagValueUpdateHandlers(ITag[] tags)
        {
            foreach (ITag tag in tags)
            {
                if (tag != null)
                {
                    // Removes one subscription per call, mirroring AddTagValueUpdateHandlers.
                    tag.OnTagValueUpdate -= OnTagValueUpdate;
                }
            }
        }

        /// <summary>
        /// The OnTagValueUpdate event handler.
        /// </summary>
        /// <param name="sender">client object.</param>
        /// <param name="e">The TagEventArgs event args.</param>
        void OnTagValueUpdate(object sender, TagEventArgs e)
        {
            // Must invoke the call on the UI thread.
            if (this.InvokeRequired)
            {
                // Re-enters with the same sender and arguments on the UI thread. The caller waits
                // until the labels are updated.
                this.Invoke(new MethodInvoker<object, TagEventArgs>(OnTagValueUpdate), sender, e);
            }
            else
            {
                // Routes the event by matching the event tag's name against each stored tag's name
                // for the current page. A tag that matches nothing on the page changes no label.
                if (m_infoType.Equals("System"))
                {
                    if (e.Tag.Name.Equals(platformTag.Name))
                    {
                        this.lbValue1.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(OSVersionTag.Name))
                    {
                        this.lbValue2.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(cfNetVersionTag.Name))
                    {
                        this.lbValue3.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(totalRamTag.Name))
                    {
                        // Uses the same KB formatting as ShowSystemValues, so live updates look
                        // the same as the first display.
                        this.lbValue4.Text = String.Format("{0} {1}", int.Parse(e.Tag.ValueStr).ToString("#,##0"), "KB");
                    }
                    else if (e.Tag.Name.Equals(freeRAMTag.Name))
                    {
                        this.lbValue5.Text = String.Format("{0} {1}", int.Parse(e.Tag.ValueStr).ToString("#,##0"), "KB");
                    }
                    else if (e.Tag.Name.Equals(totalDiskSizeTag.Name))
                    {
                        this.lbValue6.Text = String.Format("{0} {1}", int.Parse(e.Tag.ValueStr).ToString("#,##0"), "KB");
                    }
                    else if (e.Tag.Name.Equals(availableDiskSpaceTag.Name))
                    {
                        this.lbValue7.Text = String.Format("{0} {1}", int.Parse(e.Tag.ValueStr).ToString("#,##0"), "KB");
                    }
                }
                else if (m_infoType.Equals("Network"))
                {
                    if (e.Tag.Name.Equals(addressTypeTag.Name))
                    {
                        this.lbValue1.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(ipAddressTag.Name))
                    {
                        this.lbValue2.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(subnetMaskTag.Name))
                    {
                        this.lbValue3.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(defaultGatewayTag.Name))
                    {
                        this.lbValue4.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(dns1Tag.Name))
                    {
                        this.lbValue5.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(dns2Tag.Name))
                    {
                        this.lbValue6.Text = e.Tag.ValueStr;
                    }
                }
                else
                {
                    // The Product page and any unknown page only track the serial number and
                    // driver version rows.
                    if (e.Tag.Name.Equals(serialNumberTag.Name))
                    {
                        this.lbValue4.Text = e.Tag.ValueStr;
                    }
                    else if (e.Tag.Name.Equals(driverVersionTag.Name))
                    {
                        this.lbValue5.Text = e.Tag.ValueStr;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the package version.
        /// </summary>
        /// <returns><see cref="string"/>version.</returns>
        string getPackageVersion()
        {
            string versionStr = "";
            try
            {
                string[] versionData = (Cylavel.Common.Configuration.Instance.Version).Split('.');
                string major = versionData[0];
                string minor = versionData[1];
                string revision = versionData[2];
                string build = versionData[3];
                versionStr = string.Format("{0}.{1}.{2}, build {3}", major, minor, revision, build);
            }
            catch
            { }
            return versionStr;
        }

        /// <summary>
        /// Initializes an item in the list.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private TouchListDefaultItemA initItem(ITag tag)
        {
            // The item is bound to the factory option list box and is display-only.
            TouchListDefaultItemA newItem = new TouchListDefaultItemA(this.tlb_factoryoptions);
            newItem.IsSelectable = false;
            newItem.TextPosition.LeftSpace = 6;
            newItem.TextPosition.RightSpace = 6;
            newItem.ShowSubText = false;
            // A fixed 30 px height for option items. The placeholder item doesn't set one.
            newItem.Height = 30;
            newItem.TrimText = true;
            // Keeps the ITag reference on the item.
            newItem.Tag = tag;

            // A null tag leaves the item text unset.
            if (tag != null)
            {
                newItem.Text = tag.HmiLabel;
            }

            // May marshal to the UI thread. In OnGotFocus it is already on the UI thread, so it
            // styles the item directly.
            applySkinToListItem(newItem);
            return newItem;
        }

        /// <summary>
        /// The infoRefreshTimer_Tick method.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void infoRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Runs every timer interval (one minute, or ten seconds on the System page) while the
            // screen has focus, and requests another refresh.
            if (this.refreshSettingsTag != null)
            {
                this.refreshSettingsTag.ValueStr = "True";
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// lb1 to lb7 are the caption column and lbValue1 to lbValue7 the value column. Matching
        /// numbers share a row, 21 px apart from y = 104 down to y = 230. Declaration order does
        /// not follow row order.
        /// </summary>
        private HmiLabel lb1;
        private HmiLabel lb4;
        private HmiLabel lb2;
        private HmiLabel lbValue1;
        private HmiLabel lbValue2;
        private HmiLabel lbValue3;
        /// <summary>
        /// Rounded container holding every label, both picture boxes and the factory option panel.
        /// </summary>
        private HmiRoundPanel pnlContainer;
        private HmiLabel lb3;
        private HmiLabel lbValue4;
        private HmiLabel lbValue7;
        private HmiLabel lb7;
        private HmiLabel lbValue5;
        private HmiLabel lb5;
        private HmiLabel lbValue6;
        private HmiLabel lb6;
        private HmiLabel lbFactoryOptions;
        /// <summary>
        /// Lives inside panelList. The designer starts both hidden, and the screen's own code shows
        /// them.
        /// </summary>
        private TouchListBoxA tlb_factoryoptions;
        private HmiPanel panelList;
        /// <summary>
        /// Picture boxes set only in InitializeComponent. No other code in the class touches them.
        /// </summary>
        private HmiPictureBox pboxCylavel;
        private HmiPictureBox pboxLogo;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always runs, so the base class releases its own resources in both cases.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductInfoScreen));
            this.lb1 = new HmiLabel();
            this.lb4 = new HmiLabel();
            this.lb2 = new HmiLabel();
            this.lbValue1 = new HmiLabel();
            this.lbValue2 = new HmiLabel();
            this.lbValue3 = new HmiLabel();
            this.pnlContainer = new HmiRoundPanel();
            this.panelList = new HmiPanel();
            this.tlb_factoryoptions = new TouchListBoxA();
            this.lbFactoryOptions = new HmiLabel();
            this.lbValue6 = new HmiLabel();
            this.lb6 = new HmiLabel();
            this.pboxCylavel = new HmiPictureBox();
            this.lbValue5 = new HmiLabel();
            this.lb5 = new HmiLabel();
            this.pboxLogo = new HmiPictureBox();
            this.lbValue7 = new HmiLabel();
            this.lb7 = new HmiLabel();
            this.lbValue4 = new HmiLabel();
            this.lb3 = new HmiLabel();
            this.pnlContainer.SuspendLayout();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb1
            // 
            this.lb1.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb1.BackColor = System.Drawing.Color.Transparent;
            this.lb1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb1.Location = new System.Drawing.Point(3, 104);
            this.lb1.MarginTopBottom = 1;
            this.lb1.Name = "lb1";
            this.lb1.Size = new System.Drawing.Size(165, 20);
            this.lb1.Text = "Item 1:";
            this.lb1.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lb4
            // 
            this.lb4.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb4.BackColor = System.Drawing.Color.Transparent;
            this.lb4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb4.Location = new System.Drawing.Point(3, 167);
            this.lb4.MarginTopBottom = 1;
            this.lb4.Name = "lb4";
            this.lb4.Size = new System.Drawing.Size(165, 20);
            this.lb4.Text = "Item 4:";
            this.lb4.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb4.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lb2
            // 
            this.lb2.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb2.BackColor = System.Drawing.Color.Transparent;
            this.lb2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb2.Location = new System.Drawing.Point(3, 125);
            this.lb2.MarginTopBottom = 1;
            this.lb2.Name = "lb2";
            this.lb2.Size = new System.Drawing.Size(165, 20);
            this.lb2.Text = "Item 2:";
            this.lb2.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbValue1
            // 
            this.lbValue1.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue1.BackColor = System.Drawing.Color.Transparent;
            this.lbValue1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue1.ForeColor = System.Drawing.Color.Black;
            this.lbValue1.Location = new System.Drawing.Point(174, 104);
            this.lbValue1.MarginTopBottom = 1;
            this.lbValue1.Name = "lbValue1";
            this.lbValue1.Size = new System.Drawing.Size(357, 20);
            this.lbValue1.Text = "Transparent label";
            this.lbValue1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbValue2
            // 
            this.lbValue2.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue2.BackColor = System.Drawing.Color.Transparent;
            this.lbValue2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue2.ForeColor = System.Drawing.Color.Black;
            this.lbValue2.Location = new System.Drawing.Point(174, 125);
            this.lbValue2.MarginTopBottom = 1;
            this.lbValue2.Name = "lbValue2";
            this.lbValue2.Size = new System.Drawing.Size(357, 20);
            this.lbValue2.Text = "Transparent label";
            this.lbValue2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbValue3
            // 
            this.lbValue3.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue3.BackColor = System.Drawing.Color.Transparent;
            this.lbValue3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue3.ForeColor = System.Drawing.Color.Black;
            this.lbValue3.Location = new System.Drawing.Point(174, 146);
            this.lbValue3.MarginTopBottom = 1;
            this.lbValue3.Name = "lbValue3";
            this.lbValue3.Size = new System.Drawing.Size(357, 20);
            this.lbValue3.Text = "Transparent label";
            this.lbValue3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlContainer
            // 
            this.pnlContainer.BorderColor = System.Drawing.Color.Black;
            this.pnlContainer.BorderWidth = 2F;
            this.pnlContainer.Controls.Add(this.panelList);
            this.pnlContainer.Controls.Add(this.lbFactoryOptions);
            this.pnlContainer.Controls.Add(this.lbValue6);
            this.pnlContainer.Controls.Add(this.lb6);
            this.pnlContainer.Controls.Add(this.pboxCylavel);
            this.pnlContainer.Controls.Add(this.lbValue5);
            this.pnlContainer.Controls.Add(this.lb5);
            this.pnlContainer.Controls.Add(this.pboxLogo);
            this.pnlContainer.Controls.Add(this.lbValue7);
            this.pnlContainer.Controls.Add(this.lb7);
            this.pnlContainer.Controls.Add(this.lbValue4);
            this.pnlContainer.Controls.Add(this.lb3);
            this.pnlContainer.Controls.Add(this.lbValue1);
            this.pnlContainer.Controls.Add(this.lbValue3);
            this.pnlContainer.Controls.Add(this.lb1);
            this.pnlContainer.Controls.Add(this.lbValue2);
            this.pnlContainer.Controls.Add(this.lb2);
            this.pnlContainer.Controls.Add(this.lb4);
            this.pnlContainer.GradientBackground.Color1 = System.Drawing.Color.White;
            this.pnlContainer.GradientBackground.Color4 = System.Drawing.Color.White;
            this.pnlContainer.Location = new System.Drawing.Point(29, 20);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Radius = 20;
            this.pnlContainer.Size = new System.Drawing.Size(537, 345);
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.tlb_factoryoptions);
            this.panelList.Location = new System.Drawing.Point(174, 256);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(342, 81);
            this.panelList.Visible = false;
            // 
            // tlb_factoryoptions
            // 
            this.tlb_factoryoptions.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.tlb_factoryoptions.CacheDistance = 1000;
            this.tlb_factoryoptions.FlipBack = true;
            this.tlb_factoryoptions.Location = new System.Drawing.Point(2, 2);
            this.tlb_factoryoptions.Name = "tlb_factoryoptions";
            this.tlb_factoryoptions.ScrollBarColor = System.Drawing.Color.Gray;
            this.tlb_factoryoptions.ScrollBarMinHeight = 20;
            this.tlb_factoryoptions.ScrollBarWidth = 6;
            this.tlb_factoryoptions.SelectedIndex = -1;
            this.tlb_factoryoptions.SelectionTimerInterval = 200;
            this.tlb_factoryoptions.ShowScrollBar = true;
            this.tlb_factoryoptions.Size = new System.Drawing.Size(339, 78);
            this.tlb_factoryoptions.TabIndex = 40;
            this.tlb_factoryoptions.UseCache = true;
            this.tlb_factoryoptions.Visible = false;
            // 
            // lbFactoryOptions
            // 
            this.lbFactoryOptions.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbFactoryOptions.BackColor = System.Drawing.Color.Transparent;
            this.lbFactoryOptions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbFactoryOptions.Location = new System.Drawing.Point(3, 255);
            this.lbFactoryOptions.MarginTopBottom = 1;
            this.lbFactoryOptions.Name = "lbFactoryOptions";
            this.lbFactoryOptions.Size = new System.Drawing.Size(165, 20);
            this.lbFactoryOptions.Text = "Factory Options:";
            this.lbFactoryOptions.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbFactoryOptions.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbFactoryOptions.Visible = false;
            // 
            // lbValue6
            // 
            this.lbValue6.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue6.BackColor = System.Drawing.Color.Transparent;
            this.lbValue6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue6.ForeColor = System.Drawing.Color.Black;
            this.lbValue6.Location = new System.Drawing.Point(174, 209);
            this.lbValue6.MarginTopBottom = 1;
            this.lbValue6.Name = "lbValue6";
            this.lbValue6.Size = new System.Drawing.Size(357, 20);
            this.lbValue6.Text = "Transparent label";
            this.lbValue6.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lb6
            // 
            this.lb6.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb6.BackColor = System.Drawing.Color.Transparent;
            this.lb6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb6.Location = new System.Drawing.Point(3, 209);
            this.lb6.MarginTopBottom = 1;
            this.lb6.Name = "lb6";
            this.lb6.Size = new System.Drawing.Size(165, 20);
            this.lb6.Text = "Item 6:";
            this.lb6.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb6.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pboxCylavel
            // 
            this.pboxCylavel.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.pboxCylavel.ImageFile = "Icons\\full_logo.png";
            this.pboxCylavel.ImageInDesignTimeOnly = ((System.Drawing.Bitmap)(resources.GetObject("pboxCylavel.ImageInDesignTimeOnly")));
            this.pboxCylavel.Location = new System.Drawing.Point(99, 4);
            this.pboxCylavel.Name = "pboxCylavel";
            this.pboxCylavel.Size = new System.Drawing.Size(337, 60);
            this.pboxCylavel.TabIndex = 27;
            this.pboxCylavel.Text = "";
            this.pboxCylavel.TextMarginBottom = 0;
            this.pboxCylavel.TextMarginLeft = 0;
            this.pboxCylavel.TextMarginRight = 0;
            this.pboxCylavel.TextMarginTop = 0;
            // 
            // lbValue5
            // 
            this.lbValue5.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue5.BackColor = System.Drawing.Color.Transparent;
            this.lbValue5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue5.ForeColor = System.Drawing.Color.Black;
            this.lbValue5.Location = new System.Drawing.Point(174, 188);
            this.lbValue5.MarginTopBottom = 1;
            this.lbValue5.Name = "lbValue5";
            this.lbValue5.Size = new System.Drawing.Size(357, 20);
            this.lbValue5.Text = "Transparent label";
            this.lbValue5.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lb5
            // 
            this.lb5.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb5.BackColor = System.Drawing.Color.Transparent;
            this.lb5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb5.Location = new System.Drawing.Point(3, 188);
            this.lb5.MarginTopBottom = 1;
            this.lb5.Name = "lb5";
            this.lb5.Size = new System.Drawing.Size(165, 20);
            this.lb5.Text = "item 5:";
            this.lb5.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb5.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pboxLogo
            // 
            this.pboxLogo.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.pboxLogo.ImageFile = "Icons\\NumaView_bluelogo.png";
            this.pboxLogo.ImageInDesignTimeOnly = ((System.Drawing.Bitmap)(resources.GetObject("pboxLogo.ImageInDesignTimeOnly")));
            this.pboxLogo.Location = new System.Drawing.Point(78, 66);
            this.pboxLogo.Name = "pboxLogo";
            this.pboxLogo.Size = new System.Drawing.Size(401, 30);
            this.pboxLogo.TabIndex = 22;
            this.pboxLogo.Text = "";
            // 
            // lbValue7
            // 
            this.lbValue7.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue7.BackColor = System.Drawing.Color.Transparent;
            this.lbValue7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue7.ForeColor = System.Drawing.Color.Black;
            this.lbValue7.Location = new System.Drawing.Point(174, 230);
            this.lbValue7.MarginTopBottom = 1;
            this.lbValue7.Name = "lbValue7";
            this.lbValue7.Size = new System.Drawing.Size(357, 20);
            this.lbValue7.Text = "Transparent label";
            this.lbValue7.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lb7
            // 
            this.lb7.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb7.BackColor = System.Drawing.Color.Transparent;
            this.lb7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb7.Location = new System.Drawing.Point(3, 230);
            this.lb7.MarginTopBottom = 1;
            this.lb7.Name = "lb7";
            this.lb7.Size = new System.Drawing.Size(165, 20);
            this.lb7.Text = "Item 7:";
            this.lb7.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb7.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbValue4
            // 
            this.lbValue4.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbValue4.BackColor = System.Drawing.Color.Transparent;
            this.lbValue4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbValue4.ForeColor = System.Drawing.Color.Black;
            this.lbValue4.Location = new System.Drawing.Point(174, 167);
            this.lbValue4.MarginTopBottom = 1;
            this.lbValue4.Name = "lbValue4";
            this.lbValue4.Size = new System.Drawing.Size(357, 20);
            this.lbValue4.Text = "Transparent label";
            this.lbValue4.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lb3
            // 
            this.lb3.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lb3.BackColor = System.Drawing.Color.Transparent;
            this.lb3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb3.Location = new System.Drawing.Point(3, 146);
            this.lb3.MarginTopBottom = 1;
            this.lb3.Name = "lb3";
            this.lb3.Size = new System.Drawing.Size(165, 20);
            this.lb3.Text = "Item 3:";
            this.lb3.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lb3.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // ProductInfoScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlContainer);
            this.Name = "ProductInfoScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlContainer.ResumeLayout(false);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
