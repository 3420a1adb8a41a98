using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace CALMENO
{
	/// <summary>
	/// This is a control that can be used instead of the normal CheckBox control, it has features
	/// that allow you to display different images if the check box is clicked (i.e. checked).
	/// </summary>
	public class ImageCheckBox : Control
    {
        /// <summary>
        /// Handlers receive the new state as the second argument.
        /// </summary>
        public delegate void _CheckChanged(object sender, bool Checked);
        public event _CheckChanged CheckedChanged;

        private bool m_Checked;
        public bool Checked
        {
            set
            {
                // The event is raised on every assignment, including one that leaves the value
                // unchanged. It fires after the field is set, so handlers read the new value.
                m_Checked = value;
                this.Invalidate();
                // With no subscribers the event is null.
                if (CheckedChanged != null)
                    CheckedChanged(this,Checked);
            }
            get { return m_Checked; }
        }

        private Image m_Image_Unchecked; // normal unchecked check box
        /// <summary>
        /// Gets or sets an Image to paint onto the ImageCheckBox while it is not checked
        /// </summary>
        public Image ImageUnchecked
        {
            set
            {
                m_Image_Unchecked = value;
                this.Invalidate();
            }
            get { return m_Image_Unchecked; }
        }
        
        private Image m_Image_Checked;  // check box with check
        /// <summary>
        /// Gets or sets an Image to paint onto the ImageCheckBox while it is checked
        /// </summary>
        public Image ImageChecked
        {
            set
            {
                m_Image_Checked = value;
                this.Invalidate();
            }
            get { return m_Image_Checked; }
        }

        private Image m_Image_Down;
        /// <summary>
        /// Gets or sets an Image to paint onto the ImageCheckBox while it is down (i.e. pressed by the user)
        /// </summary>
        public Image ImageMouseDown
        {
            set
            {
                m_Image_Down = value;
                this.Invalidate();
            }
            get { return m_Image_Down; }
        }

        /// <summary>
        /// Same back-buffer scheme as ImageButton: bitmap and Graphics are created and disposed
        /// together.
        /// </summary>
        private Bitmap myBackBuffer;
	    private Graphics myBackBufferGraphics;
		/// <summary>
		/// Updated only while captured; OnPaint treats the box as pressed when this point is
		/// inside.
		/// </summary>
		private Point lastCursorCoordinates;
		private System.ComponentModel.IContainer components;
		
        protected override void OnResize(EventArgs e)
        {
            PrepareBackBuffer();

            base.OnResize(e);
        }

		public ImageCheckBox()
		{
			InitializeComponent();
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
                DisposeBackBuffer();
                // Each side is clamped to 1 pixel, because a zero-size Bitmap cannot be created.
                myBackBuffer = new Bitmap(Math.Max(1, ClientRectangle.Width), Math.Max(1, ClientRectangle.Height), PixelFormat.Format24bppRgb);
                myBackBufferGraphics = Graphics.FromImage(myBackBuffer);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Repaints caused by pointer moves or focus changes keep the pressed look only while
            // the pointer is still over the box.
            DrawControl(e.Graphics, Capture &&
                ClientRectangle.Contains(lastCursorCoordinates));
        }

        // don't draw the background - it messes up the other images being drawn behind it if the control is transparent
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {}

        /// <summary>
        /// create graphics and pass to helper func
        /// </summary>
        /// <param name="pressed">Whether the button is up or down</param>
        private void DrawControl(bool pressed)
        {
            Graphics g = CreateGraphics();
            DrawControl(g, pressed);
            // The Graphics from CreateGraphics belongs to this method.
            g.Dispose();
        }

        /// <summary>
        /// Draws the image onto the correct backbuffer.
        /// </summary>
        /// <param name="g">Graphics context to use when drawing</param>
        /// <param name="pressed">Whether the button is up or down</param>
        private void DrawControl(Graphics g, bool pressed)
        {
            // Draw the button
            PrepareBackBuffer();
            // clear the background before we draw any image (prevents ghosting)
            myBackBufferGraphics.Clear(Color.Black);
            // Decide which Image to use
            Image imageToUse = null;

            // An unset image for the current state leaves the box black.
            if (m_Image_Unchecked != null && !Checked)
            {
         		imageToUse = m_Image_Unchecked;
            }

            if (m_Image_Checked != null && Checked)
            {
                imageToUse = m_Image_Checked;
            }

            // While pressed, the down image replaces both state images, whether or not the box is
            // checked.
            if (m_Image_Down != null)
            {
                if (pressed)
                {
                    imageToUse = m_Image_Down;
                }
            }
            
            if (imageToUse != null)
            {
                // Create a new image attributes and draw the image onto the window
                ImageAttributes imageAttr = new ImageAttributes();
                // Make the magenta coloured pixels in the image transparent
                imageAttr.SetColorKey(Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255));

                // Draw the image onto the window
                myBackBufferGraphics.DrawImage(imageToUse,
                    new Rectangle(0, 0, Width, Height), // Dest Rect
                    0,0,
                    imageToUse.Width,imageToUse.Height,
                    GraphicsUnit.Pixel,imageAttr);
            }

            g.DrawImage(myBackBuffer,0,0);
 		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.Capture)
			{
				Point pt = new Point (e.X, e.Y);
				// Check to see if we have crossed the bounds of the button
				if (ClientRectangle.Contains(pt) != ClientRectangle.Contains (lastCursorCoordinates))
				{
					// Repaint only when the pointer enters or leaves, since only then does
					// OnPaint's pressed result change.
					Invalidate();
				}
				// Save last position of the mouse
				lastCursorCoordinates = pt;
			}
			base.OnMouseMove (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button shows the pressed image.
			if (e.Button == MouseButtons.Left)
			{
				// Capture the mouse, prevents us from losing mouse events if the user moves away, but keeps the mouse down
				Capture = true;
				// Take the focus, clicking anywhere on the button will set the focus to it
				Focus();

				// Redraw the button, as it has been pressed, by redrawing the button, we can check if the new
				// image has been assigned, to use it
				DrawControl (true);
			}
			base.OnMouseDown (e);
		}


		/// <summary>
		/// Releasing elsewhere cancels the toggle, but capture is dropped for any button. The
		/// toggle (and its CheckedChanged) happens before the redraw, so the redraw shows the new
		/// state.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Release the mouse capture
			Capture = false;
			// Toggle 'checked' when the left button is released over the box
			if (e.Button == MouseButtons.Left && ClientRectangle.Contains(e.X, e.Y))
				Checked = ! Checked;
			// Redraw button in normal position
			DrawControl (false);

			base.OnMouseUp (e);
		}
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// ImageCheckBox
			//
			this.Name = "ImageCheckBox";
			this.Size = new System.Drawing.Size(30, 30);
			
			this.ResumeLayout(false);

		}
		#endregion
	}
}
