/*
 * Root of the skin tree, holding shell, menu, screen, box and sub-box skins and four static colors
 * that other skins' constructors use as defaults. Clone goes through the copy constructor, which
 * creates a new object for each nested skin.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    [Serializable]
    public class HmiSkin : ICloneable
    {
        /// <summary>
        /// Static and not readonly, so XmlSerializer skips them. Constructors copy the value, so
        /// changing one affects only skins built afterwards.
        /// </summary>
        public static Color ZenritroBlue = Color.FromArgb(0x00, 0x77, 0xC0);
        public static Color APIOffWhite = Color.FromArgb(240, 240, 240);
        public static Color APILightGray = Color.FromArgb(224,224,224);
        public static Color APIDarkBlue = Color.FromArgb(18, 51, 92); 
        
        public HmiSkin()
        {
            Shell = new HmiShellSkin();
            this.Menu = new HmiMenuSkin();
            // Overrides the list default after construction, so the menu's selected row differs
            // from the lists inside Box and SubBox.
            this.Menu.List.SelectedBackground = APIDarkBlue;
            Screen = new HmiScreenSkin();
            Box = new HmiBoxSkin();
            // Box gets a flat black gradient, while SubBox keeps the gray HmiBoxSkin defaults.
            Box.GradientTop = Box.GradientBottom = Color.Black;
            SubBox = new HmiBoxSkin();
        }

        public HmiSkin(HmiSkin original)
        {
            Shell = new HmiShellSkin(original.Shell);
            this.Menu = new HmiMenuSkin(original.Menu);
            Screen = new HmiScreenSkin(original.Screen);
            Box = new HmiBoxSkin(original.Box);
            SubBox = new HmiBoxSkin(original.SubBox);
        }

        [XmlIgnore]
        public FontFamily FontFamily { get { return FontFamily.GenericSansSerif; } }

        public HmiShellSkin Shell { get; set; }

        public HmiMenuSkin Menu { get; set; }

        public HmiScreenSkin Screen { get; set; }

        public HmiBoxSkin Box { get; set; }

        public HmiBoxSkin SubBox { get; set; }

        public object Clone()
        {
            return new HmiSkin(this);
        }
    }
}
