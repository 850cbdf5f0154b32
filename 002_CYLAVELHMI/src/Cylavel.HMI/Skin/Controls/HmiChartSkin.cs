/*
 * Holds a chart's colours: background, title, text, grid and four data-set colours. Each is kept
 * as an XmlIgnore Color with an int ARGB twin that XmlSerializer stores. The parameterless
 * constructor supplies defaults for any value absent from a loaded file, and the other constructor
 * copies an existing skin.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cylavel.HMI.Skin.Controls
{
    [Serializable()]
    public class HmiChartSkin
    {
        [XmlIgnore]
        public Color Background { get; set; }
        /// <summary>
        /// ToArgb packs alpha, red, green and blue into one int, so Color.Black is stored as
        /// -16777216 (0xFF000000).
        /// </summary>
        public int BackgroundColor
        {
            get { return Background.ToArgb(); }
            set { Background = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Title { get; set; }
        public int TitleColor
        {
            get { return Title.ToArgb(); }
            set { Title = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Text { get; set; }
        public int TextColor
        {
            get { return Text.ToArgb(); }
            set { Text = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Grid { get; set; }
        public int GridColor
        {
            get { return Grid.ToArgb(); }
            set { Grid = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Set1 { get; set; }
        public int Set1Color
        {
            get { return Set1.ToArgb(); }
            set { Set1 = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Set2 { get; set; }
        public int Set2Color
        {
            get { return Set2.ToArgb(); }
            set { Set2 = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Set3 { get; set; }
        public int Set3Color
        {
            get { return Set3.ToArgb(); }
            set { Set3 = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Set4 { get; set; }
        public int Set4Color
        {
            get { return Set4.ToArgb(); }
            set { Set4 = Color.FromArgb(value); }
        }

        public HmiChartSkin()
        {
            Background = Color.Black;
            // Title and Text start as the same white but are separate values afterwards; because
            // Color is a struct, setting one later leaves the other unchanged.
            Text = Title = Color.White;
            Grid = Color.Red;
            Set1 = Color.Yellow;
            Set2 = Color.Green;
            Set3 = Color.Blue;
            Set4 = Color.Orange;
        }

        /// <summary>
        /// original must not be null; all eight colours are copied.
        /// </summary>
        public HmiChartSkin(HmiChartSkin original)
        {
            Background = original.Background;
            Title = original.Title;
            Text = original.Text;
            Grid = original.Grid;
            Set1 = original.Set1;
            Set2 = original.Set2;
            Set3 = original.Set3;
            Set4 = original.Set4;
        }
    }
}
