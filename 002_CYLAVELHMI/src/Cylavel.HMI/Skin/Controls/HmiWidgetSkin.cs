/*
 * Holds a widget's colors: border, background and text in enabled and disabled forms, plus title
 * and highlight. Each Color is marked [XmlIgnore] and carried in XML by an int twin through ToArgb
 * and Color.FromArgb. XmlSerializer starts from the defaults set by the parameterless constructor,
 * and the copy constructor copies all seven values.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cylavel.HMI.Skin.Controls
{
    [Serializable]
    public class HmiWidgetSkin
    {
        public HmiWidgetSkin()
        {

            Border = Color.Yellow;
            Background = Color.DarkGray;
            DisabledBackground = Color.LightGray;
            Title = Color.Black;
            Text = Color.Black;
            DisabledText = Color.LightGray;
            Highlight = Color.Green;
        }

        /// <summary>
        /// Color is a value type, so the new skin shares no state with original.
        /// </summary>
        public HmiWidgetSkin(HmiWidgetSkin original)
        {
            this.Border = original.Border;
            this.Background = original.Background;
            this.DisabledBackground = original.DisabledBackground;
            this.Title = original.Title;
            this.Text = original.Text;
            this.DisabledText = original.DisabledText;
            this.Highlight = original.Highlight;
        }

        [XmlIgnore]
        public Color Border { get; set; }
        public int BorderColor { get { return Border.ToArgb(); } set { Border = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Background { get; set; }
        /// <summary>
        /// The getter writes Color.DarkGray as its ARGB integer, not its name; reading it back
        /// yields an unnamed color with the same channels.
        /// </summary>
        public int BackgroundColor { get { return Background.ToArgb(); } set { Background = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisabledBackground { get; set; }
        public int DisabledBackgroundColor { get { return DisabledBackground.ToArgb(); } set { DisabledBackground = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Text { get; set; }
        public int TextColor { get { return Text.ToArgb(); } set { Text = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color DisabledText { get; set; }
        public int DisabledTextColor { get { return DisabledText.ToArgb(); } set { DisabledText = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Title { get; set; }
        public int TitleColor { get { return Title.ToArgb(); } set { Title = Color.FromArgb(value); } }

        [XmlIgnore]
        public Color Highlight { get; set; }
        public int HighlightColor { get { return Highlight.ToArgb(); } set { Highlight = Color.FromArgb(value); } }
    }
}
