/*
 * Declares read-only skin contracts in two shapes. IHmiSkin is flat, with one get-only property
 * per area and role, grouped by prefix such as Menu, Screen, Widget and List. IHmiSkinV2 composes
 * smaller role interfaces instead: IHmiTextSkin for the shell, IHmiListSkin for the menu, and
 * IHmiPanelSkin for screen, panel and sub-panel. Each panel nests its own list, chart and widget
 * skins. Every member is get-only, so a consumer can read values through these types but never
 * change them.
 */
using System.Drawing;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI
{
    /// <summary>
    /// Sets and RightSets are typed as IList&lt;Color&gt; rather than a read-only view, so whether
    /// a caller may add or replace entries depends on the implementation.
    /// </summary>
    public interface IHmiChartSkin
    {
        Color Background { get; }
        Color Title { get; }
        Color Text { get; }
        Color Grid { get; }
        Color Marker { get; }
        System.Collections.Generic.IList<Color> Sets { get; }
        System.Collections.Generic.IList<Color> RightSets { get; }
    }

    /// <summary>
    /// FontStyle is the System.Drawing flags enum, so one value can combine styles such as bold and
    /// italic.
    /// </summary>
    public interface IHmiListSkin
    {
        FontStyle FontStyle { get; }
        float FontSize { get; }
        Color ListBackground { get; }
        Color Text { get; }
        Color SelectedText { get; }
        Color SelectedBackground { get; }
        Color BackgroundOne { get; }
        Color BackgroundTwo { get; }
    }

    /// <summary>
    /// Bundles one level's own colors with nested list, chart and widget skins, so each of Screen,
    /// Panel and SubPanel in IHmiSkinV2 can style these differently.
    /// </summary>
    public interface IHmiPanelSkin
    {
        Color Border { get; }
        Color Background { get; }
        Color DisabledBackground { get; }
        Color Title { get; }
        Color Text { get; }
        Color DisabledText { get; }
        Color Highlight { get; }
        Color ButtonText { get; }
        Color ButtonDisabledText { get; }
        Color ButtonBackground { get; }
        Color ButtonDisabledBackground { get; }
        IHmiListSkin List { get; }
        IHmiChartSkin Chart { get; }
        IHmiWidgetSkin Widget { get; }
    }

    /// <summary>
    /// Each area repeats its roles as separate members instead of sharing a role type, so adding a
    /// role to one area means adding a member here and in every implementation.
    /// </summary>
    public interface IHmiSkin
    {
        /// <summary>
        /// Only one font family is exposed; Menu and List add their own size and style on top of
        /// it.
        /// </summary>
        FontFamily HmiFontFamily { get; }

        Color HmiBackgroundDark { get; }
        Color HmiBackgroundLight { get; }
        Color HmiText { get; }
        Color HmiSelectedText { get; }

        float MenuFontSize { get; }
        FontStyle MenuFontStyle { get; }
        Color MenuText { get; }
        Color MenuSelectedText { get; }
        Color MenuBackSelected { get; }
        Color MenuBackEven { get; }
        Color MenuBackOdd { get; }

        Color ScreenText { get; }
        Color ScreenTitle { get; }
        Color ScreenSubTitle { get; }
        Color ScreenBackground { get; }

        Color ScreenPanelBackground { get; }
        Color ScreenDisabledBackground { get; }
        Color ScreenDisabledText { get; }
        Color ScreenEnabledBackground { get; }
        Color ScreenEnabledText { get; }

        Color ScreenSubPanelBackground { get; }
        Color ScreenSubPanelText { get; }
        Color ScreenSubPanelTitle { get; }
        Color ScreenSubPanelSubTitle { get; }
        Color ScreenSubPanelDisabledBackground { get; }
        Color ScreenSubPanelDisabledText { get; }

        Color ScreenDarkPanelBackground { get; }
        Color ScreenDarkPanelText { get; }
        Color ScreenDarkPanelTitle { get; }
        Color ScreenDarkPanelSubTitle { get; }
        Color ScreenDarkPanelDisabledBackground { get; }
        Color ScreenDarkPanelDisabledText { get; }

        Color ScreenLightPanelBackground { get; }
        Color ScreenLightPanelText { get; }
        Color ScreenLightPanelTitle { get; }
        Color ScreenLightPanelSubTitle { get; }
        Color ScreenLightPanelDisabledBackground { get; }
        Color ScreenLightPanelDisabledText { get; }

        Color ScreenButtonText { get; }
        Color ScreenButtonBackground { get; }
        Color ScreenSelectedButton { get; }

        Color WidgetBorder { get; }
        Color WidgetBackground { get; }
        Color WidgetLightBackground { get; }
        Color WidgetLightText { get; }
        Color WidgetDarkBackground { get; }
        Color WidgetDarkText { get; }
        Color WidgetText { get; }
        Color WidgetTitle { get; }
        Color WidgetSubTitle { get; }
        Color WidgetPressed { get; }

        /// <summary>
        /// Lists expose a normal and a smaller font size, and selected rows have their own font
        /// style separate from ListFontStyle.
        /// </summary>
        float ListFontSize { get; }
        float ListFontSizeSmall { get; }
        Color ListBackground { get; }
        Color ListText { get; }
        FontStyle ListFontStyle { get; }
        Color ListSelectedText { get; }
        FontStyle ListSelectedFontStyle { get; }
        Color ListBackSelected { get; }
        Color ListBackEven { get; }
        Color ListBackOdd { get; }
    }

    /// <summary>
    /// The same role interfaces are reused per area, so Screen, Panel and SubPanel share one shape
    /// and differ only in the values an implementation returns.
    /// </summary>
    public interface IHmiSkinV2
    {
        FontFamily FontFamily { get; }

        IHmiTextSkin Shell { get; }
        IHmiListSkin Menu { get; }
        IHmiPanelSkin Screen { get; }
        IHmiPanelSkin Panel { get; }
        IHmiPanelSkin SubPanel { get; }
    }

    public interface IHmiTextSkin
    {
        Color Background { get; }
        Color Title { get; }
        Color Text { get; }
        Color Highlight { get; }
    }
}
