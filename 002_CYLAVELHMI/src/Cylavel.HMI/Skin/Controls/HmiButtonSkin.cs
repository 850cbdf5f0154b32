/*
 * Holds a button's colours: a normal and a disabled text colour, plus a border and a four-stop
 * vertical gradient for each of the normal, disabled and pressed states. Every colour appears
 * twice. A Color property marked XmlIgnore is the one code uses, and an int property is the one
 * XmlSerializer writes and reads, converting through ToArgb and Color.FromArgb. The parameterless
 * constructor sets the defaults, so a colour missing from a loaded skin file keeps its default.
 * The second constructor copies another skin.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cylavel.HMI.Skin.Controls
{
    [Serializable()]
    public class HmiButtonSkin
    {
        /// <summary>
        /// Kept out of the XML because the int property below carries the same value.
        /// </summary>
        [XmlIgnore]
        public Color Text { get; set; }
        /// <summary>
        /// Stored as a signed 32-bit ARGB value: Color.White gives -1 (0xFFFFFFFF), and
        /// Color.FromArgb(200, 200, 200) gives -3618616 (0xFFC8C8C8). Reading it back yields an
        /// unnamed colour with the same ARGB, so it does not compare equal to Color.White with ==,
        /// though its ToArgb matches.
        /// </summary>
        public int TextColor
        {
            get { return Text.ToArgb(); }
            set { Text = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color DisabledText { get; set; }
        public int DisabledTextColor
        {
            get { return DisabledText.ToArgb(); }
            set { DisabledText = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color GradientTop { get; set; }
        public int GradientTopColor
        {
            get { return GradientTop.ToArgb(); }
            set { GradientTop = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color GradientTopMiddle { get; set; }
        public int GradientTopMiddleColor
        {
            get { return GradientTopMiddle.ToArgb(); }
            set { GradientTopMiddle = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color GradientBottomMiddle { get; set; }
        public int GradientBottomMiddleColor
        {
            get { return GradientBottomMiddle.ToArgb(); }
            set { GradientBottomMiddle = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color GradientBottom { get; set; }
        public int GradientBottomColor
        {
            get { return GradientBottom.ToArgb(); }
            set { GradientBottom = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color DisabledGradientTop { get; set; }
        /// <summary>
        /// The property name is the XML element name, so renaming it changes which element is read
        /// and written.
        /// </summary>
        public int DisbaledGradientTopColor
        {
            get { return DisabledGradientTop.ToArgb(); }
            set { DisabledGradientTop = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color DisabledGradientTopMiddle { get; set; }
        public int DisabledGradientTopMiddleColor
        {
            get { return DisabledGradientTopMiddle.ToArgb(); }
            set { DisabledGradientTopMiddle = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color DisabledGradientBottomMiddle { get; set; }
        public int DisabledGradientBottomMiddleColor
        {
            get { return DisabledGradientBottomMiddle.ToArgb(); }
            set { DisabledGradientBottomMiddle = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color DisabledGradientBottom { get; set; }
        public int DisabledGradientBottomColor
        {
            get { return DisabledGradientBottom.ToArgb(); }
            set { DisabledGradientBottom = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color PressedGradientTop { get; set; }
        public int PressedGradientTopColor
        {
            get { return PressedGradientTop.ToArgb(); }
            set { PressedGradientTop = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color PressedGradientTopMiddle { get; set; }
        public int PressedGradientTopMiddleColor
        {
            get { return PressedGradientTopMiddle.ToArgb(); }
            set { PressedGradientTopMiddle = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color PressedGradientBottomMiddle { get; set; }
        public int PressedGradientBottomMiddleColor
        {
            get { return PressedGradientBottomMiddle.ToArgb(); }
            set { PressedGradientBottomMiddle = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color PressedGradientBottom { get; set; }
        public int PressedGradientBottomColor
        {
            get { return PressedGradientBottom.ToArgb(); }
            set { PressedGradientBottom = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color Border { get; set; }
        public int BorderColor
        {
            get { return Border.ToArgb(); }
            set { Border = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color DisabledBorder { get; set; }
        public int DisabledBorderColor
        {
            get { return DisabledBorder.ToArgb(); }
            set { DisabledBorder = Color.FromArgb(value); }
        }

        [XmlIgnore]
        public Color PressedBorder { get; set; }
        public int PressedBorderColor
        {
            get { return PressedBorder.ToArgb(); }
            set { PressedBorder = Color.FromArgb(value); }
        }

        /// <summary>
        /// XmlSerializer calls this constructor before reading, so these are the values for any
        /// element absent from the file. Colours built from three components are fully opaque.
        /// </summary>
        public HmiButtonSkin()
        {
            Text = Color.White;
            DisabledText = Color.LightGray;
            // The normal gradient runs from 200 at the top to 60 at the bottom, with both middle
            // stops at 140.
            GradientTop = Color.FromArgb(200, 200, 200);
            GradientTopMiddle = Color.FromArgb(140, 140, 140);
            GradientBottomMiddle = Color.FromArgb(140, 140, 140);
            GradientBottom = Color.FromArgb(60, 60, 60);
            // Disabled stops span 100 down to 60, a narrower and darker range than the normal one.
            DisabledGradientTop = Color.FromArgb(100, 100, 100);
            DisabledGradientTopMiddle = Color.FromArgb(90, 90, 90);
            DisabledGradientBottomMiddle = Color.FromArgb(90, 90, 90);
            DisabledGradientBottom = Color.FromArgb(60, 60, 60);
            // The pressed gradient is the normal one upside down: 60 at the top and 200 at the
            // bottom.
            PressedGradientTop = Color.FromArgb(60, 60, 60);
            PressedGradientTopMiddle = Color.FromArgb(140, 140, 140);
            PressedGradientBottomMiddle = Color.FromArgb(140, 140, 140);
            PressedGradientBottom = Color.FromArgb(200, 200, 200);
            Border = Color.Yellow;
            DisabledBorder = Color.WhiteSmoke;
            PressedBorder = Color.Black;
        }

        /// <summary>
        /// Copies all seventeen colours. Color is a value type, so the new skin can be changed
        /// without touching original. original must not be null.
        /// </summary>
        public HmiButtonSkin(HmiButtonSkin original)
        {
            Text = original.Text;
            DisabledText = original.DisabledText;
            GradientTop = original.GradientTop;
            GradientTopMiddle = original.GradientTopMiddle;
            GradientBottomMiddle = original.GradientBottomMiddle;
            GradientBottom = original.GradientBottom;
            DisabledGradientTop = original.DisabledGradientTop;
            DisabledGradientTopMiddle = original.DisabledGradientTopMiddle;
            DisabledGradientBottomMiddle = original.DisabledGradientBottomMiddle;
            DisabledGradientBottom = original.DisabledGradientBottom;
            PressedGradientTop = original.PressedGradientTop;
            PressedGradientTopMiddle = original.PressedGradientTopMiddle;
            PressedGradientBottomMiddle = original.PressedGradientBottomMiddle;
            PressedGradientBottom = original.PressedGradientBottom;
            Border = original.Border;
            DisabledBorder = original.DisabledBorder;
            PressedBorder = original.PressedBorder;
        }
    }
}
