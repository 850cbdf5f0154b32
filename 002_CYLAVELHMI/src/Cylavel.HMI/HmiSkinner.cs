/*
 * Sets colors, borders, gradients and opacity on HMI controls and widgets according to a SkinType.
 * Some values come from the skin object of the shell service, found through the OpenNETCF IoC root
 * work item, and the rest are fixed colors or DefaultHmiSkinV2 constants. The many Apply overloads
 * are chosen by the compile-time type of the argument. The basic ones (screens, sub screens,
 * widgets) pass through Control. Controls with richer color properties, such as buttons, round
 * panels and text boxes, get their own switch. No method keeps state between calls, so skinning
 * the same control again simply overwrites whatever properties that case sets.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using OpenNETCF.IoC;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;

namespace Cylavel.HMI
{
    /// <summary>
    /// Selects which color set an Apply or Control call uses. Each method maps these values on its
    /// own terms, so the same value can give different colors on different controls. Values a
    /// method does not list fall to its default case, and so does any integer cast to SkinType
    /// outside Regular through Sub.
    /// </summary>
    public enum SkinType
    {
        /// <summary>
        /// Usually the dark default look. In most switches it shares the default case.
        /// </summary>
        Regular,
        Light,
        Dark,
        Highlight,
        /// <summary>
        /// For controls the user can change. Buttons, round panels and text boxes give it blue
        /// tones instead of grey.
        /// </summary>
        Editable,
        /// <summary>
        /// Used for shell chrome. Round panels, HmiPanel and buttons take
        /// DefaultHmiSkinV2.APIDarkBlue here rather than a skin property.
        /// </summary>
        Shell,
        /// <summary>
        /// Used for sub-panel areas. Where listed, it reads
        /// ScreenSubPanelBackground/ScreenSubPanelText from the shell skin or uses black text.
        /// </summary>
        Sub,
    }

    /// <summary>
    /// static class to set control skins based on current skin object
    /// </summary>
    internal static class HmiSkinner
    {
        /// <summary>
        /// shell reference
        /// </summary>
        public static IHmiShell Shell
        {
            // Resolves the shell from the IoC service container on every access, so each
            // Shell.Skin read in this class repeats the lookup. Every method that reads the skin
            // therefore needs an IHmiShell registered before it runs, and it picks up a changed
            // registration on the next call.
            get { return RootWorkItem.Services.Get<IHmiShell>(); }
        }

        /// <summary>
        /// skin an arbitray control
        /// </summary>
        /// <param name="ctl">control to skin</param>
        /// <param name="type">type of skin</param>
        public static void Control(Control ctl, SkinType type)
        {
            // Sets only BackColor and ForeColor. Every other property of the control is left as it
            // was.
            switch (type)
            {
                case SkinType.Regular:
                case SkinType.Highlight:
                case SkinType.Editable:
                case SkinType.Shell:
                // Regular, Highlight, Editable, Shell and any unlisted value all get the plain
                // screen background and text from the current skin.
                default:
                    ctl.BackColor = Shell.Skin.ScreenBackground;
                    ctl.ForeColor = Shell.Skin.ScreenText;
                    break;

                // Light, Dark and Sub each read the matching background/text pair from the skin,
                // so changing those skin properties changes every control skinned this way.
                case SkinType.Light:
                    ctl.BackColor = Shell.Skin.ScreenLightPanelBackground;
                    ctl.ForeColor = Shell.Skin.ScreenLightPanelText;
                    break;

                case SkinType.Dark:
                    ctl.BackColor = Shell.Skin.ScreenDarkPanelBackground;
                    ctl.ForeColor = Shell.Skin.ScreenDarkPanelText;
                    break;

                case SkinType.Sub:
                    ctl.BackColor = Shell.Skin.ScreenSubPanelBackground;
                    ctl.ForeColor = Shell.Skin.ScreenSubPanelText;
                    break;
            }
        }

        /// <summary>
        /// skin a panel
        /// </summary>
        /// <param name="pnl">panel to skin</param>
        /// <param name="type">type of skin</param>
        public static void Panel(Panel pnl, SkinType type)
        {
            // Adds nothing over Control. A Panel argument gets exactly the same two colors Control
            // would give it.
            Control(pnl, type);
        }

        /// <summary>
        /// skin an hmi screen
        /// </summary>
        /// <param name="screen">screen</param>
        public static void Apply(HmiScreen screen)
        {
            // Screens always get the Regular pair (ScreenBackground/ScreenText), whatever look the
            // caller might want. No SkinType is accepted.
            Control(screen, SkinType.Regular);
        }

        /// <summary>
        /// skin a sub screen
        /// </summary>
        /// <param name="sub"></param>
        public static void Apply(HmiSubScreen sub)
        {
            // Sub screens also use Regular, not SkinType.Sub. A sub screen therefore starts with
            // the normal screen colors unless something skins it again.
            Control(sub, SkinType.Regular);
        }

        /// <summary>
        /// skin an hmi widget
        /// </summary>
        /// <param name="widget"></param>
        /// <param name="type"></param>
        public static void Apply(HmiWidget widget, SkinType type)
        {
            // Widgets are skinned like any control with the chosen type. The richer widget
            // overloads further down only run when the argument's static type is that widget
            // class.
            Control(widget, type);
        }

        /// <summary>
        /// skin an hmi panel
        /// </summary>
        /// <param name="pnl"></param>
        public static void Apply(HmiPanel pnl, SkinType type)
        {
            // Only this overload guards its work. An exception while reading the skin or setting a
            // color is logged through the shell's log with its message, and the call returns
            // normally, possibly after the BackColor was set but before the ForeColor.
            try
            {
                switch (type)
                {
                    case SkinType.Regular:
                    case SkinType.Highlight:
                    case SkinType.Editable:
                    // Unlike Control, Shell is not part of this default group. It has its own case
                    // below.
                    default:
                        pnl.BackColor = Shell.Skin.ScreenBackground;
                        // ForeColor is black in every branch. Only the BackColor depends on the
                        // type, so panel text stays black even on the dark background.
                        pnl.ForeColor = Color.Black;
                        break;

                    case SkinType.Light:
                        pnl.BackColor = Shell.Skin.ScreenLightPanelBackground;
                        pnl.ForeColor = Color.Black;
                        break;

                    case SkinType.Dark:
                        pnl.BackColor = Shell.Skin.ScreenDarkPanelBackground;
                        pnl.ForeColor = Color.Black;
                        break;

                    case SkinType.Sub:
                        pnl.BackColor = Shell.Skin.ScreenSubPanelBackground;
                        pnl.ForeColor = Color.Black;
                        break;

                    case SkinType.Shell:
                        // This is a fixed constant rather than a skin property, so it does not
                        // follow changes to the shell's skin.
                        pnl.BackColor = DefaultHmiSkinV2.APIDarkBlue;
                        pnl.ForeColor = Color.Black;
                        break;
                }
            }
            catch (Exception ex)
            {
                // ex.Message alone is logged. The stack trace and exception type are dropped, so
                // the log line only says what failed, not where.
                Shell.Log.Error(string.Format("HmiSkinner Exception: {0}", ex.Message));
            }
        }

        /// <summary>
        /// skin a round panel
        /// </summary>
        /// <param name="pnl"></param>
        /// <param name="type"></param>
        public static void Apply(HmiRoundPanel pnl, SkinType type)
        {
            // Uses a corner radius of 15 when the caller gives none.
            Apply(pnl, type, 15);
        }

        /// <summary>
        /// skin a round panel
        /// </summary>
        /// <param name="pnl"></param>
        /// <param name="type"></param>
        public static void Apply(HmiRoundPanel pnl, SkinType type, int radius)
        {
            // Opacity and Radius are set before the switch, so every type, including unlisted
            // values, gets full opacity and the requested radius.
            pnl.Opacity = 255;
            pnl.Radius = radius;
            // Each case sets the border color, a 2.0 border width and all four gradient stops.
            // Because all four are always written, no stop from an earlier skin survives a
            // re-skin.
            switch (type)
            {
                case SkinType.Regular:
                    pnl.BorderColor = Color.Black;
                    pnl.BorderWidth = 2.0f;
                    // Three-argument FromArgb gives alpha 255. The stops go 84 → 63 → 63 → 84,
                    // dark in the middle and lighter at both ends.
                    pnl.GradientBackground.Color1 = Color.FromArgb(84, 84, 84);
                    pnl.GradientBackground.Color2 = Color.FromArgb(63, 63, 63);
                    pnl.GradientBackground.Color3 = Color.FromArgb(63, 63, 63);
                    pnl.GradientBackground.Color4 = Color.FromArgb(84, 84, 84);
                    break;

                // Border in the skin-class blue, and all four stops the same dark blue, so the
                // panel looks flat rather than shaded.
                case SkinType.Shell:
                    pnl.BorderColor = DefaultHmiSkinV2.ZenritroBlue;
                    pnl.BorderWidth = 2.0f;
                    pnl.GradientBackground.Color1 = DefaultHmiSkinV2.APIDarkBlue;
                    pnl.GradientBackground.Color2 = DefaultHmiSkinV2.APIDarkBlue;
                    pnl.GradientBackground.Color3 = DefaultHmiSkinV2.APIDarkBlue;
                    pnl.GradientBackground.Color4 = DefaultHmiSkinV2.APIDarkBlue;
                    break;

                // The default label sits beside Light, so any value not listed (including a cast
                // integer) gets a white panel with a black border. C# allows the default label
                // anywhere in the switch.
                case SkinType.Light:
                default:
                    pnl.BorderColor = Color.Black;
                    pnl.BorderWidth = 2.0f;
                    pnl.GradientBackground.Color1 = Color.White;
                    pnl.GradientBackground.Color2 = Color.White;
                    pnl.GradientBackground.Color3 = Color.White;
                    pnl.GradientBackground.Color4 = Color.White;
                    break;

                // Blue gradient from lightest (68,119,205) through (58,99,185) to darkest
                // (38,59,145), lighter at the first stop and darker at the last.
                case SkinType.Editable:
                    pnl.BorderColor = Color.Black;
                    pnl.BorderWidth = 2.0f;
                    pnl.GradientBackground.Color1 = Color.FromArgb(68, 119, 205);
                    pnl.GradientBackground.Color2 = Color.FromArgb(58, 99, 185);
                    pnl.GradientBackground.Color3 = Color.FromArgb(58, 99, 185);
                    pnl.GradientBackground.Color4 = Color.FromArgb(38, 59, 145);
                    break;

                // The only round-panel case with a silver border, set on a flat black fill.
                case SkinType.Dark:
                    pnl.BorderColor = Color.Silver;
                    pnl.BorderWidth = 2.0f;
                    pnl.GradientBackground.Color1 = Color.FromArgb(0, 0, 0);
                    pnl.GradientBackground.Color2 = Color.FromArgb(0, 0, 0);
                    pnl.GradientBackground.Color3 = Color.FromArgb(0, 0, 0);
                    pnl.GradientBackground.Color4 = Color.FromArgb(0, 0, 0);
                    break;

                // Yellow shading: 255 at the first stop, 235 in the middle two and 195 at the
                // last, with blue always 0.
                case SkinType.Highlight:
                    pnl.BorderColor = Color.Black;
                    pnl.BorderWidth = 2.0f;
                    pnl.GradientBackground.Color1 = Color.FromArgb(255, 255, 0);
                    pnl.GradientBackground.Color2 = Color.FromArgb(235, 235, 0);
                    pnl.GradientBackground.Color3 = Color.FromArgb(235, 235, 0);
                    pnl.GradientBackground.Color4 = Color.FromArgb(195, 195, 0);
                    break;

                // Here the skin is read four times, once per stop, and each read repeats the
                // service lookup. All four end up as ScreenSubPanelBackground.
                case SkinType.Sub:
                    pnl.BorderColor = Color.Black;
                    pnl.BorderWidth = 2.0f;
                    pnl.GradientBackground.Color1 = Shell.Skin.ScreenSubPanelBackground;
                    pnl.GradientBackground.Color2 = Shell.Skin.ScreenSubPanelBackground;
                    pnl.GradientBackground.Color3 = Shell.Skin.ScreenSubPanelBackground;
                    pnl.GradientBackground.Color4 = Shell.Skin.ScreenSubPanelBackground;
                    break;
            }
        }

        /// <summary>
        /// skin a label
        /// </summary>
        /// <param name="lb"></param>
        /// <param name="type"></param>
        public static void Apply(HmiLabel lb, SkinType type)
        {
            // The label is always transparent, so it shows the parent's background. Only the text
            // color depends on the type.
            lb.BackColor = Color.Transparent;
            // White text goes with the dark looks and black text with the light ones. Light,
            // Highlight and Sub are separate cases, but all three set the same black.
            switch (type)
            {
                case SkinType.Regular:
                case SkinType.Dark:
                case SkinType.Editable:
                case SkinType.Shell:
                default:
                    lb.ForeColor = Color.White;
                    break;

                case SkinType.Light:
                    lb.ForeColor = Color.Black;
                    break;

                case SkinType.Highlight:
                    lb.ForeColor = Color.Black;
                    break;

                case SkinType.Sub:
                    lb.ForeColor = Color.Black;
                    break;
            }
        }

        /// <summary>
        /// skin a button
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="type"></param>
        public static void Apply(HmiButton btn, SkinType type)
        {
            // Focus indication is turned off for every button before any case runs.
            btn.FocusIndicationEnabled = false;
            // Each case writes all the color properties and all four stops of the normal,
            // disabled, focused and pressed gradients, plus Opacity 255. The result does not
            // depend on what the button looked like before.
            switch (type)
            {
                case SkinType.Regular:
                case SkinType.Highlight:
                // Regular, Highlight, any unlisted value, Dark and Light all use the same grey
                // stops. They differ only in border colors and nothing else.
                default:
                    btn.ForeColor = Color.White;
                    btn.BackColor = Color.Transparent;
                    btn.DisabledColor = Color.Gray;
                    btn.DisabledBackColor = Color.Transparent;
                    btn.BorderColor = Color.White;
                    btn.BorderColorDisabled = Color.Gray;
                    btn.BorderColorFocused = Color.White;
                    // A white border turns black when the button is pressed. The Light case
                    // reverses this (black normal, white pressed) to stand out on a light
                    // background.
                    btn.BorderColorPressed = Color.Black;
                    btn.GradientBackground.Color1 = Color.FromArgb(200, 200, 200);
                    btn.GradientBackground.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackground.Color3 = Color.FromArgb(140, 140, 140);
                    // Normal stops run from light to dark: 200, 140, 140, 60.
                    btn.GradientBackground.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundDisabled.Color1 = Color.FromArgb(100, 100, 100);
                    btn.GradientBackgroundDisabled.Color2 = Color.FromArgb(90, 90, 90);
                    btn.GradientBackgroundDisabled.Color3 = Color.FromArgb(90, 90, 90);
                    // Disabled stops are a flatter, darker grey (100, 90, 90, 60), so a disabled
                    // button shows less shading.
                    btn.GradientBackgroundDisabled.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundFocused.Color1 = Color.FromArgb(200, 200, 200);
                    btn.GradientBackgroundFocused.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundFocused.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundFocused.Color4 = Color.FromArgb(60, 60, 60);
                    // Pressed stops reverse the normal ones (60, 140, 140, 200), so the shading
                    // flips when the button is pressed.
                    btn.GradientBackgroundPressed.Color1 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundPressed.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundPressed.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundPressed.Color4 = Color.FromArgb(200, 200, 200);
                    btn.Opacity = 255;
                    break;

                // Same grey stops as Regular, with white text. Only the border colors differ, from
                // normal through focused to pressed.
                case SkinType.Light:
                    btn.ForeColor = Color.White;
                    btn.BackColor = Color.Transparent;
                    btn.DisabledColor = Color.Gray;
                    btn.DisabledBackColor = Color.Transparent;
                    btn.BorderColor = Color.Black;
                    btn.BorderColorDisabled = Color.Gray;
                    btn.BorderColorFocused = Color.Black;
                    btn.BorderColorPressed = Color.White;
                    btn.GradientBackground.Color1 = Color.FromArgb(200, 200, 200);
                    btn.GradientBackground.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackground.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackground.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundDisabled.Color1 = Color.FromArgb(100, 100, 100);
                    btn.GradientBackgroundDisabled.Color2 = Color.FromArgb(90, 90, 90);
                    btn.GradientBackgroundDisabled.Color3 = Color.FromArgb(90, 90, 90);
                    btn.GradientBackgroundDisabled.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundFocused.Color1 = Color.FromArgb(200, 200, 200);
                    btn.GradientBackgroundFocused.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundFocused.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundFocused.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundPressed.Color1 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundPressed.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundPressed.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundPressed.Color4 = Color.FromArgb(200, 200, 200);
                    btn.Opacity = 255;
                    break;

                // Dark sets the same values as Regular, one by one. Changing one of these two
                // cases leaves the other as it is.
                case SkinType.Dark:
                    btn.ForeColor = Color.White;
                    btn.BackColor = Color.Transparent;
                    btn.DisabledColor = Color.Gray;
                    btn.DisabledBackColor = Color.Transparent;
                    btn.BorderColor = Color.White;
                    btn.BorderColorDisabled = Color.Gray;
                    btn.BorderColorFocused = Color.White;
                    btn.BorderColorPressed = Color.Black;
                    btn.GradientBackground.Color1 = Color.FromArgb(200, 200, 200);
                    btn.GradientBackground.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackground.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackground.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundDisabled.Color1 = Color.FromArgb(100, 100, 100);
                    btn.GradientBackgroundDisabled.Color2 = Color.FromArgb(90, 90, 90);
                    btn.GradientBackgroundDisabled.Color3 = Color.FromArgb(90, 90, 90);
                    btn.GradientBackgroundDisabled.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundFocused.Color1 = Color.FromArgb(200, 200, 200);
                    btn.GradientBackgroundFocused.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundFocused.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundFocused.Color4 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundPressed.Color1 = Color.FromArgb(60, 60, 60);
                    btn.GradientBackgroundPressed.Color2 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundPressed.Color3 = Color.FromArgb(140, 140, 140);
                    btn.GradientBackgroundPressed.Color4 = Color.FromArgb(200, 200, 200);
                    btn.Opacity = 255;
                    break;

                // The only button case with black text. It uses the blue constants from
                // DefaultHmiSkinV2 instead of grey.
                case SkinType.Editable:
                    btn.ForeColor = Color.Black;
                    btn.BackColor = Color.Transparent;
                    btn.DisabledColor = Color.Gray;
                    btn.DisabledBackColor = Color.Transparent;
                    btn.BorderColor = Color.Black;
                    btn.BorderColorDisabled = Color.Gray;
                    btn.BorderColorFocused = Color.Black;
                    btn.BorderColorPressed = Color.White;
                    // The normal stops go Grad1, base blue, base blue, Grad4, and the pressed
                    // stops below swap Grad1 and Grad4 so the shading flips, as with the grey
                    // buttons.
                    btn.GradientBackground.Color1 = DefaultHmiSkinV2.ZenritroBlueGrad1;
                    btn.GradientBackground.Color2 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackground.Color3 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackground.Color4 = DefaultHmiSkinV2.ZenritroBlueGrad4;
                    // The disabled stops use the separate DisGrad1/DisGrad2 constants, but the
                    // last stop is still the enabled Grad4.
                    btn.GradientBackgroundDisabled.Color1 = DefaultHmiSkinV2.ZenritroBlueDisGrad1;
                    btn.GradientBackgroundDisabled.Color2 = DefaultHmiSkinV2.ZenritroBlueDisGrad2;
                    btn.GradientBackgroundDisabled.Color3 = DefaultHmiSkinV2.ZenritroBlueDisGrad2;
                    btn.GradientBackgroundDisabled.Color4 = DefaultHmiSkinV2.ZenritroBlueGrad4;
                    btn.GradientBackgroundFocused.Color1 = DefaultHmiSkinV2.ZenritroBlueGrad1;
                    btn.GradientBackgroundFocused.Color2 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundFocused.Color3 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundFocused.Color4 = DefaultHmiSkinV2.ZenritroBlueGrad4;
                    btn.GradientBackgroundPressed.Color1 = DefaultHmiSkinV2.ZenritroBlueGrad4;
                    btn.GradientBackgroundPressed.Color2 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundPressed.Color3 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundPressed.Color4 = DefaultHmiSkinV2.ZenritroBlueGrad1;
                    btn.Opacity = 255;
                    break;

                // Normal, disabled and focused all use the flat dark blue. Only pressed changes
                // the fill, to the flat base blue, and a pressed button's border goes black.
                case SkinType.Shell:
                    btn.ForeColor = Color.White;
                    btn.BackColor = Color.Transparent;
                    btn.DisabledColor = Color.Gray;
                    btn.DisabledBackColor = Color.Transparent;

                    // The border matches the fill in normal and disabled states, so the border
                    // only shows as a different color when focused (white) or pressed (black).
                    btn.BorderColor = DefaultHmiSkinV2.APIDarkBlue;
                    btn.BorderColorDisabled = DefaultHmiSkinV2.APIDarkBlue;
                    btn.BorderColorFocused = Color.White;
                    btn.BorderColorPressed = Color.Black;
                    btn.GradientBackground.Color1 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackground.Color2 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackground.Color3 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackground.Color4 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundDisabled.Color1 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundDisabled.Color2 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundDisabled.Color3 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundDisabled.Color4 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundFocused.Color1 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundFocused.Color2 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundFocused.Color3 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundFocused.Color4 = DefaultHmiSkinV2.APIDarkBlue;
                    btn.GradientBackgroundPressed.Color1 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundPressed.Color2 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundPressed.Color3 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.GradientBackgroundPressed.Color4 = DefaultHmiSkinV2.ZenritroBlue;
                    btn.Opacity = 255;
                    break;
            }
        }

        /// <summary>
        /// skin a text box
        /// </summary>
        /// <param name="box"></param>
        /// <param name="type"></param>
        public static void Apply(HmiRoundTextBox box, SkinType type)
        {
            // Full opacity is set for every type before the switch. This property is a percentage,
            // unlike the 255 used for panels and buttons.
            box.OpacityPercent = 100;
            // The cases do not all set the same properties. A property a case does not set keeps
            // its earlier value when a box is skinned again with another type.
            switch (type)
            {
                // The only case that sets BackColorFocused and ShadowTextColor. Background,
                // focused background, disabled background and selection are all the same base
                // blue.
                case SkinType.Editable:
                    box.ForeColor = Color.Black;
                    box.BackColor = DefaultHmiSkinV2.ZenritroBlue;
                    box.BackColorFocused = DefaultHmiSkinV2.ZenritroBlue;
                    box.DisabledColor = Color.DarkGray;
                    box.DisabledBackColor = DefaultHmiSkinV2.ZenritroBlue;
                    box.BorderColor = Color.White;
                    box.BorderColorFocused = Color.White;
                    box.SelectionColor = DefaultHmiSkinV2.ZenritroBlue;
                    box.ShadowTextColor = Color.White;
                    break;

                // Dark, Highlight, Shell, Sub and any unlisted value get white on black.
                // DisabledColor is not set here, so a box skinned Regular first and Dark later
                // keeps Silver.
                case SkinType.Dark:
                case SkinType.Highlight:
                default:
                    box.ForeColor = Color.White;
                    box.BackColor = Color.Black;
                    box.DisabledBackColor = Color.DarkGray;
                    box.BorderColor = Color.Silver;
                    box.SelectionColor = Color.Black;
                    break;

                // Black text on white, with a light-grey selection (224,224,224) that still stands
                // out against the white field.
                case SkinType.Regular:
                case SkinType.Light:
                    box.ForeColor = Color.Black;
                    box.BackColor = Color.White;
                    box.DisabledBackColor = Color.DarkGray;
                    box.DisabledColor = Color.Silver;
                    box.BorderColor = Color.Silver;
                    box.SelectionColor = Color.FromArgb(224, 224, 224);
                    break;
            }
        }

        /// <summary>
        /// skin a text box
        /// </summary>
        /// <param name="box"></param>
        /// <param name="type"></param>
        public static void Apply(HmiRoundMultilineTextBox box, SkinType type)
        {
            // As with the single-line box, opacity is a percentage and is set for every type.
            box.OpacityPercent = 100;
            // The background here is a four-stop gradient rather than BackColor. Both cases write
            // all four stops, so no earlier gradient survives.
            switch (type)
            {
                case SkinType.Editable:
                    box.ForeColor = Color.Black;
                    // Editable disabled text is white on a fixed blue (0,100,170). This pair does
                    // not come from the DefaultHmiSkinV2 constants.
                    box.DisabledColor = Color.White;
                    box.DisabledBackColor = Color.FromArgb(0, 100, 170);
                    box.BorderColor = Color.White;
                    box.SelectionColor = DefaultHmiSkinV2.ZenritroBlue;
                    box.GradientBackground.Color1 = DefaultHmiSkinV2.ZenritroBlue;
                    box.GradientBackground.Color2 = DefaultHmiSkinV2.ZenritroBlue;
                    box.GradientBackground.Color3 = DefaultHmiSkinV2.ZenritroBlue;
                    box.GradientBackground.Color4 = DefaultHmiSkinV2.ZenritroBlue;
                    break;

                // Regular, Dark, Highlight, Light, Shell, Sub and unlisted values all share the
                // grey 200→140→140→60 gradient with black text. Light and Sub are not listed but
                // reach it through default.
                case SkinType.Regular:
                case SkinType.Dark:
                case SkinType.Highlight:
                default:
                    box.ForeColor = Color.Black;
                    box.DisabledBackColor = Color.Gray;
                    box.DisabledColor = Color.Silver;
                    box.BorderColor = Color.Silver;
                    box.SelectionColor = Color.FromArgb(224, 224, 224);
                    box.GradientBackground.Color1 = Color.FromArgb(200, 200, 200);
                    box.GradientBackground.Color2 = Color.FromArgb(140, 140, 140);
                    box.GradientBackground.Color3 = Color.FromArgb(140, 140, 140);
                    box.GradientBackground.Color4 = Color.FromArgb(60, 60, 60);
                    break;
            }
        }

        /// <summary>
        /// skin a viewer window
        /// </summary>
        /// <param name="view">viewer object</param>
        /// <param name="type">type of skin</param>
        public static void Apply(HmiTextViewer view, SkinType type)
        {
            // Opacity is set here for every type, and the two cases below set it to 100 again.
            view.Opacity = 100;
            switch (type)
            {
                case SkinType.Regular:
                case SkinType.Dark:
                default:
                    view.ForeColor = Color.White;
                    view.BackColor = Color.Transparent;
                    view.BorderColor = Color.White;
                    // Only the first and fourth stops are written. The middle two keep whatever
                    // the viewer already held, for example from an earlier Light skin.
                    view.GradientBackground.Color1 = Color.DimGray;
                    view.GradientBackground.Color4 = Color.Black;
                    view.ScrollBarColor = Color.White;
                    view.Opacity = 100;
                    // Corner radius is fixed at 15 in both cases, the same as the round-panel
                    // default, and callers cannot change it here.
                    view.Radius = 15;
                    break;

                // Light is the only type with its own branch. Editable, Highlight, Shell and Sub
                // fall to the dark default above.
                case SkinType.Light:
                    view.ForeColor = Color.Black;
                    view.BackColor = Color.Transparent;
                    view.BorderColor = Color.Black;
                    view.GradientBackground.Color1 = Color.White;
                    view.GradientBackground.Color4 = Color.LightGray;
                    view.ScrollBarColor = Color.Gray;
                    view.Opacity = 100;
                    view.Radius = 15;
                    break;
            }
        }

        /// <summary>
        /// skin a radio control
        /// </summary>
        /// <param name="radio">radio control</param>
        /// <param name="type">type of skin</param>
        public static void Apply(HmiRadio radio, SkinType type)
        {
            // Both cases keep a transparent background and gray disabled text. Only the normal
            // text color changes, white for dark looks and black for Light and Sub.
            switch (type)
            {
                case SkinType.Regular:
                case SkinType.Dark:
                case SkinType.Editable:
                case SkinType.Shell:
                default:
                    radio.ForeColor = Color.White;
                    radio.BackColor = Color.Transparent;
                    radio.DisabledColor = Color.Gray;
                    radio.DisabledBackColor = Color.Transparent;
                    break;

                case SkinType.Light:
                case SkinType.Sub:
                    radio.ForeColor = Color.Black;
                    radio.BackColor = Color.Transparent;
                    radio.DisabledColor = Color.Gray;
                    radio.DisabledBackColor = Color.Transparent;
                    break;
            }
        }

        /// <summary>
        /// skin a picture box
        /// </summary>
        /// <param name="box">picture box</param>
        /// <param name="type">type of skin</param>
        public static void Apply(HmiPictureBox box, SkinType type)
        {
            // Every type, listed or not, gives a transparent background. The type has no effect.
            switch (type)
            {
                case SkinType.Regular:
                default:
                    box.BackColor = Color.Transparent;
                    break;
            }
        }

        /// <summary>
        /// skin a gas display widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(GasDisplayWidget wid, SkinType type)
        {
            // The type parameter is ignored. All five colors come from the widget entries of the
            // shell skin, with a lighter background behind darker buttons.
            wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            wid.ButtonColor = HmiSkinner.Shell.Skin.WidgetBackground;
            wid.PressedColor = HmiSkinner.Shell.Skin.WidgetPressed;
            wid.GasNameColor = HmiSkinner.Shell.Skin.WidgetLightText;
        }

        /// <summary>
        /// skin a mixed gas display widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(GasDisplayWidget2 wid, SkinType type)
        {
            // Same mapping as the single-gas widget, property by property, and the type parameter
            // is ignored here too.
            wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            wid.ButtonColor = HmiSkinner.Shell.Skin.WidgetBackground;
            wid.PressedColor = HmiSkinner.Shell.Skin.WidgetPressed;
            wid.GasNameColor = HmiSkinner.Shell.Skin.WidgetLightText;
        }

        /// <summary>
        /// skin a calibration gas display widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(CalGasDisplayWidget wid, SkinType type)
        {
            // Same five-color mapping again, independent of the type. Changing WidgetText or
            // WidgetPressed in the skin affects all three gas widgets together.
            wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            wid.ButtonColor = HmiSkinner.Shell.Skin.WidgetBackground;
            wid.PressedColor = HmiSkinner.Shell.Skin.WidgetPressed;
            wid.GasNameColor = HmiSkinner.Shell.Skin.WidgetLightText;
        }

        /// <summary>
        /// skin a mfc display widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(MfcDisplayWidget wid, SkinType type)
        {
            // The name area gets the same text and background pair as the body, so the name does
            // not stand out by color. The type is ignored.
            wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            wid.MfcNameColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.MfcNameBackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
        }

        /// <summary>
        /// skin a cylinder gas display widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(CylGasDisplayWidget wid, SkinType type)
        {
            // ButtonForeColor takes the value the gas widgets put into GasNameColor. The type is
            // ignored.
            wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            wid.ButtonColor = HmiSkinner.Shell.Skin.WidgetBackground;
            wid.PressedColor = HmiSkinner.Shell.Skin.WidgetPressed;
            wid.ButtonForeColor = HmiSkinner.Shell.Skin.WidgetLightText;
        }

        /// <summary>
        /// skin a tag bit widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(TagBitWidget wid, SkinType type)
        {
            // The dark looks (Regular, Dark, Editable, Shell, unlisted) use the plain widget
            // background with light text.
            switch (type)
            {
                case SkinType.Dark:
                case SkinType.Regular:
                case SkinType.Editable:
                case SkinType.Shell:
                default:
                    wid.ForeColor = HmiSkinner.Shell.Skin.WidgetLightText;
                    wid.BackColor = HmiSkinner.Shell.Skin.WidgetBackground;
                    break;

                // Light and Sub swap to the light background with normal widget text, the same
                // pair the gas widgets always use.
                case SkinType.Light:
                case SkinType.Sub:
                    wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
                    wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
                    break;
            }
        }

        /// <summary>
        /// skin a analog meter widget
        /// </summary>
        /// <param name="wid">widget</param>
        /// <param name="type">skin type</param>
        public static void Apply(MeterWidget wid, SkinType type)
        {
            // The type is ignored. Panel and background share WidgetLightBackground.
            wid.ForeColor = HmiSkinner.Shell.Skin.WidgetText;
            wid.BackColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            wid.PanelColor = HmiSkinner.Shell.Skin.WidgetLightBackground;
            // The pressed color is a fixed light gray, not a skin property, so changing the skin
            // leaves it as it is.
            wid.PressedColor = Color.LightGray;
            // The name uses WidgetDarkText, which no other method in this class reads.
            wid.NameColor = HmiSkinner.Shell.Skin.WidgetDarkText;
        }

        /// <summary>
        /// skin a checkbox
        /// </summary>
        /// <param name="box">box control</param>
        /// <param name="type">type of skin</param>
        public static void Apply(HmiCheckbox box, SkinType type)
        {
            // Only Light differs, with black text and gray disabled text. Every other type,
            // including Editable, Shell, Sub and Highlight, gets white text with dark-gray
            // disabled text, and the background always stays transparent.
            switch (type)
            {
                case SkinType.Regular:
                case SkinType.Dark:
                default:
                    box.ForeColor = Color.White;
                    box.BackColor = Color.Transparent;
                    box.DisabledColor = Color.DarkGray;
                    box.DisabledBackColor = Color.Transparent;
                    break;

                case SkinType.Light:
                    box.ForeColor = Color.Black;
                    box.BackColor = Color.Transparent;
                    box.DisabledColor = Color.Gray;
                    box.DisabledBackColor = Color.Transparent;
                    break;
            }
        }

        /// <summary>
        /// skin a waiting bar
        /// </summary>
        /// <param name="bar"></param>
        /// <param name="type"></param>
        public static void Apply(HmiWaitingBar bar, SkinType type)
        {
        }

        /// <summary>
        /// skin a wait cursor for eventual buddy control
        /// </summary>
        /// <param name="curs"></param>
        /// <param name="type"></param>
        public static void Apply(HmiWaitCursor curs, SkinType type)
        {
        }
    }
}
