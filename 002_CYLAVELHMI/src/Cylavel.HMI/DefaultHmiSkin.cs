/*
 * Supplies fixed colors, font family and font sizes for an HMI user interface through two skin
 * classes that share one palette of static colors. DefaultHmiSkinV2 groups its values by area: a
 * shell text skin, a menu list skin, and three panel skins for screen, panel and sub-panel, each
 * with its own list, chart and widget skins. Each grouped skin is a private nested class reached
 * through a static readonly Instance, so an accessor returns the same object on every call.
 * DefaultHmiSkin exposes one flat property per role instead. Several of its getters read the
 * DefaultHmiSkinV2 static colors, so both classes agree on those shared values.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Cylavel.HMI {
    /// <summary>
    /// Every getter returns either a constant or a static field read at call time, and no member
    /// keeps per-instance state, so any number of DefaultHmiSkinV2 objects give identical results.
    /// </summary>
    public class DefaultHmiSkinV2 : IHmiSkinV2 {

        /// <summary>
        /// These static fields are not readonly, and the getters that use them read them on each
        /// call. Assigning one, for example ZenritroBlue, therefore changes
        /// Menu.SelectedBackground, the first entry of every chart Sets list, and DefaultHmiSkin's
        /// MenuBackSelected, WidgetBackground and WidgetText from the next read on.
        /// </summary>
        public static Color ZenritroBlue = Color.FromArgb(0, 119, 192);
        public static Color ZenritroBlueGrad1 = Color.FromArgb(0, 131, 211);
        public static Color ZenritroBlueGrad4 = Color.FromArgb(0, 95, 154);

        public static Color ZenritroBlueDisGrad1 = Color.FromArgb(0, 109, 174);
        public static Color ZenritroBlueDisGrad2 = Color.FromArgb(0, 102, 164);

        /// <summary>
        /// Three-argument Color.FromArgb sets alpha to 255, so every palette color here is fully
        /// opaque. APIOffWhite and APILightGray have equal red, green and blue components and so
        /// carry no hue.
        /// </summary>
        public static Color APIOffWhite = Color.FromArgb(240, 240, 240);
        public static Color APIDarkBlue = Color.FromArgb(18, 51, 92);
        public static Color APILightGray = Color.FromArgb(224, 224, 224);

        /// <summary>
        /// Returns the generic sans-serif family rather than a named font. Sizes and styles come
        /// from the list skins, for example 15.0f bold for Menu.
        /// </summary>
        public FontFamily FontFamily {
            get { return FontFamily.GenericSansSerif; }
        }

        /// <summary>
        /// Shell colors are White title and text with a Yellow highlight over APIDarkBlue, the same
        /// field DefaultHmiSkin returns from HmiBackgroundDark.
        /// </summary>
        private class ShellSkin : IHmiTextSkin {
            /// <summary>
            /// Created during static initialization of ShellSkin. Because the class is private, no
            /// code outside DefaultHmiSkinV2 can create another instance.
            /// </summary>
            public static readonly ShellSkin Instance = new ShellSkin();

            public Color Background {
                get { return APIDarkBlue; }
            }

            public Color Title {
                get { return Color.White; }
            }

            public Color Text {
                get { return Color.White; }
            }

            public Color Highlight {
                get { return Color.Yellow; }
            }
        }

        /// <summary>
        /// Typed as the interface, so callers see only IHmiTextSkin and cannot depend on ShellSkin
        /// itself.
        /// </summary>
        public IHmiTextSkin Shell {
            get { return ShellSkin.Instance; }
        }

        /// <summary>
        /// Each value matches a DefaultHmiSkin menu property one to one. FontSize and FontStyle
        /// match MenuFontSize and MenuFontStyle, Text matches MenuText, BackgroundOne and
        /// BackgroundTwo match MenuBackEven and MenuBackOdd, and SelectedText and
        /// SelectedBackground match MenuSelectedText and MenuBackSelected.
        /// </summary>
        private class MenuSkin : IHmiListSkin {
            public static readonly MenuSkin Instance = new MenuSkin();

            public float FontSize {
                get { return 15.0f; }
            }

            public FontStyle FontStyle {
                get { return FontStyle.Bold; }
            }

            public Color ListBackground {
                get { return APILightGray; }
            }

            public Color Text {
                get { return Color.Black; }
            }

            /// <summary>
            /// BackgroundOne and BackgroundTwo differ from the panel list skins: here the second is
            /// APIOffWhite, while there it is LightGray.
            /// </summary>
            public Color BackgroundOne {
                get { return Color.White; }
            }

            public Color BackgroundTwo {
                get { return APIOffWhite; }
            }

            public Color SelectedText {
                get { return Color.White; }
            }

            /// <summary>
            /// Selection uses ZenritroBlue with White text. The panel list skins select with Red
            /// instead, so changing one does not change the other.
            /// </summary>
            public Color SelectedBackground {
                get { return ZenritroBlue; }
            }
        }

        public IHmiListSkin Menu {
            get { return MenuSkin.Instance; }
        }

        /// <summary>
        /// Background and DisabledBackground are both Gray, so only text and buttons distinguish
        /// the disabled state. Text goes from Black to LightGray, and ButtonBackground goes from
        /// Black to Gray.
        /// </summary>
        private class ScreenSkin : IHmiPanelSkin {
            public static readonly ScreenSkin Instance = new ScreenSkin();

            public Color Border {
                get { return Color.Black; }
            }

            public Color Background {
                get { return Color.Gray; }
            }

            public Color DisabledBackground {
                get { return Color.Gray; }
            }

            public Color Title {
                get { return Color.Black; }
            }

            public Color Text {
                get { return Color.Black; }
            }

            public Color DisabledText {
                get { return Color.LightGray; }
            }

            public Color Highlight {
                get { return Color.Yellow; }
            }

            public Color ButtonText {
                get { return Color.WhiteSmoke; }
            }

            public Color ButtonDisabledText {
                get { return Color.LightGray; }
            }

            public Color ButtonBackground {
                get { return Color.Black; }
            }

            public Color ButtonDisabledBackground {
                get { return Color.Gray; }
            }

            /// <summary>
            /// PanelSkin and SubPanelSkin each also contain a private nested type named ListSkin.
            /// Each is a separate type scoped to its parent, so editing one leaves the other two
            /// unchanged even though all three return the same values.
            /// </summary>
            private class ListSkin : IHmiListSkin {
                public static readonly ListSkin Instance = new ListSkin();

                public float FontSize {
                    get { return 15.0f; }
                }

                public FontStyle FontStyle {
                    get { return FontStyle.Bold; }
                }

                public Color ListBackground {
                    get { return APILightGray; }
                }

                public Color Text {
                    get { return Color.Black; }
                }

                public Color BackgroundOne {
                    get { return Color.White; }
                }

                public Color BackgroundTwo {
                    get { return Color.LightGray; }
                }

                public Color SelectedText {
                    get { return Color.White; }
                }

                public Color SelectedBackground {
                    // Red selection background with White text, unlike MenuSkin, which selects
                    // with ZenritroBlue.
                    get { return Color.Red; }
                }
            }

            public IHmiListSkin List {
                get { return ListSkin.Instance; }
            }

            /// <summary>
            /// The screen chart differs from the panel and sub-panel charts. Here it uses a White
            /// background, LightGray grid and Black marker, against LightGray, DarkGray and Violet
            /// there.
            /// </summary>
            private class ChartSkin : IHmiChartSkin {
                public static readonly ChartSkin Instance = new ChartSkin();

                public Color Background {
                    get { return Color.White; }
                }

                public Color Title {
                    get { return Color.Black; }
                }

                public Color Text {
                    get { return Color.Black; }
                }

                public Color Grid {
                    get { return Color.LightGray; }
                }

                public Color Marker {
                    get { return Color.Black; }
                }

                /// <summary>
                /// Builds a new four-element list on each read, so a caller may add, remove or
                /// reorder entries without affecting other callers or later reads. The first entry
                /// reads ZenritroBlue at call time, and valid indices are 0 through 3.
                /// </summary>
                public IList<Color> Sets {
                    get { return new List<Color>(new Color[] { ZenritroBlue, Color.DeepSkyBlue, Color.DarkBlue, Color.Cyan }); }
                }

                /// <summary>
                /// Uses the same fresh-list pattern as Sets, with a separate set of four colors.
                /// Its valid indices are also 0 through 3.
                /// </summary>
                public IList<Color> RightSets {
                    get { return new List<Color>(new Color[] { Color.Maroon, Color.Orange, Color.OrangeRed, Color.Goldenrod }); }
                }
            }

            public IHmiChartSkin Chart {
                get { return ChartSkin.Instance; }
            }

            /// <summary>
            /// Widget colors are identical in all three panel skins: a DimGray background that
            /// turns Gray when disabled, White title and text with LightGray disabled text, and a
            /// Lime highlight.
            /// </summary>
            private class WidgetSkin : IHmiWidgetSkin {
                public static readonly WidgetSkin Instance = new WidgetSkin();

                public Color Border {
                    // Opaque color with all three components at 64. The same value appears in
                    // every WidgetSkin and in DefaultHmiSkin.WidgetBorder, and a new Color value
                    // is built on each read.
                    get { return Color.FromArgb(64, 64, 64); }
                }

                public Color Background {
                    get { return Color.DimGray; }
                }

                public Color DisabledBackground {
                    get { return Color.Gray; }
                }

                public Color Title {
                    get { return Color.White; }
                }

                public Color Text {
                    get { return Color.White; }
                }

                public Color DisabledText {
                    get { return Color.LightGray; }
                }

                public Color Highlight {
                    get { return Color.Lime; }
                }
            }

            public IHmiWidgetSkin Widget {
                get { return WidgetSkin.Instance; }
            }
        }

        /// <summary>
        /// Screen, Panel and SubPanel all return IHmiPanelSkin, so callers choose a color scheme by
        /// which property they read, not by type.
        /// </summary>
        public IHmiPanelSkin Screen {
            get { return ScreenSkin.Instance; }
        }

        /// <summary>
        /// Panel colors are a LightGray border on DarkGray with WhiteSmoke title and text. DarkGray
        /// serves for both background states, so as with Screen, the disabled state shows only
        /// through DisabledText (Gray) and the buttons (DimGray to Gray).
        /// </summary>
        private class PanelSkin : IHmiPanelSkin {
            public static readonly PanelSkin Instance = new PanelSkin();

            public Color Border {
                get { return Color.LightGray; }
            }

            public Color Background {
                get { return Color.DarkGray; }
            }

            public Color DisabledBackground {
                get { return Color.DarkGray; }
            }

            public Color Title {
                get { return Color.WhiteSmoke; }
            }

            public Color Text {
                get { return Color.WhiteSmoke; }
            }

            public Color DisabledText {
                get { return Color.Gray; }
            }

            public Color Highlight {
                get { return Color.Yellow; }
            }

            public Color ButtonText {
                get { return Color.WhiteSmoke; }
            }

            public Color ButtonDisabledText {
                get { return Color.LightGray; }
            }

            public Color ButtonBackground {
                get { return Color.DimGray; }
            }

            public Color ButtonDisabledBackground {
                get { return Color.Gray; }
            }

            private class ListSkin : IHmiListSkin {
                public static readonly ListSkin Instance = new ListSkin();

                public float FontSize {
                    get { return 15.0f; }
                }

                public FontStyle FontStyle {
                    get { return FontStyle.Bold; }
                }

                public Color ListBackground {
                    get { return APILightGray; }
                }

                public Color Text {
                    get { return Color.Black; }
                }

                public Color BackgroundOne {
                    get { return Color.White; }
                }

                public Color BackgroundTwo {
                    get { return Color.LightGray; }
                }

                public Color SelectedText {
                    get { return Color.White; }
                }

                public Color SelectedBackground {
                    get { return Color.Red; }
                }
            }

            public IHmiListSkin List {
                get { return ListSkin.Instance; }
            }

            /// <summary>
            /// The panel and sub-panel charts share these values, with a LightGray background where
            /// the screen chart uses White.
            /// </summary>
            private class ChartSkin : IHmiChartSkin {
                public static readonly ChartSkin Instance = new ChartSkin();

                public Color Background {
                    get { return Color.LightGray; }
                }

                public Color Title {
                    get { return Color.Black; }
                }

                public Color Text {
                    get { return Color.Black; }
                }

                public Color Grid {
                    get { return Color.DarkGray; }
                }

                public Color Marker {
                    // Violet marker over DarkGray grid lines, against the Black marker of the
                    // screen chart.
                    get { return Color.Violet; }
                }

                public IList<Color> Sets {
                    // Same four colors in the same order as the screen chart's Sets, again as a
                    // new list on each read.
                    get { return new List<Color>(new Color[] { ZenritroBlue, Color.DeepSkyBlue, Color.DarkBlue, Color.Cyan }); }
                }

                public IList<Color> RightSets {
                    get { return new List<Color>(new Color[] { Color.Maroon, Color.Orange, Color.OrangeRed, Color.Goldenrod }); }
                }
            }

            public IHmiChartSkin Chart {
                get { return ChartSkin.Instance; }
            }

            private class WidgetSkin : IHmiWidgetSkin {
                public static readonly WidgetSkin Instance = new WidgetSkin();

                public Color Border {
                    get { return Color.FromArgb(64, 64, 64); }
                }

                public Color Background {
                    get { return Color.DimGray; }
                }

                public Color DisabledBackground {
                    get { return Color.Gray; }
                }

                public Color Title {
                    get { return Color.White; }
                }

                public Color Text {
                    get { return Color.White; }
                }

                public Color DisabledText {
                    get { return Color.LightGray; }
                }

                public Color Highlight {
                    get { return Color.Lime; }
                }
            }

            public IHmiWidgetSkin Widget {
                get { return WidgetSkin.Instance; }
            }
        }

        public IHmiPanelSkin Panel {
            get { return PanelSkin.Instance; }
        }

        /// <summary>
        /// Dark scheme with a Black background, LightGray border, and a LimeGreen highlight instead
        /// of the Yellow used by Shell, Screen and Panel. Its buttons reverse the other panels: a
        /// LightGray background that falls to DimGray when disabled, while ButtonText stays
        /// WhiteSmoke.
        /// </summary>
        private class SubPanelSkin : IHmiPanelSkin {
            public static readonly SubPanelSkin Instance = new SubPanelSkin();

            public Color Border {
                get { return Color.LightGray; }
            }

            public Color Background {
                get { return Color.Black; }
            }

            /// <summary>
            /// Black serves for both Background and DisabledBackground, so a disabled sub-panel
            /// differs only through DisabledText, which is Gray.
            /// </summary>
            public Color DisabledBackground {
                get { return Color.Black; }
            }

            public Color Title {
                get { return Color.WhiteSmoke; }
            }

            public Color Text {
                get { return Color.WhiteSmoke; }
            }

            public Color DisabledText {
                get { return Color.Gray; }
            }

            public Color Highlight {
                get { return Color.LimeGreen; }
            }

            public Color ButtonText {
                get { return Color.WhiteSmoke; }
            }

            public Color ButtonDisabledText {
                get { return Color.LightGray; }
            }

            public Color ButtonBackground {
                get { return Color.LightGray; }
            }

            public Color ButtonDisabledBackground {
                get { return Color.DimGray; }
            }

            /// <summary>
            /// Third panel list skin, with the same values as those of Screen and Panel but as a
            /// separate type.
            /// </summary>
            private class ListSkin : IHmiListSkin {
                public static readonly ListSkin Instance = new ListSkin();

                public float FontSize {
                    get { return 15.0f; }
                }

                public FontStyle FontStyle {
                    get { return FontStyle.Bold; }
                }

                public Color ListBackground {
                    get { return APILightGray; }
                }

                public Color Text {
                    get { return Color.Black; }
                }

                public Color BackgroundOne {
                    get { return Color.White; }
                }

                public Color BackgroundTwo {
                    get { return Color.LightGray; }
                }

                public Color SelectedText {
                    get { return Color.White; }
                }

                public Color SelectedBackground {
                    get { return Color.Red; }
                }
            }

            public IHmiListSkin List {
                get { return ListSkin.Instance; }
            }

            /// <summary>
            /// Same values as the panel chart skin, kept as its own private type.
            /// </summary>
            private class ChartSkin : IHmiChartSkin {
                public static readonly ChartSkin Instance = new ChartSkin();

                public Color Background {
                    get { return Color.LightGray; }
                }

                public Color Title {
                    get { return Color.Black; }
                }

                public Color Text {
                    get { return Color.Black; }
                }

                public Color Grid {
                    get { return Color.DarkGray; }
                }

                public Color Marker {
                    get { return Color.Violet; }
                }

                public IList<Color> Sets {
                    get { return new List<Color>(new Color[] { ZenritroBlue, Color.DeepSkyBlue, Color.DarkBlue, Color.Cyan }); }
                }

                public IList<Color> RightSets {
                    get { return new List<Color>(new Color[] { Color.Maroon, Color.Orange, Color.OrangeRed, Color.Goldenrod }); }
                }
            }

            public IHmiChartSkin Chart {
                get { return ChartSkin.Instance; }
            }

            /// <summary>
            /// Same widget values as the other two panel skins.
            /// </summary>
            private class WidgetSkin : IHmiWidgetSkin {
                public static readonly WidgetSkin Instance = new WidgetSkin();

                public Color Border {
                    get { return Color.FromArgb(64, 64, 64); }
                }

                public Color Background {
                    get { return Color.DimGray; }
                }

                public Color DisabledBackground {
                    get { return Color.Gray; }
                }

                public Color Title {
                    get { return Color.White; }
                }

                public Color Text {
                    get { return Color.White; }
                }

                public Color DisabledText {
                    get { return Color.LightGray; }
                }

                public Color Highlight {
                    get { return Color.Lime; }
                }
            }

            public IHmiWidgetSkin Widget {
                get { return WidgetSkin.Instance; }
            }
        }

        /// <summary>
        /// Returns the singleton on each read. Since these skins hold no state, keeping the
        /// returned reference gives the same results as reading the property again.
        /// </summary>
        public IHmiPanelSkin SubPanel {
            get { return SubPanelSkin.Instance; }
        }
    }

    /// <summary>
    /// Implements IHmiSkin with one flat property per role instead of nested skins. Each getter
    /// returns a constant or a DefaultHmiSkinV2 static field, so the two classes agree on the
    /// shared palette but can differ elsewhere. For example, list selection here uses APIDarkBlue,
    /// while the V2 panel list skins use Red.
    /// </summary>
    public class DefaultHmiSkin : IHmiSkin {

        #region IHmiSkin Members

        // Fonts
        public FontFamily HmiFontFamily {
            get { return FontFamily.GenericSansSerif; }
        }

        // Colors
        public Color HmiBackgroundDark {
            // Reads the shared static field on each call, so it always equals
            // DefaultHmiSkinV2.Shell.Background.
            get { return DefaultHmiSkinV2.APIDarkBlue; }
        }

        public Color HmiBackgroundLight {
            // Opaque color built from components rather than a named color, with a new Color value
            // made on each read.
            get { return Color.FromArgb(234, 249, 254); }
        }

        public Color HmiText {
            get { return Color.White; }
        }

        public Color HmiSelectedText {
            // HmiSelectedText is LightGray, unlike the White selected text of the menu and list
            // properties.
            get { return Color.LightGray; }
        }

        // Color Controls
        public float MenuFontSize {
            // Menu font values equal MenuSkin.FontSize and FontStyle in DefaultHmiSkinV2.
            get { return 15.0f; }
        }

        public FontStyle MenuFontStyle {
            get { return FontStyle.Bold; }
        }

        public Color MenuText {
            get { return Color.Black; }
        }

        public Color MenuSelectedText {
            get { return Color.White; }
        }

        public Color MenuBackSelected {
            // Reads the same ZenritroBlue field as MenuSkin.SelectedBackground, so both skins
            // select menu entries in one color.
            get { return DefaultHmiSkinV2.ZenritroBlue; }
        }

        public Color MenuBackEven {
            get { return Color.White; }
        }

        public Color MenuBackOdd {
            get { return DefaultHmiSkinV2.APIOffWhite; }
        }

        public Color ScreenText {
            get { return Color.Black; }
        }

        public Color ScreenTitle {
            get { return Color.Black; }
        }

        public Color ScreenSubTitle {
            get { return Color.Black; }
        }

        /// <summary>
        /// ScreenBackground and ScreenDisabledBackground are both Gray while
        /// ScreenEnabledBackground is LightGray. Enabled and disabled areas therefore differ in
        /// background as well as in text, Black against LightGray.
        /// </summary>
        public Color ScreenBackground {
            get { return Color.Gray; }
        }

        public Color ScreenPanelBackground {
            get { return Color.LightGray; }
        }

        public Color ScreenDisabledBackground {
            get { return Color.Gray; }
        }

        public Color ScreenDisabledText {
            get { return Color.LightGray; }
        }

        public Color ScreenEnabledBackground {
            get { return Color.LightGray; }
        }

        public Color ScreenEnabledText {
            get { return Color.Black; }
        }

        /// <summary>
        /// The sub-panel background is LightGray here, while DefaultHmiSkinV2.SubPanel.Background
        /// is Black. The black scheme in this class is the ScreenDarkPanel group.
        /// </summary>
        public Color ScreenSubPanelBackground {
            get { return Color.LightGray; }
        }

        public Color ScreenSubPanelText {
            get { return Color.Black; }
        }

        public Color ScreenSubPanelTitle {
            get { return Color.WhiteSmoke; }
        }

        public Color ScreenSubPanelSubTitle {
            get { return Color.White; }
        }

        public Color ScreenSubPanelDisabledBackground {
            get { return Color.DimGray; }
        }

        public Color ScreenSubPanelDisabledText {
            get { return Color.LightGray; }
        }

        /// <summary>
        /// The dark panel group uses Black for both background states, with Lime text and LightGray
        /// titles. Disabled content differs only by its LightGray text.
        /// </summary>
        public Color ScreenDarkPanelBackground {
            get { return Color.Black; }
        }

        public Color ScreenDarkPanelText {
            get { return Color.Lime; }
        }

        public Color ScreenDarkPanelTitle {
            get { return Color.LightGray; }
        }

        public Color ScreenDarkPanelSubTitle {
            get { return Color.LightGray; }
        }

        public Color ScreenDarkPanelDisabledBackground {
            get { return Color.Black; }
        }

        public Color ScreenDarkPanelDisabledText {
            get { return Color.LightGray; }
        }

        /// <summary>
        /// The light panel group uses White for both background states, with Black text and
        /// DarkGray titles. Disabled text turns Gray.
        /// </summary>
        public Color ScreenLightPanelBackground {
            get { return Color.White; }
        }

        public Color ScreenLightPanelText {
            get { return Color.Black; }
        }

        public Color ScreenLightPanelTitle {
            get { return Color.DarkGray; }
        }

        public Color ScreenLightPanelSubTitle {
            get { return Color.DarkGray; }
        }

        public Color ScreenLightPanelDisabledBackground {
            get { return Color.White; }
        }

        public Color ScreenLightPanelDisabledText {
            get { return Color.Gray; }
        }

        /// <summary>
        /// Screen button colors match ScreenSkin.ButtonBackground and ButtonText in the V2 skin.
        /// </summary>
        public Color ScreenButtonBackground {
            get { return Color.Black; }
        }

        public Color ScreenButtonText {
            get { return Color.WhiteSmoke; }
        }

        public Color ScreenSelectedButton {
            get { return Color.LightGray; }
        }

        public Color WidgetBackground {
            // WidgetBackground and WidgetText read the same shared field, so both follow any
            // assignment to ZenritroBlue.
            get { return DefaultHmiSkinV2.ZenritroBlue; }
        }

        public Color WidgetLightBackground {
            get { return Color.White; }
        }

        public Color WidgetLightText {
            get { return Color.White; }
        }

        public Color WidgetDarkBackground {
            get { return Color.Black; }
        }

        public Color WidgetDarkText {
            get { return Color.Black; }
        }

        public Color WidgetBorder {
            // Same opaque value with all components at 64 as the V2 WidgetSkin.Border.
            get { return Color.FromArgb(64, 64, 64); }
        }

        public Color WidgetText {
            get { return DefaultHmiSkinV2.ZenritroBlue; }
        }

        public Color WidgetPressed {
            // Reads APIDarkBlue, the same field used by HmiBackgroundDark and ListBackSelected.
            get { return DefaultHmiSkinV2.APIDarkBlue; }
        }

        // Title Colors
        public Color WidgetTitle {
            get { return Color.Black; }
        }

        public Color WidgetSubTitle {
            get { return Color.White; }
        }

        // Color List
        public float ListFontSize {
            // 15.0f matches the V2 list skins. ListFontSizeSmall supplies a 12.0f size with no
            // counterpart in DefaultHmiSkinV2.
            get { return 15.0f; }
        }

        public float ListFontSizeSmall {
            get { return 12.0f; }
        }

        public FontStyle ListFontStyle {
            get { return FontStyle.Bold; }
        }

        /// <summary>
        /// Selected and unselected list entries both use FontStyle.Bold, so selection changes only
        /// colors.
        /// </summary>
        public FontStyle ListSelectedFontStyle {
            get { return FontStyle.Bold; }
        }

        public Color ListBackground {
            get { return DefaultHmiSkinV2.APILightGray; }
        }

        public Color ListText {
            get { return Color.Black; }
        }

        public Color ListSelectedText {
            get { return Color.White; }
        }

        public Color ListBackSelected {
            // List selection uses APIDarkBlue here, the menu selects with ZenritroBlue, and the V2
            // panel list skins select with Red.
            get { return DefaultHmiSkinV2.APIDarkBlue; }
        }

        public Color ListBackEven {
            get { return Color.White; }
        }

        /// <summary>
        /// ListBackEven and ListBackOdd repeat the menu's White and APIOffWhite pair.
        /// </summary>
        public Color ListBackOdd {
            get { return DefaultHmiSkinV2.APIOffWhite; }
        }

        #endregion
    }
}
