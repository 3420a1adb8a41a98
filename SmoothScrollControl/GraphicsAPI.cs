// GraphicsAPI.cs

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SmoothScrollControl
{
    #region FillDirection

    /// <summary>
    /// Direction of a gradient fill; the values are the Win32 GradientFill modes.
    /// </summary>
    public enum FillDirection
    {
        /// <summary>
        /// Fill from the top edge to the bottom edge
        /// </summary>
        TopToBottom = Win32.GRADIENT_FILL_RECT_V
    }

    #endregion

    #region BlendFunction

    /// <summary>
    /// The Win32 BLENDFUNCTION that AlphaBlend takes
    /// </summary>
    public struct BlendFunction
    {
        /// <summary>
        /// Passed to AlphaBlend by value, so the four fields must stay bytes in this order to match
        /// the Win32 BLENDFUNCTION layout.
        /// </summary>
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }

    #endregion

    #region class GraphicsAPI

    /// <summary>
    /// Gradient and alpha drawing for the control
    /// </summary>
    class GraphicsAPI
    {
        /// <summary>
        /// Fills the rectangle with a linear gradient from start to end
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="rc"></param>
        /// <param name="startColor"></param>
        /// <param name="endColor"></param>
        /// <param name="fillDir"></param>
        public static void Fill(Graphics gr, Rectangle rc, Color startColor, Color endColor, FillDirection fillDir)
        {
            // GRADIENT_FILL_RECT_H and _V have the values of LinearGradientMode Horizontal and Vertical
            using (LinearGradientBrush brush = new LinearGradientBrush(rc, startColor, endColor, (LinearGradientMode)fillDir))
            {
                gr.FillRectangle(brush, rc);
            }
        }

        /// <summary>
        /// Draws the image at x,y blended at a constant alpha (Windows CE only)
        /// </summary>
        /// <param name="gx"></param>
        /// <param name="image"></param>
        /// <param name="transp"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void DrawAlpha(Graphics gx, Bitmap image, byte transp, int x, int y)
        {
            using (Graphics gxSrc = Graphics.FromImage(image))
            {
                // While an HDC is held, its Graphics must not be drawn on. Both handles are
                // released before the using block disposes gxSrc.
                IntPtr hdcDst = gx.GetHdc();
                IntPtr hdcSrc = gxSrc.GetHdc();
                // All fields start at zero. AlphaFormat 0 makes AlphaBlend ignore per-pixel alpha
                // and use only the constant: 0 leaves the destination unchanged, and 255 copies
                // the image opaque.
                BlendFunction blendFunction = new BlendFunction();
                blendFunction.SourceConstantAlpha = transp; // BlendOp 0 is AC_SRC_OVER
                // Source and destination sizes are equal, so the image is blended without
                // stretching.
                Win32.AlphaBlend(hdcDst, x, y, image.Width, image.Height, hdcSrc, 0, 0, image.Width, image.Height, blendFunction);
                gx.ReleaseHdc(hdcDst);
                gxSrc.ReleaseHdc(hdcSrc);
            }
        }
    }

    #endregion

    #region class ImageRotate

    /// <summary>
    /// Rotates images
    /// </summary>
    class ImageRotate
    {
        /// <summary>
        /// Returns the image rotated by angle degrees about its centre
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public static Bitmap RotateImage(float angle, Bitmap image)
        {
            double radians = angle * Math.PI / 180;
            // Absolute values keep the bounding box right in every quadrant. For a 100x40 image,
            // 90 degrees gives 40x100 and 180 degrees keeps 100x40.
            double cos = Math.Abs(Math.Cos(radians)), sin = Math.Abs(Math.Sin(radians));
            Bitmap rotated = new Bitmap((int)Math.Round(image.Width * cos + image.Height * sin),
                                        (int)Math.Round(image.Width * sin + image.Height * cos));
            using (Graphics gr = Graphics.FromImage(rotated))
            {
                // Move the origin to the new centre, rotate, then draw the image centred on that
                // origin. This turns it about its own centre and fits it in the enlarged bitmap.
                gr.TranslateTransform(rotated.Width / 2f, rotated.Height / 2f);
                gr.RotateTransform(angle);
                gr.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
            }
            return rotated;
        }
    }

    #endregion
}
