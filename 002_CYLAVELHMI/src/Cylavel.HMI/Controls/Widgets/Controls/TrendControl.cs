/*
 * Draws a line chart of the most recent values in a fixed-length buffer, oldest at the left and
 * newest at the right. AddValue shifts the buffer left, appends the new value and invalidates the
 * control. OnPaint rescales the values to the client area on every paint and draws onto an
 * off-screen bitmap before copying it to the screen. Changing Length, or finishing designer
 * initialisation through EndInit, reallocates the buffers and zeroes every value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls.Widgets.Controls
{
    public class TrendControl : Control, System.ComponentModel.ISupportInitialize
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The sample buffer, oldest first; its length matches m_Points and m_Length because
        /// ResetBuffer allocates both arrays together.
        /// </summary>
        private double[] m_Values;
        /// <summary>
        /// Screen positions for m_Values, recomputed on every paint.
        /// </summary>
        private Point[] m_Points;
        /// <summary>
        /// Left and top sit this fraction of Width and Height in from the edges, and right and
        /// bottom sit the same amount in from the far edges.
        /// </summary>
        private double m_Border;
        private bool m_DrawAxis;
        private bool m_ShowMarkers;
        
        private int m_Length = 30;

        public TrendControl() : base()
        {
            InitializeComponent();
            
            this.BackColor = System.Drawing.Color.Black;

            ResetBuffer();
		}

        
        #region Public Properties
        
        #region Appearance Properties

        public bool ShowAxis
        {
            get { return m_DrawAxis; } 
            set
            { 
                if (m_DrawAxis != value)
                {
                    m_DrawAxis = value;
                    this.Invalidate();
                }
            }
        }

        public bool ShowMarkers
        {
            get { return m_ShowMarkers; } 
            set
            {
                if (m_ShowMarkers != value)
                {
                    m_ShowMarkers = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Any change, up or down, reallocates both buffers and discards all stored values.
        /// </summary>
        public int Length
        {
            get { return m_Length; }
            set
            {
                if (m_Length != value)
                {
                    if (m_Length < value)
                    {
                        m_Length = value;
                        ResetBuffer();
                    }
                    else
                    {
                        m_Length = value;
                        ResetBuffer();
                    }
                }
            }
        }

        #endregion
        
        #endregion

        #region Public Functions

        // Resets the values and pixel location.
        public void ClearValues()
        {
            // Relies on both arrays having m_Length entries.
            for (int i = 0; i < m_Length; i++)
            {
                m_Values[i] = 0.0;
                m_Points[i] = new Point(0, 0);
            }
        }

        // Adds a value at the end of the chart, shifting the older values left.
        public void AddValue(double value)
        {
            // Moves each value one slot toward the start, dropping index 0; with Length 3 and
            // values 1,2,3, AddValue(4) leaves 2,3,4.
            for (int i = 0; i < m_Length - 1; i++)
            {
                    m_Values[i] = m_Values[i + 1];
            }

            m_Values[m_Length - 1] = value;

            this.Invalidate();
        }

        #endregion

        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = this.ClientRectangle;

            Bitmap bitmap = new Bitmap(rect.Width, base.ClientRectangle.Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            // Clear drawing area.
            graphics.FillRectangle(new SolidBrush(Color.Black), 0, 0, bitmap.Width, bitmap.Height);

            // Gridlines pen width.
            int gridLineWidth = 2;
            
            // Declare pens.
            Pen gridPen = new Pen(Color.White, gridLineWidth);

            // Get signal min and max values.
            double min = double.MaxValue;
            // Slots not yet filled hold 0.0, so until the buffer fills, zero is always inside the
            // range.
            double max = double.MinValue;

            for (int i = 0; i < m_Values.Length; i++)
            {                
                if (m_Values[i] < min)
                    min = m_Values[i];

                if (m_Values[i] > max)
                {
                    max = m_Values[i];
                }
            }

            // Rounds the range out to whole numbers, so values from 2.3 to 7.6 give a range of 2
            // to 8.
            max = Math.Ceiling(max);
            min = Math.Floor(min);

            // When every value rounds to the same whole number, for example all 5.0, max becomes
            // 6, so ySlope below does not divide by zero and the flat line sits on the bottom
            // edge.
            if (min == max)
            {
                max = min + 1.0;
            }

            // Get border in pixels.
            int border = (int)(this.Width * m_Border);

            // Get top,left, bottom, and right locations.
            int left = (int)(this.Width * m_Border);
            int top = (int)(this.Height * m_Border);
            int right = this.Width - border;
            int bottom = this.Height - top;

            // The slope of the screen pixel location.
            double xSlope = (double)(right - left) / (double)m_Length;
            // Each x step is the width divided by m_Length, so the last point lands one step short
            // of the right edge: a 300 pixel width with Length 30 gives steps of 10 and points
            // from 0 to 290.
            double ySlope = (bottom - top) / (max - min);

            #region Draw Axis

            // Draw X and Y Axis
            if (m_DrawAxis)
            {
                Font axisLabelFont = new Font("Arial", 10, FontStyle.Regular);
                
                System.Drawing.Brush whiteBrush = new System.Drawing.SolidBrush(Color.WhiteSmoke);

                graphics.DrawLine(gridPen, left, top, left, bottom);
                graphics.DrawLine(gridPen, left, bottom, right, bottom);

                // Only the maximum is labelled, at the top left inside the axes.
                graphics.DrawString(max.ToString("0.0"), axisLabelFont, whiteBrush, left + 2, top - 2);
            }

            #endregion

            // Setup Left and bottom of drawing area, used when drawing the lines.
            int drawleft = (int)(this.Width * m_Border);
            int drawbottom = this.Height - (int)(this.Height * m_Border);


            #region Draw Signal Line
            if (m_Values != null)
            {
                int pointsWidth = 2;

                // Declare pens.
                Pen linePen = new Pen(Color.Lime, pointsWidth);

                // Get line points and scale values to view area.
                for (int i = 0; i < m_Values.Length; i++)
                {
                    m_Points[i].X = drawleft + (int)(xSlope * i);
                    // Screen y grows downward, so the scaled value is subtracted from the bottom;
                    // min maps to drawbottom and max to the top.
                    m_Points[i].Y = (drawbottom - (int)((m_Values[i] - min) * ySlope));
                }

                // Draw lines between points.
                graphics.DrawLines(linePen, m_Points);
            }
            #endregion


            // Draw graph from the generated bitmap.
            e.Graphics.DrawImage(bitmap, 0, 0, this.ClientRectangle, System.Drawing.GraphicsUnit.Pixel);

            // Dispose of resources.
            graphics.Dispose();
            bitmap.Dispose();
        }
        #endregion

        /// <summary>
        /// Discards all values; it runs whenever Length changes and on EndInit.
        /// </summary>
        private void ResetBuffer()
        {
            // Allocate memory for the number of points.
            m_Values = new double[m_Length];
            m_Points = new Point[m_Length];

            ClearValues();
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
            
        }

        public void EndInit()
        {
            // Reallocates for the final Length, so any values added before initialisation ended
            // are lost.
            ResetBuffer();
        }
        #endregion

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
