/*
 * Applies the current skin's colours, fonts and shapes to screens and controls. Each Apply
 * overload handles one control type and uses the HmiComponentType of the container to pick the
 * section of the skin: Shell, Menu, Screen, Box or SubBox. The skin is read from the shell on each
 * access, so a skin swapped on the shell is used by the next Apply. The static type of the
 * argument decides at compile time which overload runs, so a button held in a Control variable
 * gets only the generic Control treatment.
 */
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    public class HmiSkinner
    {
        #region Constructor(s)
        public HmiSkinner(IHmiShell shell)
        {
            Shell = shell;
        }
        #endregion

        #region Private Properties
        private IHmiShell Shell { get; set; }
        private HmiSkin Skin
        {
            get { return Shell.SkinV3; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Pins each child's current text colour before recolouring the screen. Reversing the order
        /// would pin Skin.Screen.Text into every child instead of the colour it had.
        /// </summary>
        public void Apply(HmiScreen screen)
        {
            keepForeColor(screen.Controls);   // as in .NET CF, a control does not take the screen's text colour
            screen.BackColor = Skin.Screen.Background;
            screen.ForeColor = Skin.Screen.Text;
        }

        /// <summary>
        /// The background becomes transparent for every parent. ForeColor is set only for the five
        /// listed parents and stays as it was for any other value. Menu children take the menu
        /// list's text colour.
        /// </summary>
        public void Apply(Control ctl, HmiComponentType parent)
        {
            ctl.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell: ctl.ForeColor = Skin.Shell.Text; break;
                case HmiComponentType.Menu: ctl.ForeColor = Skin.Menu.List.Text; break;

                case HmiComponentType.Screen: ctl.ForeColor = Skin.Screen.Text; break;
                case HmiComponentType.Box: ctl.ForeColor = Skin.Box.Text; break;
                case HmiComponentType.SubBox: ctl.ForeColor = Skin.SubBox.Text; break;
            }
        }

        /// <summary>
        /// parent is not read, so every panel gets the shell background.
        /// </summary>
        public void Apply(Panel pnl, HmiComponentType parent)
        {
            pnl.BackColor = Skin.Shell.Background;
        }

        /// <summary>
        /// Sets the list background from the parent section, with Shell and unknown parents falling
        /// back to the Box list. It then colours the items alternately: items 0, 1 and 2 get
        /// BackgroundOne, BackgroundTwo and BackgroundOne. The loop stops at the first item that is
        /// not an IHmiTouchListItem, so items after it keep their current look.
        /// </summary>
        public void Apply(TouchListBox list, HmiComponentType parent)
        {
            switch (parent)
            {
                case HmiComponentType.Menu: list.BackColor = Skin.Menu.Background; break;
                case HmiComponentType.SubBox: list.BackColor = Skin.SubBox.List.BackgroundOne; break;
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                default:
                    list.BackColor = Skin.Box.List.BackgroundOne; break;
            }
            bool useBackOne = true;
            foreach (TouchListItem i in list.Items)
            {
                IHmiTouchListItem item = i as IHmiTouchListItem;
                if (item == null) { break; }
                Apply(item, parent, useBackOne);
                useBackOne = !useBackOne;
            }
        }

        /// <summary>
        /// Shell and unknown parents use the Box list, so skin is never null here. Fonts are
        /// created anew on each call from the skin's family with the list's sizes, and selected and
        /// unselected fonts are identical. Only the selected sub-text colour is set; the unselected
        /// sub-text colour stays unchanged.
        /// </summary>
        public void Apply(IHmiTouchListItem item, HmiComponentType parent, bool useBackOne)
        {
            HmiListSkin skin = null;
            switch (parent)
            {
                case HmiComponentType.Menu: skin = Skin.Menu.List; break;
                case HmiComponentType.SubBox: skin = Skin.SubBox.List; break;
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                default: skin = Skin.Box.List; break;
            }
            if (skin != null)
            {
                item.TextFont = new Font(Skin.FontFamily, skin.FontSize, skin.FontStyle);
                item.SubTextFont = new Font(Skin.FontFamily, skin.SubFontSize, skin.FontStyle);
                item.TextFontSelected = new Font(Skin.FontFamily, skin.FontSize, skin.FontStyle);
                item.SubTextFontSelected = new Font(Skin.FontFamily, skin.SubFontSize, skin.FontStyle);
                item.TextFontColor = skin.Text;
                item.TextFontColorSelected = item.SubTextFontColorSelected = skin.SelectedText;
                item.BackgroundColorSelected = skin.SelectedBackground;
                item.BackgroundColor = useBackOne ? skin.BackgroundOne : skin.BackgroundTwo;
            }
        }
        
        /// <summary>
        /// Uses one flat colour, the top stop of a gradient. A panel inside a Box takes the SubBox
        /// top, and any other parent the Box top.
        /// </summary>
        public void Apply(HmiPanel pnl, HmiComponentType parent)
        {
            switch (parent)
            {
                case HmiComponentType.Box: pnl.BackColor = Skin.SubBox.GradientTop; break;
                case HmiComponentType.Screen:
                default: pnl.BackColor = Skin.Box.GradientTop; break;
            }
        }
        
        /// <summary>
        /// Fixes the corner radius at 15 and sets only the first and last gradient stops, leaving
        /// Color2 and Color3 as they were. The skin section is one level below the parent: a Shell
        /// parent uses Shell.Box, a Box parent uses SubBox, and every other parent uses Box.
        /// </summary>
        public void Apply(HmiRoundPanel pnl, HmiComponentType parent)
        {
            pnl.BackColor = Color.Transparent;
            pnl.Radius = 15;
            switch (parent)
            {
                case HmiComponentType.Shell:
                    pnl.BorderColor = Skin.Shell.Box.Border;
                    pnl.GradientBackground.Color1 = Skin.Shell.Box.GradientTop;
                    pnl.GradientBackground.Color4 = Skin.Shell.Box.GradientBottom;
                    break;
                case HmiComponentType.Box:
                    pnl.BorderColor = Skin.SubBox.Border;
                    pnl.GradientBackground.Color1 = Skin.SubBox.GradientTop;
                    pnl.GradientBackground.Color4 = Skin.SubBox.GradientBottom;
                    break;
                case HmiComponentType.Menu:
                case HmiComponentType.Screen:
                default:
                    pnl.BorderColor = Skin.Box.Border;
                    pnl.GradientBackground.Color1 = Skin.Box.GradientTop;
                    pnl.GradientBackground.Color4 = Skin.Box.GradientBottom;
                    break;
            }
        }
        
        public void Apply(HmiLabel lb, HmiComponentType parent)
        {
            Apply(lb, parent, HmiSkinStyle.Regular);
        }
        /// <summary>
        /// Any style other than Regular switches to the highlight colour, but only under Box and
        /// SubBox. Shell, Menu and Screen labels ignore style, and Menu labels take the screen text
        /// colour.
        /// </summary>
        public void Apply(HmiLabel lb, HmiComponentType parent, HmiSkinStyle style)
        {
            lb.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell: lb.ForeColor = Skin.Shell.Text; break;
                case HmiComponentType.Menu: lb.ForeColor = Skin.Screen.Text; break;

                case HmiComponentType.Box: lb.ForeColor = style == HmiSkinStyle.Regular ? Skin.Box.Text : Skin.Box.Highlight; break;
                case HmiComponentType.SubBox: lb.ForeColor = style == HmiSkinStyle.Regular ? Skin.SubBox.Text : Skin.SubBox.Highlight; break;
                case HmiComponentType.Screen:
                default: lb.ForeColor = Skin.Screen.Text; break;
            }
        }

        /// <summary>
        /// Opacity byte.MaxValue is 255, fully opaque. Shell, Menu and any other parent have no
        /// button skin, so those buttons only get the transparent backgrounds and the opacity. The
        /// focused state reuses the normal border and gradient, and Color1 to Color4 map to top,
        /// top-middle, bottom-middle and bottom.
        /// </summary>
        public void Apply(HmiButton btn, HmiComponentType parent)
        {
            btn.BackColor = btn.DisabledBackColor = Color.Transparent;
            btn.Opacity = byte.MaxValue;
            HmiButtonSkin skin = null;
            switch (parent)
            {
                case HmiComponentType.Screen: skin = Skin.Screen.Button; break;
                case HmiComponentType.Box: skin = Skin.Box.Button; break;
                case HmiComponentType.SubBox: skin = Skin.SubBox.Button; break;
            }

            if (skin != null)
            {
                btn.ForeColor = skin.Text;
                btn.DisabledColor = skin.DisabledText;

                btn.BorderColor = btn.BorderColorFocused = skin.Border;
                btn.BorderColorDisabled = skin.DisabledBorder;
                btn.BorderColorPressed = skin.PressedBorder;

                btn.GradientBackground.Color1 = btn.GradientBackgroundFocused.Color1 = skin.GradientTop;
                btn.GradientBackground.Color2 = btn.GradientBackgroundFocused.Color2 = skin.GradientTopMiddle;
                btn.GradientBackground.Color3 = btn.GradientBackgroundFocused.Color3 = skin.GradientBottomMiddle;
                btn.GradientBackground.Color4 = btn.GradientBackgroundFocused.Color4 = skin.GradientBottom;

                btn.GradientBackgroundDisabled.Color1 = skin.DisabledGradientTop;
                btn.GradientBackgroundDisabled.Color2 = skin.DisabledGradientTopMiddle;
                btn.GradientBackgroundDisabled.Color3 = skin.DisabledGradientBottomMiddle;
                btn.GradientBackgroundDisabled.Color4 = skin.DisabledGradientBottom;

                btn.GradientBackgroundPressed.Color1 = skin.PressedGradientTop;
                btn.GradientBackgroundPressed.Color2 = skin.PressedGradientTopMiddle;
                btn.GradientBackgroundPressed.Color3 = skin.PressedGradientBottomMiddle;
                btn.GradientBackgroundPressed.Color4 = skin.PressedGradientBottom;

            }
        }
        /// <summary>
        /// Only the background is set; parent does not change the result, and the same holds for
        /// the multiline box, picture box, waiting bar and wait cursor below.
        /// </summary>
        public void Apply(HmiRoundTextBox box, HmiComponentType parent)
        {
            box.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell:
                case HmiComponentType.Menu:
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                case HmiComponentType.SubBox:
                default: 

                    break;
            }
        }
        public void Apply(HmiRoundMultilineTextBox box, HmiComponentType parent)
        {
            box.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell:
                case HmiComponentType.Menu:
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                case HmiComponentType.SubBox:
                default:

                    break;
            }
        }
        /// <summary>
        /// Unlike the other overloads, this one leaves the background alone. Text colour is set
        /// only under Screen, Box and SubBox, and other parents keep theirs.
        /// </summary>
        public void Apply(HmiTextViewer view, HmiComponentType parent)
        {
            switch (parent)
            {
                case HmiComponentType.Screen: view.ForeColor = Skin.Screen.Text; break;
                case HmiComponentType.Box: view.ForeColor = Skin.Box.Text; break;
                case HmiComponentType.SubBox: view.ForeColor = Skin.SubBox.Text; break;
            }
        }
        /// <summary>
        /// Radio buttons, and check boxes below, get a transparent background and the section's
        /// text colour under Screen, Box or SubBox; other parents keep their text colour.
        /// </summary>
        public void Apply(HmiRadio radio, HmiComponentType parent)
        {
            radio.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Screen: radio.ForeColor = Skin.Screen.Text; break;
                case HmiComponentType.Box: radio.ForeColor = Skin.Box.Text; break;
                case HmiComponentType.SubBox: radio.ForeColor = Skin.SubBox.Text; break;
            }
        }
        public void Apply(HmiCheckbox box, HmiComponentType parent)
        {
            box.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Screen: box.ForeColor = Skin.Screen.Text; break;
                case HmiComponentType.Box: box.ForeColor = Skin.Box.Text; break;
                case HmiComponentType.SubBox: box.ForeColor = Skin.SubBox.Text; break;
            }
        }
        public void Apply(HmiPictureBox box, HmiComponentType parent)
        {
            box.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell:
                case HmiComponentType.Menu:
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                case HmiComponentType.SubBox:
                default:

                    break;
            }
        }
        public void Apply(HmiWaitingBar bar, HmiComponentType parent)
        {
            bar.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell:
                case HmiComponentType.Menu:
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                case HmiComponentType.SubBox:
                default:

                    break;
            }
        }
        public void Apply(HmiWaitCursor curs, HmiComponentType parent)
        {
            curs.BackColor = Color.Transparent;
            switch (parent)
            {
                case HmiComponentType.Shell:
                case HmiComponentType.Menu:
                case HmiComponentType.Screen:
                case HmiComponentType.Box:
                case HmiComponentType.SubBox:
                default:

                    break;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Walks every control below the given collection, depth first, through the recursive call
        /// at the end.
        /// </summary>
        private static void keepForeColor(Control.ControlCollection controls)
        {
            foreach (Control ctl in controls)
            {
                // Reading ForeColor on a control with no colour of its own returns the one
                // inherited from its parent. Writing it back stores that as the control's own, so
                // a later change to the screen's ForeColor no longer reaches it.
                ctl.ForeColor = ctl.ForeColor;
                HmiButton btn = ctl as HmiButton;   // its Enabled sets its own colours; an empty one would be the screen's again
                if (btn != null && btn.ForeColor.IsEmpty) btn.ForeColor = ctl.ForeColor;
                if (btn != null && btn.DisabledColor.IsEmpty) btn.DisabledColor = ctl.ForeColor;
                keepForeColor(ctl.Controls);
            }
        }
        #endregion
    }
}
