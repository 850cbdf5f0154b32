/*
 * Holds text-item colors for normal, selected and disabled states. It covers text, a two-color
 * gradient and a border for both normal and disabled, plus selected text. Every Color is marked
 * [XmlIgnore] and written to XML through an int twin holding its ToArgb value, so the element
 * names in a skin file are the twin names, such as TextColor and BorderColor. Deserialization
 * starts from the parameterless constructor's defaults, so a file that sets only some twins
 * changes only those colors.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cylavel.HMI.Skin.Controls
{
    [Serializable]
    public class HmiTextSkin
    {
        public HmiTextSkin()
        {
            Text = Color.Black;
            DisabledText = Color.LightGray;
            SelectedText = Color.Black;
            GradientTop = Color.DarkBlue;
            GradientBottom = Color.LightBlue;
            DisbaledGradientTop = Color.DarkGray;
            DisabledGradientBottom = Color.Gray;
            Border = Color.Yellow;
            DisabledBorder = Color.WhiteSmoke;
        }

        /// <summary>
        /// Copies all nine colors; Color is a value type, so changing this copy never changes the
        /// original.
        /// </summary>
        public HmiTextSkin(HmiTextSkin original)
        {
            this.Text = original.Text;
            this.DisabledText = original.DisabledText;
            this.SelectedText = original.SelectedText;
            this.GradientTop = original.GradientTop;
            this.GradientBottom = original.GradientBottom;
            this.DisbaledGradientTop = original.DisbaledGradientTop;
            this.DisabledGradientBottom = original.DisabledGradientBottom;
            this.Border = original.Border;
            this.DisabledBorder = original.DisabledBorder;
        }

        [XmlIgnore]
        public Color Text { get; set; }
        /// <summary>
        /// Alpha is the top byte of the int, so 0x00FFFFFF (16777215) reads back as fully
        /// transparent white, while 0xFFFFFFFF (-1) is opaque white.
        /// </summary>
        public int TextColor { get { return Text.ToArgb(); } set { Text = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisabledText { get; set; }
        public int DisabledTextColor { get { return DisabledText.ToArgb(); } set { DisabledText = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color SelectedText { get; set; }
        public int SelectedTextColor { get { return SelectedText.ToArgb(); } set { SelectedText = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color GradientTop { get; set; }
        public int GradientTopColor { get { return GradientTop.ToArgb(); } set { GradientTop = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color GradientBottom { get; set; }
        public int GradientBottomColor { get { return GradientBottom.ToArgb(); } set { GradientBottom = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisbaledGradientTop { get; set; }
        public int DisbaledGradientTopColor { get { return DisbaledGradientTop.ToArgb(); } set { DisbaledGradientTop = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisabledGradientBottom { get; set; }
        public int DisabledGradientBottomColor { get { return DisabledGradientBottom.ToArgb(); } set { DisabledGradientBottom = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Border { get; set; }
        public int BorderColor { get { return Border.ToArgb(); } set { Border = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisabledBorder { get; set; }
        public int DisabledBorderColor { get { return DisabledBorder.ToArgb(); } set { DisabledBorder = Color.FromArgb(value); } }
    }
}
