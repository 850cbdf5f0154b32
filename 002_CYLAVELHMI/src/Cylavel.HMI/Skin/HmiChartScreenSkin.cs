/*
 * Groups four series colors with a nested chart skin and button skin. Both constructors create
 * their own HmiChartSkin and HmiButtonSkin, the copy constructor building them from the
 * original's, so copies never share nested objects.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Cylavel.HMI.Skin.Controls;

namespace Cylavel.HMI.Skin
{
    [Serializable]
    public class HmiChartScreenSkin
    {
        public HmiChartScreenSkin()
        {
            Set1 = Color.Red;
            Set2 = Color.Yellow;
            Set3 = Color.Green;
            Set4 = Color.Blue;

            Chart = new HmiChartSkin();
            Button = new HmiButtonSkin();
        }

        public HmiChartScreenSkin(HmiChartScreenSkin original)
        {
            this.Set1 = original.Set1;
            this.Set2 = original.Set2;
            this.Set3 = original.Set3;
            this.Set4 = original.Set4;

            this.Chart = new HmiChartSkin(original.Chart);
            this.Button = new HmiButtonSkin(original.Button);
        }

        public HmiChartSkin Chart { get; set; }
        public HmiButtonSkin Button { get; set; }

        /// <summary>
        /// Unlike the colors in the other skin classes here, Set1 to Set4 are public Color
        /// properties with no [XmlIgnore] or int twin.
        /// </summary>
        public Color Set1 { get; set; }
        public Color Set2 { get; set; }
        public Color Set3 { get; set; }
        public Color Set4 { get; set; }
    }
}
