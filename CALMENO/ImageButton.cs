using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace CALMENO
{
	/// <summary>
	/// This is a control that can be used instead of the normal button control, it has features
	/// that allow you to display different images while the button is up and when the button is pressed
	/// </summary>
	public class ImageButton : Control
	{
	    /// <summary>
	    /// Off-screen bitmap at client size, rebuilt on size change. Its Graphics is kept with it,
	    /// and both are created and disposed together.
	    /// </summary>
	    private Bitmap myBackBuffer;
	    private Graphics myBackBufferGraphics;
	    private Image m_Up_Image;
	    private Image m_Down_Image;
	    private Image m_ParentBackground;
	    /// <summary>
	    /// Last pointer position seen while the mouse is captured. OnPaint uses it to pick the
	    /// pressed or up look, so dragging off the button shows the up image.
	    /// </summary>
	    private Point lastCursorCoordinates;
	    private System.ComponentModel.IContainer components;

		/// <summary>
		/// Gets or sets an Image to paint onto the ImageButton while it is up (i.e. not pressed by the user)
		/// </summary>
		public Image UpImage
		{
			set
			{
				m_Up_Image = value;
				Invalidate();
			}
			get { return m_Up_Image; }
		}

		/// <summary>
		/// Gets or sets an Image to paint onto the ImageButton while it is down (i.e. pressed by the user)
		/// </summary>
		public Image DownImage
		{
			set
			{
				m_Down_Image = value;
				Invalidate();
			}
			get { return m_Down_Image; }
		}

		/// <summary>
		/// Gets or sets an Image that shows the Parent of ImageButton, this will be the background image
		/// of the ImageButton itself
		/// </summary>
		public Image ParentBackground
		{
			set
			{
				m_ParentBackground = value;
				Invalidate();
			}
			get { return m_ParentBackground; }
		}

		public ImageButton()
		{
			InitializeComponent();
		}

        protected override void OnResize(EventArgs e)
        {
            // Rebuilds the buffer early. DrawButton calls PrepareBackBuffer too, so a stale size
            // is never drawn either way.
            PrepareBackBuffer();

            base.OnResize(e);
        }

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);

			// Redraw the button, as we have just got the focus
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			
			// Redraw the button, as we have just lost the focus
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Pointer tracking happens only between a left press and the release, while capture is
			// held.
			if (this.Capture)
			{
				Point pt = new Point (e.X, e.Y);
				// Check to see if we have crossed the bounds of the button
				if (ClientRectangle.Contains(pt) != ClientRectangle.Contains (lastCursorCoordinates))
				{
					// Repaint only when the pointer crosses the edge, which is when the pressed/up
					// choice in OnPaint changes.
					Invalidate();
				}
				// Save last position of the mouse
				lastCursorCoordinates = pt;
			}
			base.OnMouseMove (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button presses the button; other buttons still reach base.OnMouseDown.
			if (e.Button == MouseButtons.Left)
			{
				// Capture the mouse, prevents us from losing mouse events if the user moves away, but keeps the mouse down
				Capture = true;
				// Take the focus, clicking anywhere on the button will set the focus to it
				Focus();

				// Redraw the button, as it has been pressed, by redrawing the button, we can check if the new
				// image has been assigned, to use it
				DrawButton (true);
			}
			base.OnMouseDown (e);
		}


        /// <summary>
        /// Capture is released for any button, and the up image is drawn straight away rather than
        /// waiting for a paint.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
		{
			// Release the mouse capture
			Capture = false;

			// Redraw the button, as we have just release it, it will be displayed with the non-pressed.up graphics
			DrawButton(false);

			base.OnMouseUp (e);
		}

        /// <summary>
        /// Disposes of the back buffer
        /// </summary>
        private void DisposeBackBuffer()
        {
            if (myBackBuffer != null)
            {
                myBackBuffer.Dispose();
                myBackBuffer = null;
            }
            if (myBackBufferGraphics != null)
            {
                myBackBufferGraphics.Dispose();
                myBackBufferGraphics = null;
            }
        }

        /// <summary>
        /// Creates a new back buffer to draw to (so we don't draw directly to the Graphics
        /// object)
        /// </summary>
        private void PrepareBackBuffer()
        {
            // Prepare back buffer
            if (myBackBuffer == null ||
                myBackBuffer.Width != ClientRectangle.Width ||
                myBackBuffer.Height != ClientRectangle.Height)
            {
                // Dispose the old bitmap and Graphics before replacing them so their GDI+
                // resources are freed.
                DisposeBackBuffer();
                // A Bitmap cannot have zero width or height, so each side is clamped to at least
                // 1; a 0x50 client area gets a 1x50 buffer. The 24bpp format has no alpha, so
                // uncovered areas show the Clear colour.
                myBackBuffer = new Bitmap(Math.Max(1, ClientRectangle.Width), Math.Max(1, ClientRectangle.Height), PixelFormat.Format24bppRgb);
                myBackBufferGraphics = Graphics.FromImage(myBackBuffer);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Pressed only while captured and the last tracked pointer position is inside, so
            // focus and move repaints keep the right look.
            DrawButton(e.Graphics, Capture &&
                ClientRectangle.Contains(lastCursorCoordinates));
        }

        /// <summary>
        /// Draws the button, in either up or down state
        /// </summary>
        /// <param name="pressed">Whether the button is up or down</param>
        private void DrawButton(bool pressed)
        {
            // CreateGraphics needs a live handle, so nothing is drawn once the control is
            // disposed.
            if (!IsDisposed)
            {
                Graphics g = CreateGraphics();
                DrawButton(g, pressed);
                // The caller owns the Graphics from CreateGraphics and must dispose it.
                g.Dispose();
            }
        }

        /// <summary>
        /// Draws the image onto the correct backbuffer.
        /// </summary>
        /// <param name="g">Graphics context to use when drawing</param>
        /// <param name="pressed">Whether the button is up or down</param>
        private void DrawButton(Graphics g, bool pressed)
        {
            // Draw the button
            PrepareBackBuffer();
            // clear the background before we draw any image (prevents ghosting)
            myBackBufferGraphics.Clear(Color.Black);
            // Decide which Image to use
            Image imageToUse = null;

            // Check to see if we have an Image assigned, it is also used while pressed if there is no down image
            if (m_Up_Image != null)
            {
                // The up image is also used while pressed when no down image is set.
                imageToUse = m_Up_Image;
            }

            // Check to see if we are meant to use a different image when the button is pressed
            if (m_Down_Image != null)
            {
                if (pressed)
                {
                    imageToUse = m_Down_Image;
                }
            }

            // With neither image set, the buffer stays black and the parent background is not
            // drawn either.
            if (imageToUse != null)
            {
                if (m_ParentBackground != null)
                {
                    // Drawn at its own size from the origin, under the keyed image, so magenta
                    // pixels reveal it.
                    myBackBufferGraphics.DrawImage(m_ParentBackground, 0, 0);
                }
                // Create a new image attributes and draw the image onto the window
                ImageAttributes imageAttr = new ImageAttributes();
                // Make the magenta coloured pixels in the image transparent
                imageAttr.SetColorKey(Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255));

                // The image is stretched to the whole control whatever its own size; a 58x28 image
                // on a 116x56 button is drawn at 2x.
                myBackBufferGraphics.DrawImage(imageToUse,
                    new Rectangle(0, 0, Width, Height), // Dest Rect
                    0,0,
                    imageToUse.Width,imageToUse.Height,
                    GraphicsUnit.Pixel,imageAttr);
            }
            // One blit of the finished frame. Together with the empty OnPaintBackground, this
            // avoids a visible clear-then-draw flicker.
            g.DrawImage(myBackBuffer,0,0);

 
		}

        /// <summary>
        /// Don't let the control-drawer paint the background since we'll do it
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// ImageButton
			//
			this.Name = "ImageButton";
			this.Size = new System.Drawing.Size(150, 50);
            
			this.ResumeLayout(false);
		}
	}
}
