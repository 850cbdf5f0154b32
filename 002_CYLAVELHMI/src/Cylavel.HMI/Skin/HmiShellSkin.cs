/*
 * Holds the shell's background and text colors and a nested HmiPanelSkin, whose defaults are
 * overwritten right after it is created. The copy constructor copies the colors and builds a new
 * panel skin from the original's.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    [Serializable]
    public class HmiShellSkin
    {
        public HmiShellSkin()
        {
            Background = HmiSkin.APIDarkBlue;
            Text = Color.White;

            Box = new HmiPanelSkin();
            Box.Border = Color.RoyalBlue;
            Box.GradientTop = HmiSkin.APIDarkBlue;
            // Color.Empty has ToArgb 0, so it is written to XML as 0 and read back as transparent
            // black, a color whose IsEmpty is false.
            Box.GradientBottom = Color.Empty;
        }

        public HmiShellSkin(HmiShellSkin original)
        {
            this.Background = original.Background;
            this.Text = original.Text;
            this.Box = new HmiPanelSkin(original.Box);
        }

        [XmlIgnore]
        public Color Background { get; set; }
        public int BackgroundColor { get { return Background.ToArgb(); } set { Background = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Text { get; set; }
        public int TextColor { get { return Text.ToArgb(); } set { Text = Color.FromArgb(value); } }

        public HmiPanelSkin Box { get; set; }
    }
}
