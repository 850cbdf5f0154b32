/*
 * Transparent label that can shorten its text, when the text is set, to fit the width inside its
 * side margins, replacing the cut part with "...". Trimming can drop characters from the start or
 * from the end. Clicks raise OnTouch before normal click handling.
 */
using System;
using BeeMobile.TransparentControls;
using System.Drawing;
using Cylavel.Common;

namespace Cylavel.HMI.Controls
{
    public class HmiLabel : TLabel, IHmiControl
    {
        public enum TrimType
        {
            TrimOff,
            LeftTrim,
            RightTrim
        }

        /* Public Data */

        #region Public Data Members

        public event EventHandler OnTouch;

        #endregion /* Public Data Members. */

        /* Public Properties */

        #region Public Properties

        public TrimType AutoTrim { get; set; }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The trimmed string is what is stored, so Text later returns the shortened text
                // and the full text is gone.
                base.Text = trim(value);
            }
        }

        #endregion /* Public Properties. */

        /* Protected Methods */

        #region Protected Methods

        protected override void OnClick(EventArgs e)
        {
            try
            {
                // Base click handling runs in finally, so it still happens if an OnTouch handler
                // throws.
                EventsHelper.FireEvent(OnTouch, this, e);
            }
            finally
            {
                base.OnClick(e);
            }
        }
        #endregion /* Protected Methods. */

        /* Private Methods */

        #region Private Methods

        string trim(string text)
        {
            if(AutoTrim == TrimType.TrimOff)
                return text;

            Graphics g = CreateGraphics();

            // The usable width leaves out the left and right margins; for example, a Width of 300
            // with a MarginLeftRight of 5 gives 290.
            int width = Width - 2 * MarginLeftRight;

            string str = text;
            SizeF size = g.MeasureString(str, Font);
            int sz = Convert.ToInt32(size.Width);
            if (AutoTrim == TrimType.LeftTrim)
            {
                // Each pass puts "..." in front of a shorter ending of the text, starting with the
                // whole text. It stops once the measured width is below the limit; a width exactly
                // equal to the limit still trims. If nothing fits, the result is "..." followed by
                // the last character.
                for (int i = 0; i < text.Length; i++)
                {
                    if (sz < width)
                        break;
                    str = "..." + text.Substring(i, text.Length - i);
                    SizeF size2 = g.MeasureString(str, Font);
                    sz = Convert.ToInt32(size2.Width);
                }
            }

            else
            {
                // Each pass keeps a shorter start of the text with "..." after it; the first try
                // is the whole text plus "...". If nothing fits, the result is the first character
                // followed by "...".
                for (int i = text.Length; i > 0; i--)
                {
                    if (sz < width)
                        break;
                    str = text.Substring(0, i) + "...";
                    sz = Convert.ToInt32(g.MeasureString(str, Font).Width);
                }
            }
            g.Dispose();
            return str;
        }
        #endregion /* Private Methods. */

        

    }

}
