/*
 * Holds the font and colors for drawing a list, in a shape XmlSerializer can read and write. Each
 * Color is marked [XmlIgnore] and mirrored by an int property that converts through ToArgb and
 * Color.FromArgb, so XML stores colors as signed ARGB integers; for example, Color.Black becomes
 * -16777216. Deserializing runs the parameterless constructor first, so any element missing from
 * the XML keeps the default set there.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cylavel.HMI.Skin.Controls
{
    [Serializable]
    public class HmiListSkin
    {
        /// <summary>
        /// Private, so it is never serialized; only the parameterless constructor reads it.
        /// </summary>
        float subFontRatio = 0.7f;

        public HmiListSkin()
        {
            FontStyle = FontStyle.Bold;
            FontSize = 15;
            // Computed once, giving 15 × 0.7 = 10.5; later changes to FontSize leave SubFontSize
            // unchanged, and the copy constructor copies the stored value rather than recomputing
            // it.
            SubFontSize = FontSize * subFontRatio;
            ListBackground = HmiSkin.APILightGray;
            Text = Color.Black;
            BackgroundOne = Color.White;
            BackgroundTwo = HmiSkin.APIOffWhite;
            SelectedText = Color.Black;
            SelectedBackground = HmiSkin.ZenritroBlue;
        }

        public HmiListSkin(HmiListSkin original)
        {
            this.FontStyle = original.FontStyle;
            this.FontSize = original.FontSize;
            this.SubFontSize = original.SubFontSize;
            this.ListBackground = original.ListBackground;
            this.Text = original.Text;
            this.SelectedText = original.SelectedText;
            this.SelectedBackground = original.SelectedBackground;
            this.BackgroundOne = original.BackgroundOne;
            this.BackgroundTwo = original.BackgroundTwo;
        }

        public FontStyle FontStyle { get; set; }

        public float FontSize { get; set; }

        public float SubFontSize { get; set; }

        [XmlIgnore]
        public Color ListBackground { get; set; }
        /// <summary>
        /// A color read back this way keeps its channels but loses its name, so it compares unequal
        /// to Color.Black even when the ARGB values match.
        /// </summary>
        public int ListBackgroundColor { get { return ListBackground.ToArgb(); } set { ListBackground = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Text { get; set; }
        public int TextColor { get { return Text.ToArgb(); } set { Text = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color SelectedText { get; set; }
        public int SelectedTextColor { get { return SelectedText.ToArgb(); } set { SelectedText = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color SelectedBackground { get; set; }
        public int SelectedBackgroundColor { get { return SelectedBackground.ToArgb(); } set { SelectedBackground = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color BackgroundOne { get; set; }
        public int BackgroundOneColor { get { return BackgroundOne.ToArgb(); } set { BackgroundOne = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color BackgroundTwo { get; set; }
        public int BackgroundTwoColor { get { return BackgroundTwo.ToArgb(); } set { BackgroundTwo = Color.FromArgb(value); } }
    }
}
