using System.Drawing;
using BeeMobile.TransparentControls;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// A rounded text field of several lines with a gradient background.
    /// </summary>
    public class HmiRoundMultilineTextBox : HmiRoundTextBox
    {
        public HmiRoundMultilineTextBox()
        {
            multiline = true;
            gradient = new GradientColor(Color.White, Color.White, Color.White, Color.White);
        }

        public GradientColor GradientBackground { get { return gradient; } }
    }
}
