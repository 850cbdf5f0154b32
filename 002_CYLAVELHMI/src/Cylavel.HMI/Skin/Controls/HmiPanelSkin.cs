/*
 * Holds a border color and a top and bottom gradient color, written to XML as ARGB integers
 * through the int twins of each [XmlIgnore] Color property. The copy constructor copies all three;
 * Color is a struct, so the copy shares nothing with the original.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cylavel.HMI.Skin.Controls
{
    [Serializable]
    public class HmiPanelSkin
    {
        public HmiPanelSkin()
        {
            Border = Color.Black;
            GradientTop = Color.Black;
            GradientBottom = Color.DarkGray;
        }

        public HmiPanelSkin(HmiPanelSkin original)
        {
            this.Border = original.Border;
            this.GradientTop = original.GradientTop;
            this.GradientBottom = original.GradientBottom;
        }

        [XmlIgnore]
        public Color Border { get; set; }
        /// <summary>
        /// Any int is accepted when read back, since every 32-bit pattern is a valid ARGB color.
        /// </summary>
        public int BorderColor { get { return Border.ToArgb(); } set { Border = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color GradientTop { get; set; }
        public int GradientTopColor { get { return GradientTop.ToArgb(); } set { GradientTop = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color GradientBottom { get; set; }
        public int GradientBottomColor { get { return GradientBottom.ToArgb(); } set { GradientBottom = Color.FromArgb(value); } }
    }
}
