/*
 * Holds a menu's background color and a nested HmiListSkin. The color travels through XML as an
 * int ARGB twin, and the copy constructor gives the copy its own new HmiListSkin.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    [Serializable]
    public class HmiMenuSkin
    {
        public HmiMenuSkin()
        {
            Background = HmiSkin.APILightGray;
            List = new HmiListSkin();
        }

        public HmiMenuSkin(HmiMenuSkin original)
        {
            this.Background = original.Background;
            this.List = new HmiListSkin(original.List);
        }

        [XmlIgnore]
        public Color Background { get; set; }
        public int BackgroundColor { get { return Background.ToArgb(); } set { Background = Color.FromArgb(value); } }

        public HmiListSkin List { get; set; }
    }
}
