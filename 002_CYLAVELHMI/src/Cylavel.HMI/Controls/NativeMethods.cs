using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// Text trimming and the screen-shading drawing calls of the HMI, done with GDI+.
    /// Handles (device contexts, bitmaps, brushes, regions) are kept in a table of managed objects.
    /// </summary>
    internal static class NativeMethods
    {
        public struct BlendFunction
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        /// <summary>A device context: a window (or the screen, when Window is null and Bitmap is null) or a bitmap in memory.</summary>
        private class DC
        {
            public Control Window;
            public IntPtr Bitmap;
            public bool Memory;
        }

        /// <summary>
        /// Handle table for every object handed out by this class. Keys count up from 1, so
        /// IntPtr.Zero never names an object and callers can keep using it as "no handle".
        /// </summary>
        private static readonly Dictionary<IntPtr, object> _handles = new Dictionary<IntPtr, object>();
        private static int _nextHandle = 1;

        /// <summary>
        /// Each call returns a new handle. The lock keeps the counter and the table in step when
        /// several threads create objects.
        /// </summary>
        private static IntPtr add(object o)
        {
            lock (_handles)
            {
                IntPtr h = new IntPtr(_nextHandle++);
                _handles[h] = o;
                return h;
            }
        }

        /// <summary>
        /// Returns null both for an unknown handle and for an object of another type, so callers
        /// cannot tell the two apart.
        /// </summary>
        private static T get<T>(IntPtr h) where T : class
        {
            lock (_handles)
            {
                object o;
                return _handles.TryGetValue(h, out o) ? o as T : null;
            }
        }

        /// <summary>
        /// Disposes the object when it is IDisposable. An unknown or already removed handle is
        /// ignored, so deleting twice does nothing.
        /// </summary>
        private static void remove(IntPtr h)
        {
            lock (_handles)
            {
                object o;
                if (_handles.TryGetValue(h, out o))
                {
                    _handles.Remove(h);
                    IDisposable d = o as IDisposable;
                    if (d != null) d.Dispose();
                }
            }
        }

        /// <summary>Graphics drawing into a DC, or null for the screen.</summary>
        private static Graphics graphics(DC dc)
        {
            // A memory DC draws into the bitmap selected into it, and gives null while none is
            // selected. The screen DC (Window null) also gives null, so drawing onto it fails. The
            // caller must dispose the returned Graphics.
            if (dc.Memory)
            {
                Bitmap bmp = get<Bitmap>(dc.Bitmap);
                return bmp == null ? null : Graphics.FromImage(bmp);
            }
            return dc.Window == null ? null : dc.Window.CreateGraphics();
        }

        /// <summary>Shortens text with "..." until it fits into maxWidth.</summary>
        public static string TrimString(Graphics g, string text, Font font, float maxWidth)
        {
            // Null or empty text is returned as is. Otherwise one character at a time is dropped
            // from the end and the text is measured again. For example, "Pressure" becomes
            // "Pressur...", then "Pressu...", and so on. When not even one character fits, the
            // result is "..." alone, whatever its width.
            if (string.IsNullOrEmpty(text) || g.MeasureString(text, font).Width <= maxWidth)
            {
                return text;
            }
            for (int len = text.Length - 1; len > 0; len--)
            {
                string s = text.Substring(0, len) + "...";
                if (g.MeasureString(s, font).Width <= maxWidth)
                {
                    return s;
                }
            }
            return "...";
        }

        public static IntPtr GetDC(IntPtr hWnd)
        {
            // A zero hWnd, or a handle that is not a Control of this process, leaves Window null,
            // so the DC stands for the screen.
            return add(new DC { Window = hWnd == IntPtr.Zero ? null : Control.FromHandle(hWnd) });
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            // A DC holds nothing disposable. A bitmap selected into it stays in the table until
            // DeleteObject.
            remove(hDC);
            return 1;
        }

        public static IntPtr CreateCompatibleDC(IntPtr hDC)
        {
            return add(new DC { Memory = true });
        }

        public static IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height)
        {
            return add(new Bitmap(width, height));
        }

        public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
        {
            DC dc = get<DC>(hDC);
            // Returns the previous selection (IntPtr.Zero for a fresh DC) so the caller can select
            // it back. The handle is stored without a type check.
            IntPtr old = dc.Bitmap;
            dc.Bitmap = hObject;
            return old;
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            remove(hObject);
            return true;
        }

        public static bool DeleteDC(IntPtr hDC)
        {
            remove(hDC);
            return true;
        }

        /// <summary>Copies a block of pixels; the screen as source is read with CopyFromScreen.</summary>
        public static bool BitBlt(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop)
        {
            DC src = get<DC>(hdcSrc);
            using (Graphics g = graphics(get<DC>(hdcDest)))
            {
                if (g == null || src == null) return false;
                // A memory source is copied at the same size, without scaling. A missing bitmap
                // skips drawing but still returns true.
                if (src.Memory)
                {
                    Bitmap bmp = get<Bitmap>(src.Bitmap);
                    if (bmp != null)
                        g.DrawImage(bmp, new Rectangle(x, y, width, height), new Rectangle(xSrc, ySrc, width, height), GraphicsUnit.Pixel);
                }
                else
                {
                    // Source coordinates of a window DC are relative to its client area, so they
                    // are moved to screen coordinates. For the screen DC they are taken as they
                    // are.
                    Point origin = src.Window == null ? Point.Empty : src.Window.PointToScreen(Point.Empty);
                    g.CopyFromScreen(origin.X + xSrc, origin.Y + ySrc, x, y, new Size(width, height));
                }
            }
            return true;
        }

        /// <summary>A colour as 0x00BBGGRR.</summary>
        public static int COLORREF(Color c)
        {
            // Alpha is dropped. For example, R 0x12, G 0x34, B 0x56 gives 0x563412.
            return c.R | (c.G << 8) | (c.B << 16);
        }

        public static IntPtr CreateSolidBrush(int colorRef)
        {
            // Reverses COLORREF. Bits above 23 are ignored and the brush is always opaque.
            return add(new SolidBrush(Color.FromArgb(colorRef & 0xFF, (colorRef >> 8) & 0xFF, (colorRef >> 16) & 0xFF)));
        }

        public static IntPtr CreateRectRgn(int left, int top, int right, int bottom)
        {
            return add(new Region(Rectangle.FromLTRB(left, top, right, bottom)));
        }

        public static bool FillRgn(IntPtr hDC, IntPtr hRgn, IntPtr hBrush)
        {
            using (Graphics g = graphics(get<DC>(hDC)))
            {
                if (g == null) return false;
                // Both handles must still be in the table with the right type, since get returns
                // null otherwise.
                g.FillRegion(get<Brush>(hBrush), get<Region>(hRgn));
            }
            return true;
        }

        /// <summary>Draws the source over the destination with the constant alpha of the blend function.</summary>
        public static bool AlphaBlend(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int widthSrc, int heightSrc, BlendFunction blend)
        {
            DC src = get<DC>(hdcSrc);
            Bitmap bmp = src == null ? null : get<Bitmap>(src.Bitmap);
            using (Graphics g = graphics(get<DC>(hdcDest)))
            {
                if (g == null || bmp == null) return false;
                ColorMatrix cm = new ColorMatrix();
                // Only SourceConstantAlpha is used, and it scales each pixel's alpha: 255 leaves
                // it unchanged, 128 gives about half. The source rectangle is stretched to the
                // destination rectangle.
                cm.Matrix33 = blend.SourceConstantAlpha / 255f;
                using (ImageAttributes ia = new ImageAttributes())
                {
                    ia.SetColorMatrix(cm);
                    g.DrawImage(bmp, new Rectangle(x, y, width, height), xSrc, ySrc, widthSrc, heightSrc, GraphicsUnit.Pixel, ia);
                }
            }
            return true;
        }
    }
}
