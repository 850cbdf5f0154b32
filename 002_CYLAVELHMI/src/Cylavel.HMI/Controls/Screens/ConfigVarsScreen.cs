#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

#endregion                 

namespace Cylavel.HMI.Controls.Screens
{

    /// <summary>
    /// Screen listing the configuration variables available for the active access level
    /// </summary>
    public class ConfigVarsScreen : HmiScreen
    {

        #region Constructors

    
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigVarsScreen"/> class.
        /// </summary>
        /// <param name="title">Title or Application Name</param>
        public ConfigVarsScreen( string title ) : base( title )
        {
            // Skinning runs after InitializeComponent because it styles the controls created
            // there.
            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString( "ConfigVarsHelpTitle" );
            HelpText = Localizer.GetRequiredString( "ConfigVarsHelp" );
        }

        #endregion



        #region Methods


        /// <summary>
        /// Override to initialize anything needed at HMI start up. 
        /// </summary>
        public override void OnInitialize()
        {
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker( OnInitialize ) );
                return;
            }

            // Errors are logged, and base.OnInitialize still runs in finally.
            try
            {
                boxInfo.Text = Localizer.GetRequiredString( "ConfigVarsInfo" );
                btEdit.Text = Localizer.GetRequiredString( "Edit" );
            }
            catch ( Exception ex )
            {
                HmiScreen.Shell.Log.Error( string.Format( "{0} OnInitialize error: {1}", Title, ex.Message ) );
            }
            finally
            {
                base.OnInitialize();
            }
        }


        /// <summary>
        /// Override this method for your own screen code when the screen has focus
        /// </summary>
        public override void OnGotFocus()
        {
            // Controls need to be updated in a thread safe manner for Netcf and Winforms
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker( OnGotFocus ) );
                return;
            }

            try
            {
                // This is paired with the removal in OnLostFocus, so the list is rebuilt on level
                // changes only while the screen has focus.
                HmiScreen.Shell.Access.OnAccessLevelChanged += OnAccessLevel_Changed;

                UpdateVarList();
            }
            catch ( Exception ex )
            {
                HmiScreen.Shell.Log.Error( string.Format( "{0} OnGotFocus error: {1}", Title, ex.Message ) );
            }
            finally
            {
                base.OnGotFocus();
            }
        }


        /// <summary>
        /// Override this method for your own screen code when the screen loses focus
        /// </summary>
        public override void OnLostFocus()
        {
            // Controls need to be updated in a thread safe manner for Netcf and Winforms
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker( OnLostFocus ) );
                return;
            }

            try
            {
                // The handler is detached before the list is cleared, so a level change cannot
                // rebuild a list that is hidden.
                HmiScreen.Shell.Access.OnAccessLevelChanged -= OnAccessLevel_Changed;

                // Unhooks every item from its tag and disposes it, so hidden rows get no value
                // updates.
                ClearVarList();

                // UpdateVarList shows the list again on the next focus.
                listBoxVars.Hide();
            }
            catch ( Exception ex )
            {
                HmiScreen.Shell.Log.Error( string.Format( "{0} OnLostFocus error: {1}", Title, ex.Message ) );
            }
            finally
            {
                base.OnLostFocus();
            }
        }


        /// <summary>
        /// Needs the shell's skin, so without a shell the designer colours stay.
        /// </summary>
        private void applySkin()
        {
            if ( Shell == null ) return;

            //-- Background
            HmiSkinner.Apply( this );

            //-- Top Info Box
            HmiSkinner.Apply( boxInfo, SkinType.Regular );

            //-- Description Box
            HmiSkinner.Apply( boxDescription, SkinType.Light );

            //-- Enter Button
            HmiSkinner.Apply( btEdit, SkinType.Regular );

            //-- Panel
            HmiSkinner.Apply( panelList, SkinType.Dark );

            //-- List BackColor
            listBoxVars.BackColor = Shell.Skin.ListBackground;
        }


        /// <summary>
        /// Fonts and colours come from the shell skin. Selected and unselected states use the same
        /// font, so only the colour changes.
        /// </summary>
        private void applySkinToListItem( TouchListDefaultItemA item )
        {

            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker<TouchListDefaultItemA>( applySkinToListItem ), item );
                return;
            }

            // Sub text is drawn at 80% of the list font size. For example, 10 pt text gives 8 pt
            // sub text.
            float scaleDown = 0.8F;

            //-- List Item
            item.TextFont = new Font( Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle );
            item.TextFontSelected = new Font( Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle );
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font( Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * scaleDown, Shell.Skin.ListFontStyle );
            item.SubTextFontSelected = new Font( Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * scaleDown, Shell.Skin.ListFontStyle );
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            // The odd and even colours alternate the row backgrounds. Both selected colours are
            // the same, so a selected row looks the same on either parity.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }



        /// <summary>
        /// Init the list item with the given tag
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        private TouchListDefaultItemA initItem( ITag tag )
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA( listBoxVars );
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;

            item.ShowSubText = true;
            item.TrimText = true;

            item.Tag = tag;

            // A null tag gives a selectable row with no text and no value handler.
            if ( tag != null )
            {
                item.Text = tag.HmiLabel;
                item.SubText = FormatTagInfo( tag );

                // Every handler added here must be removed in ClearVarList.
                item.OnTagValueChange += item_OnTagValueChange;
            }

            applySkinToListItem( item );

            return item;
        }



        /// <summary>
        /// Remove all tag items and dispose
        /// </summary>
        private void ClearVarList()
        {
            // The finally block empties the list even if unhooking or disposing one item throws.
            // Items after that one are then neither unhooked nor disposed.
            try
            {
                // Unhook all the events
                foreach ( TouchListDefaultItemA item in listBoxVars.Items )
                {
                    item.OnTagValueChange -= item_OnTagValueChange;
                    item.Dispose();
                }
            }
            finally
            {
                listBoxVars.Items.Clear();
            }
        }



        /// <summary>
        /// Update the list of vars according to the active access level
        /// </summary>
        private void UpdateVarList()
        {
            // Controls need to be updated in a thread safe manner for Netcf and Winforms
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker( UpdateVarList ) );
                return;
            }

            // Filter the list by AccessLevel
            var level = HmiScreen.Shell.Access.ActiveLevel;

            // Levels do not add up. Each level shows only the tags flagged for that level, and a
            // level other than Zero, One or Two gives an empty list. Rows are sorted by label. The
            // query runs only when the foreach below enumerates it.
            var configList = from t in HmiScreen.Shell.TagsManager
                             where level == HmiSecurityAccess.Level.Zero && t.IsConfigLevel0 ||
                                   level == HmiSecurityAccess.Level.One && t.IsConfigLevel1 ||
                                   level == HmiSecurityAccess.Level.Two && t.IsConfigLevel2
                             orderby t.HmiLabel
                             select t;

            // Layout is suspended while every row is replaced, and it resumes after the index is
            // restored.
            listBoxVars.SuspendLayout();
            ClearVarList();

            foreach ( ITag tag in configList )
            {
                // Add all the items
                TouchListDefaultItemA newitem = initItem( tag );

                listBoxVars.Items.Add( newitem );
            }

            // selectedIndex is kept from the old list. After the rebuild the same position is
            // selected again, or the nearest one if the list got shorter.
            listBoxVars.UpdateList();

            // Update either the nearest index or the same index, if it's inrange
            listBoxVars.setIndexInRange( selectedIndex );

            listBoxVars.ResumeLayout();
            listBoxVars.Show();
        }



        /// <summary>
        /// New value for list item
        /// </summary>
        private void item_OnTagValueChange( object sender, TagEventArgs e )
        {
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker<TouchListDefaultItemA, TagEventArgs>( item_OnTagValueChange ), sender, e );
                return;
            }

            // The sender is the list item, because initItem hooks the item's event and not the
            // tag's.
            TouchListDefaultItemA item = sender as TouchListDefaultItemA;

            if ( item != null )
            {
                item.SubText = FormatTagInfo( item.Tag as ITag );
            }
        }



        /// <summary>
        /// Format the given tag to show the value and units
        /// Specialize for handling float, hex numbers
        /// </summary>
        /// <param name="tag">Tag</param>
        /// <returns></returns>
        private string FormatTagInfo( ITag tag )
        {
            // Doubles and ints use their EU value and units, and other tags use the raw value and
            // Units. For example, the value string "12.5" with units "mm" gives "12.5 mm". A null
            // tag gives an empty string.
            string info;

            if ( tag == null )
            {
                info = string.Empty;
            }
            else if ( tag is TagDouble )
            {
                // Float value format
                info = ( (TagDouble)tag ).EU.HmiValueStr + " " + ( (TagDouble)tag ).EU.HmiUnitsStr;
            }
            else if ( tag is TagInt )
            {
                // Hex value format
                if ( tag.Groups.Contains( "HEX" ) )
                {
                    // Tags in the HEX group show a "0x" prefix. btEdit_Click parses them back with
                    // FromHex, so the two formats must stay matched.
                    info = string.Format( "0x{0} {1}", TagInt.ToHex( ( (TagInt)( ITag )tag ).EU.Value ), ( (TagInt)( ITag )tag ).EU.HmiUnitsStr );
                }
                else
                {
                    info = ( (TagInt)( ITag )tag ).EU.HmiValueStr + " " + ( (TagInt)( ITag )tag ).EU.HmiUnitsStr;
                }
            }
            else
            {
                // Default value format
                info = tag.HmiValueStr + " " + tag.Units;
            }

            return info;
        }



        /// <summary>
        /// Update the description of the selected tag
        /// </summary>
        private void updateSelectedTagInfo()
        {
            // UI Control thread safety for Netcf/Winforms that have different control implentation  
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker( updateSelectedTagInfo ) );
                return;
            }

            // -1 means nothing has been selected yet, so the description is cleared.
            if ( selectedIndex >= 0 )
            {
                var tag = (ITag)listBoxVars.Items[ selectedIndex ].Tag;
                boxDescription.Text = tag.Description;
            }
            else
            {
                boxDescription.Text = string.Empty;
            }
        }


        #endregion



        #region Event Handlers

        /// <summary>
        /// Index of the selected list item
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// Handle the selection change for the list items
        /// </summary>
        private void listBoxVars_OnSelectedIndexChanged( object sender, int oldIndex, int newIndex )
        {
            // UI Control thread safety for Netcf/Winforms that have different control implentation  
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker<object, int, int>( listBoxVars_OnSelectedIndexChanged ), sender, oldIndex, newIndex );
                return;
            }

            // -1 index is selected when touch items away or processing the list update, so ignore
            if ( newIndex < 0 ) return;

            // New Selection
            selectedIndex = newIndex;

            // Update the description for the selected tag
            updateSelectedTagInfo();
        }


        /// <summary>
        /// Handle the scroll end mouse up events to select the item 
        /// that the mouse is over after a scroll event.
        /// </summary>
        private void listBoxVars_MouseUp( object sender, MouseEventArgs e )
        {
            // UI Control thread safety for Netcf/Winforms that have different control implentation  
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker<object, MouseEventArgs>( listBoxVars_MouseUp ), sender, e );
                return;
            }

            // The stored index is used, not the one under the pointer.
            listBoxVars.selectIfInView( selectedIndex );
        }


        /// <summary>
        /// Handle the scroll end mouse up events to select the item 
        /// that the mouse is over after a scroll event.
        /// </summary>
        private void listBoxVars_ScrollDecelEnd( object sender, EventArgs e )
        {
            // UI Control thread safety for Netcf/Winforms that have different control implentation  
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker<object, EventArgs>( listBoxVars_ScrollDecelEnd ), sender, e );
                return;
            }

            listBoxVars.selectIfInView( selectedIndex );
        }


        /// <summary>
        /// Raised when access level changes
        /// </summary>
        private void OnAccessLevel_Changed( object sender, AccessLevelChangedEventArgs e )
        {
            // UpdateVarList marshals itself, so this event may be raised on any thread.
            UpdateVarList();
        }


        /// <summary>
        /// Open the Editor screen with the tag chosen
        /// </summary>
        private void btEdit_Click( object sender, EventArgs e )
        {
            // UI Control thread safety for Netcf/Winforms that have different control implentation  
            if ( this.InvokeRequired )
            {
                Invoke( new MethodInvoker<object, EventArgs>( btEdit_Click ), sender, e );
                return;
            }

            // Prompt for a new value
            try
            {
                // Each edit path matches the format chosen in FormatTagInfo, so a value goes back
                // in the form it was shown in.
                if ( selectedIndex >= 0 )
                {
                    TouchListDefaultItemA item = (TouchListDefaultItemA)listBoxVars.Items[ selectedIndex ];
                    ITag tag = (ITag)item.Tag;

                    if ( tag is TagDouble )
                    {
                        ( (TagDouble)( ITag )tag ).EU.HmiValueStr = Shell.ShowEditor( tag );
                    }
                    else if ( tag is TagInt )
                    {
                        // The editor result is read once and then parsed according to the tag's
                        // HEX membership.
                        string val = Shell.ShowEditor( tag );

                        // Handle Hex Value format
                        if ( tag.Groups.Contains( "HEX" ) )
                        {
                            ( (TagInt)( ITag )tag ).EU.Value = TagInt.FromHex( val );
                        }
                        else
                        {
                            ( (TagInt)( ITag )tag ).EU.HmiValueStr = val;
                        }
                    }
                    else
                    {
                        tag.HmiValueStr = Shell.ShowEditor( tag );
                    }
                }
            }
            catch
            {
                // Maybe user canceled the value editor
            }
        }

        #endregion



        #region Designer

        private IContainer components;
        private HmiLabel boxInfo;
        private HmiPanel panelList;
        private HmiTextViewer boxDescription;
        private TouchListBoxA listBoxVars;
        private HmiButton btEdit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.panelList = new HmiPanel();
            this.listBoxVars = new TouchListBoxA();
            this.boxDescription = new HmiTextViewer();
            this.boxInfo = new HmiLabel();
            this.btEdit = new HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add( this.listBoxVars );
            this.panelList.Location = new System.Drawing.Point( 7, 6 );
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size( 349, 381 );
            // 
            // listBoxVars
            // 
            this.listBoxVars.Location = new System.Drawing.Point( 3, 3 );
            this.listBoxVars.Name = "listBoxVars";
            this.listBoxVars.Size = new System.Drawing.Size( 343, 375 );
            this.listBoxVars.TabIndex = 1;
            this.listBoxVars.Text = "touchListBox1";
            this.listBoxVars.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged( this.listBoxVars_OnSelectedIndexChanged );
            this.listBoxVars.ScrollDecelEnd += new System.EventHandler<System.EventArgs>( this.listBoxVars_ScrollDecelEnd );
            this.listBoxVars.MouseUp += new System.Windows.Forms.MouseEventHandler( this.listBoxVars_MouseUp );
            // 
            // boxDescription
            // 
            this.boxDescription.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.boxDescription.BackColor = System.Drawing.Color.Transparent;
            this.boxDescription.BorderColor = System.Drawing.Color.Transparent;
            this.boxDescription.Font = new System.Drawing.Font( "Tahoma", 14F, System.Drawing.FontStyle.Regular );
            this.boxDescription.Location = new System.Drawing.Point( 373, 143 );
            this.boxDescription.Name = "boxDescription";
            this.boxDescription.Opacity = ( (byte)( 100 ) );
            this.boxDescription.Radius = 15;
            this.boxDescription.Size = new System.Drawing.Size( 206, 175 );
            this.boxDescription.TabIndex = 1;
            this.boxDescription.Text = "no description";
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Font = new System.Drawing.Font( "Tahoma", 12F, System.Drawing.FontStyle.Italic );
            this.boxInfo.Location = new System.Drawing.Point( 373, 6 );
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size( 206, 117 );
            this.boxInfo.Text = "Select VAR then touch Edit to change the value.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font( "Tahoma", 16F, System.Drawing.FontStyle.Regular );
            this.btEdit.Location = new System.Drawing.Point( 435, 347 );
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size( 91, 40 );
            this.btEdit.TabIndex = 17;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler( this.btEdit_Click );
            // 
            // ConfigVarsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add( this.btEdit );
            this.Controls.Add( this.boxDescription );
            this.Controls.Add( this.boxInfo );
            this.Controls.Add( this.panelList );
            this.Name = "ConfigVarsScreen";
            this.Size = new System.Drawing.Size( 597, 393 );
            this.panelList.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        #endregion

    }
}
