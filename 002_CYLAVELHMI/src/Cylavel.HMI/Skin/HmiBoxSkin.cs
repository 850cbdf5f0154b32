/*
 * Holds a box's border, two gradient colors, title, text, disabled text and highlight, plus a
 * nested button skin and list skin. The colors travel through XML as int ARGB twins of [XmlIgnore]
 * properties, while Button and List are written as nested elements. The copy constructor builds
 * new Button and List objects from the original's instead of sharing them, so HmiSkin.Clone gives
 * each copy its own nested skins.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    [Serializable]
    public class HmiBoxSkin
    {
        public HmiBoxSkin()
        {
            // Transparent is white with alpha 0, so BorderColor writes it as 16777215
            // (0x00FFFFFF).
            Border = Color.Transparent;
            GradientTop = Color.FromArgb(0x61, 0x61, 0x61);
            GradientBottom = Color.FromArgb(0x20, 0x20, 0x20);
            // The chained assignment starts both Title and Text as white.
            Title = Text = Color.White;
            DisabledText = Color.WhiteSmoke;
            Highlight = Color.Green;
            Button = new HmiButtonSkin();
            List = new HmiListSkin();
        }

        public HmiBoxSkin(HmiBoxSkin original)
        {
            this.Border = original.Border;
            this.GradientTop = original.GradientTop;
            this.GradientBottom = original.GradientBottom;
            this.Title = original.Title;
            this.Text = original.Text;
            this.DisabledText = original.DisabledText;
            this.Highlight = original.Highlight;
            this.Button = new HmiButtonSkin(original.Button);
            // HmiListSkin's copy constructor dereferences its argument, so a box whose List is
            // null cannot be copied.
            this.List = new HmiListSkin(original.List);
        }

        [XmlIgnore]
        public Color Border { get; set; }
        public int BorderColor { get { return Border.ToArgb(); } set { Border = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color GradientTop { get; set; }
        public int GradientTopColor { get { return GradientTop.ToArgb(); } set { GradientTop = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color GradientBottom { get; set; }
        public int GradientBottomColor { get { return GradientBottom.ToArgb(); } set { GradientBottom = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Title { get; set; }
        public int TitleColor { get { return Title.ToArgb(); } set { Title = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Text { get; set; }
        public int TextColor { get { return Text.ToArgb(); } set { Text = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisabledText { get; set; }
        public int DisabledTextColor { get { return DisabledText.ToArgb(); } set { DisabledText = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Highlight { get; set; }
        public int HighlightColor { get { return Highlight.ToArgb(); } set { Highlight = Color.FromArgb(value); } }

        public HmiButtonSkin Button { get; set; }

        public HmiListSkin List { get; set; }

    }
}
