/*
 * Holds a screen's background and text colors, stored in XML as ARGB integers through int twins,
 * plus a nested button skin. The copy constructor copies both colors and builds a new
 * HmiButtonSkin from the original's, so the two skins do not share a button object.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    [Serializable]
    public class HmiScreenSkin
    {
        public HmiScreenSkin()
        {
            Background = Color.Gray;
            Text = Color.White;
            Button = new HmiButtonSkin();
        }

        public HmiScreenSkin(HmiScreenSkin original)
        {
            this.Background = original.Background;
            this.Text = original.Text;
            this.Button = new HmiButtonSkin(original.Button);
        }

        [XmlIgnore]
        public Color Background { get; set; }
        public int BackgroundColor { get { return Background.ToArgb(); } set { Background = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Text { get; set; }
        public int TextColor { get { return Text.ToArgb(); } set { Text = Color.FromArgb(value); } }

        public HmiButtonSkin Button { get; set; }
    }
}
