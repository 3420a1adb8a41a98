/*
 * Runs a full-screen countdown timer whose minutes and seconds are picked on two scrolling lists,
 * with an egg-timer picture and a rotating dial drawn through OpenGL ES into the form's own
 * window. The constructor builds the controls, sets up EGL and textures, loads the sounds and lays
 * out the controls from the form size. A one-second timer counts the lists down and recomputes the
 * dial angle, while a 40 ms timer repaints the scene only while the form is active. Start, stop,
 * finish and reset all pass through StartButton, which returns everything to a stopped 0:00 state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Media;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Reflection;
using Microsoft.Win32;

// For OpenGL
using OpenGLES;

using SmoothScrollControl;

namespace EggTimer
{
	static class Program
	{
		[MTAThread]
		static void Main()
		{
			Application.Run(new EggTimer());
		}
	}

	/// <summary>
	/// Form that owns the EGL display, surface and context, the two textures and both sound players
	/// for its whole lifetime; the GL objects are released in the Closing handler.
	/// </summary>
	public class EggTimer : Form
	{
		private System.ComponentModel.IContainer components;
		private SmoothScroll Minutes;
		private SmoothScroll Seconds;
		private System.Windows.Forms.Timer tmrTick;
		private System.Windows.Forms.Timer resetTimer;
		private System.Windows.Forms.Timer updateTimer;
        
		// Places all form controls on the form and sets their properties.
		private void InitializeComponent()
		{
			this.tmrTick = new System.Windows.Forms.Timer();
			this.resetTimer = new System.Windows.Forms.Timer();
			this.updateTimer = new System.Windows.Forms.Timer();
			this.lblInfo = new System.Windows.Forms.Label();
			this.Seconds = new SmoothScrollControl.SmoothScroll();
			this.Minutes = new SmoothScrollControl.SmoothScroll();
			this.lblTick = new System.Windows.Forms.Label();
			this.chkTick = new CALMENO.ImageCheckBox();
			this.btnStartStop = new CALMENO.ImageButton();
			this.btnExit = new CALMENO.ImageButton();
			this.SuspendLayout();
			//
			// tmrTick
			//
			this.tmrTick.Interval = 1000;
			this.tmrTick.Tick += new System.EventHandler(this.tmrTick_Tick);
			//
			// resetTimer
			//
			this.resetTimer.Enabled = true;
			this.resetTimer.Interval = 1000;
			this.resetTimer.Tick += new System.EventHandler(this.resetTimer_Tick);
			//
			// updateTimer
			//
			this.updateTimer.Interval = 40;
			this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
			//
			// lblInfo
			//
			this.lblInfo.ForeColor = System.Drawing.Color.White;
			this.lblInfo.Location = new System.Drawing.Point(16, 594);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(292, 40);
			this.lblInfo.Text = "www.timermaker.example";
			//
			// Seconds
			//
			this.Seconds.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.Seconds.BackColor = System.Drawing.Color.White;
			this.Seconds.CurrentIndex = 0;
			this.Seconds.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
			this.Seconds.GradientBarEnd = System.Drawing.Color.White;
			this.Seconds.GradientBarHeight = 25;
			this.Seconds.GradientBarStart = System.Drawing.Color.Blue;
			this.Seconds.GradientEnd = System.Drawing.Color.White;
			this.Seconds.GradientHeight = 30;
			this.Seconds.GradientStart = System.Drawing.Color.Black;
			this.Seconds.LastScroll = SmoothScroll.TypeOfScroll.None;
			this.Seconds.Layout = SmoothScroll.ControlLayout.Horizontal;
			this.Seconds.ListType = SmoothScroll.ScrollListType.Integer;
			this.Seconds.Location = new System.Drawing.Point(246, 344);
			this.Seconds.LoopAround = true;
			this.Seconds.MaxValue = 60;
			this.Seconds.MinValue = 0;
			this.Seconds.Name = "Seconds";
			this.Seconds.OverlayFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
			this.Seconds.OverlayText = "sec";
			this.Seconds.OverlayTextLayout = SmoothScroll.TextAlign.Left;
			this.Seconds.Size = new System.Drawing.Size(220, 260);
			this.Seconds.TabIndex = 5;
			this.Seconds.TextLayout = SmoothScroll.TextAlign.OverlayBottom;
			//
			// Minutes
			//
			this.Minutes.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.Minutes.BackColor = System.Drawing.Color.White;
			this.Minutes.CurrentIndex = 0;
			this.Minutes.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
			this.Minutes.GradientBarEnd = System.Drawing.Color.White;
			this.Minutes.GradientBarHeight = 25;
			this.Minutes.GradientBarStart = System.Drawing.Color.Blue;
			this.Minutes.GradientEnd = System.Drawing.Color.White;
			this.Minutes.GradientHeight = 30;
			this.Minutes.GradientStart = System.Drawing.Color.Black;
			this.Minutes.LastScroll = SmoothScroll.TypeOfScroll.None;
			this.Minutes.Layout = SmoothScroll.ControlLayout.Horizontal;
			this.Minutes.ListType = SmoothScroll.ScrollListType.Integer;
			this.Minutes.Location = new System.Drawing.Point(16, 344);
			this.Minutes.LoopAround = true;
			this.Minutes.MaxValue = 60;
			this.Minutes.MinValue = 0;
			this.Minutes.Name = "Minutes";
			this.Minutes.OverlayFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
			this.Minutes.OverlayText = "min";
			this.Minutes.OverlayTextLayout = SmoothScroll.TextAlign.Left;
			this.Minutes.Size = new System.Drawing.Size(220, 260);
			this.Minutes.TabIndex = 4;
			this.Minutes.TextLayout = SmoothScroll.TextAlign.OverlayBottom;
			//
			// lblTick
			//
			this.lblTick.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTick.ForeColor = System.Drawing.Color.White;
			this.lblTick.Location = new System.Drawing.Point(16, 6);
			this.lblTick.Name = "lblTick";
			this.lblTick.Size = new System.Drawing.Size(114, 30);
			this.lblTick.Text = "Tick Sound";
			//
			// chkTick
			//
			this.chkTick.Checked = true;
			this.chkTick.Location = new System.Drawing.Point(14, 44);
			this.chkTick.Name = "chkTick";
			this.chkTick.Size = new System.Drawing.Size(60, 60);
			this.chkTick.TabIndex = 9;
			this.chkTick.Text = "imageCheckBox1";
			this.chkTick.CheckedChanged += new CALMENO.ImageCheckBox._CheckChanged(this.chkTick_CheckedChanged);
			//
			// btnStartStop
			//
			this.btnStartStop.DownImage = null;
			this.btnStartStop.Location = new System.Drawing.Point(14, 282);
			this.btnStartStop.Name = "btnStartStop";
			this.btnStartStop.ParentBackground = null;
			this.btnStartStop.Size = new System.Drawing.Size(116, 56);
			this.btnStartStop.TabIndex = 7;
			this.btnStartStop.UpImage = null;
			this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
			//
			// btnExit
			//
			this.btnExit.DownImage = null;
			this.btnExit.Location = new System.Drawing.Point(414, 6);
			this.btnExit.Name = "btnExit";
			this.btnExit.ParentBackground = null;
			this.btnExit.Size = new System.Drawing.Size(60, 60);
			this.btnExit.TabIndex = 6;
			this.btnExit.Text = "imageButton1";
			this.btnExit.UpImage = null;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			//
			// EggTimer
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(480, 640);
			this.Controls.Add(this.lblTick);
			this.Controls.Add(this.chkTick);
			this.Controls.Add(this.btnStartStop);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.Seconds);
			this.Controls.Add(this.Minutes);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "EggTimer";
			this.Text = "EggTimer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Deactivate += new System.EventHandler(this.EggTimer_Deactivate);
			this.Activated += new System.EventHandler(this.EggTimer_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EggTimer_Closing);
			this.ResumeLayout(false);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
        
		#region Private Member Variables

		private Label lblInfo;
		private CALMENO.ImageButton btnExit;
		private CALMENO.ImageButton btnStartStop;
		private CALMENO.ImageCheckBox chkTick;
		private Label lblTick;

		private bool isStarted = false;
		private bool doRender = false;
		private System.Media.SoundPlayer mPlayerTick = null;
		private System.Media.SoundPlayer mPlayerRing = null;

		// Graphics I/O
		private EGLDisplay myDisplay;
		private EGLSurface mySurface;
		private EGLContext myContext;

		// Interface Graphics
		private Texture eggTimer;
		private Texture timerDial;

		private Rectangle eggTimerArea;

		/// <summary>
		/// Dial angle in degrees about the z axis, negative for time left and 0 at 0:00.
		/// </summary>
		private float _rotation = 0;
		private int currentTimeout = 0;
		private int batteryTimeout = 20;
		
		/// <summary>
		/// Texture coordinates in the same vertex order as timerCoords and timerDialCoords
		/// (bottom-left, bottom-right, top-left, top-right), so a four-vertex triangle strip shows
		/// the whole image upright.
		/// </summary>
		private static float[] texCoords = new float[] {
													   0, 1,
													   1, 1,
													   0, 0,
													   1, 0
												   };
		private static float[] timerCoords;
		private static float[] timerDialCoords;

		/// <summary>
		/// Set when a minute borrow brings Minutes to 0, and cleared only in StartButton;
		/// tmrTick_Tick checks it at 0:00.
		/// </summary>
		private bool last60;

		#endregion
		
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the EggTimer class.
		/// </summary>
        public EggTimer()
        {
			// Initialize the window components
			InitializeComponent();

			// Initialize OpenGL
			InitGL();
            
			// Get the embedded resources
			Assembly _assembly = Assembly.GetExecutingAssembly();

			// Load the Interface
			eggTimer = Texture.LoadStream(_assembly.GetManifestResourceStream("EggTimer.Images.Timer.png"),false);
			// Both textures are bound by their Name in DrawGLScene, so InitGL must already have
			// made the context current here.
			timerDial = Texture.LoadStream(_assembly.GetManifestResourceStream("EggTimer.Images.TimerDial.png"), true);

			// Setup The Buttons
			btnStartStop.UpImage = Properties.Resources.btnStart;
			btnStartStop.DownImage = Properties.Resources.btnStart_Down;

			btnExit.UpImage = Properties.Resources.btnExit;
			btnExit.DownImage = Properties.Resources.btnExit_Down;

			chkTick.ImageChecked = Properties.Resources.chkChecked;
			chkTick.ImageUnchecked = Properties.Resources.chkUnchecked;
			chkTick.ImageMouseDown = Properties.Resources.chkUncheckedDown;

			// Position controls
			btnExit.Location = new Point(this.Width - btnExit.Width, 0);
			lblTick.Location = new Point(0, 0);
			chkTick.Location = new Point(0, lblTick.Bottom);
			lblInfo.Location = new Point(
				(this.Width - lblInfo.Width)/2,
				this.Height - lblInfo.Height - 5
				);
			// Each list takes half the width and 40% of the height; on a 480x800 form with lblInfo
			// 40 high, Minutes is 240x320 at y = 800 - 320 - 40 = 440.
			Minutes.Size = new Size(this.Width / 2, (int)(this.Height * 0.4));
			Seconds.Size = new Size(this.Width / 2, (int)(this.Height * 0.4));

			Minutes.Location = new Point(
				0,
				this.Height - Minutes.Height - lblInfo.Height
				);
			Seconds.Location = new Point(
				this.Width - Seconds.Width,
				this.Height - Seconds.Height - lblInfo.Height
				);
			// The start button sits directly above the minutes list, so it must be placed after
			// Minutes has its final position.
			btnStartStop.Location = new Point(0, Minutes.Top - btnStartStop.Height);


			// Masks
			timerDialCoords = new float[] {
											-0.7f, -0.6f,
											0.7f, -0.6f,
											-0.7f, 0.6f,
											0.7f, 0.6f
			};


			timerCoords = new float[] {
										  -0.7f, -0.6f,
										  0.7f, -0.6f,
										  -0.7f, 0.6f,
										  0.7f, 0.6f
									  };

			// On a 480x800 screen the glass quad is made wider (±0.9) and flatter (±0.5) than the
			// dial quad.
			if (this.Height == 800 && this.Width == 480)
			{
				timerCoords = new float[] {
											  -0.9f, -0.5f,
											  0.9f, -0.5f,
											  -0.9f, 0.5f,
											  0.9f, 0.5f
										  };
			}

			// Setup the audio
			mPlayerTick = new System.Media.SoundPlayer(_assembly.GetManifestResourceStream("EggTimer.Sounds.EggTimerTick.wav"));
			mPlayerRing = new System.Media.SoundPlayer(_assembly.GetManifestResourceStream("EggTimer.Sounds.EggTimerRing.wav"));

			// Make sure the window is maximized
			WindowState = FormWindowState.Maximized;
			SystemCalls.SendKey(SystemCalls.VK_NONAME);


			// Get the egg rectangle
			eggTimerArea = new Rectangle(0, 0, (int)(Width * 0.2), Height / 2);


			// Battery Timeout settings.
			RegistryKey key = Registry.CurrentUser.OpenSubKey("ControlPanel\\backlight", true);
			// If the key exists but has no BatteryTimeout value, Convert.ToInt32 of null yields 0.
			if (key != null)
				batteryTimeout = Convert.ToInt32(key.GetValue("BatteryTimeout"));            
		}
		#endregion

		#region Open GL Stuff

		/// <summary>
		/// Initializes the 3D graphics.
		/// </summary>
		private void InitGL()
		{
			myDisplay = egl.GetDisplay(new EGLNativeDisplayType(this));
			int major, minor;
			egl.Initialize(myDisplay, out major, out minor);

			EGLConfig[] configs = new EGLConfig[10];
			int[] configAttribs = new int[]
										  {
											  egl.RED_SIZE, 5,
											  egl.GREEN_SIZE, 6,
											  egl.BLUE_SIZE, 5,
											  egl.DEPTH_SIZE, 16,
											  egl.SURFACE_TYPE, egl.WINDOW_BIT,
											  egl.STENCIL_SIZE, egl.DONT_CARE,
											  egl.NONE, egl.NONE
										  };
			int numConfigsOut = 0;
			// Asks for a 5-6-5 colour, 16-bit depth window config; with no match construction
			// fails, otherwise the first match is used.
			if ((!egl.ChooseConfig(myDisplay, configAttribs, configs, configs.Length,
				out numConfigsOut)) || (numConfigsOut < 1))
			{
				throw new InvalidOperationException("Unable to choose config.");
			}
			EGLConfig myConfig = configs[0];

			mySurface = egl.CreateWindowSurface(myDisplay, myConfig, this.Handle, null);
			myContext = egl.CreateContext(myDisplay, myConfig, EGLContext.None, null);

			// Every gl call below and in DrawGLScene needs this context to be current.
			egl.MakeCurrent(myDisplay, mySurface, mySurface, myContext);

			gl.ShadeModel(0x1D01 /*GL_SMOOTH*/);
			gl.ClearColor(0.0f, 0.0f, 0.0f, 1.0f);				// Black Background
			gl.ClearDepthf(1.0f);									// Depth Buffer Setup
			gl.DepthFunc(0x0203 /*GL_LEQUAL*/);								// The Type Of Depth Testing              
			// With alpha testing on, texels with alpha of 0.5 or less are discarded, so
			// transparent parts of the textures leave what is beneath visible.
			gl.AlphaFunc(0x0204 /*GL_GREATER*/, 0.5f);
			gl.Enable(0x0B71 /*GL_DEPTH_TEST*/);
			gl.Enable(0x0BC0 /*GL_ALPHA_TEST*/);
			gl.Enable(0x0DE1 /*GL_TEXTURE_2D*/);
			gl.EnableClientState(0x8074 /*GL_VERTEX_ARRAY*/);
			gl.EnableClientState(0x8078 /*GL_TEXTURE_COORD_ARRAY*/);
		}

		private void gluPerspective(float fovy, float aspect, float zNear, float zFar)
		{
			// Assume: glMatrixMode(GL_PROJECTION);

			float xmin, xmax, ymin, ymax;

			// fovy * PI / 360 is half the field of view in radians; with fovy 90 and zNear 1, ymax
			// is tan(45°) = 1 and the frustum spans -aspect..aspect by -1..1.
			ymax = zNear * (float)Math.Tan(fovy * (float)Math.PI / 360.0f);
			ymin = -ymax;
			xmin = ymin * aspect;
			xmax = ymax * aspect;

			gl.Frustumf(xmin, xmax, ymin, ymax, zNear, zFar);
		}

		private unsafe void DrawGLScene()
		{
			// Setup the viewport
			gl.Viewport(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);

			// Setup the perspective
			gl.MatrixMode(0x1701 /*GL_PROJECTION*/);
			gl.LoadIdentity();
			// The orthographic box maps -1..1 straight to the viewport, so the quad coordinates
			// are fractions of the window; the translations below also apply to this projection
			// matrix.
			gl.Orthof(-1, 1, -1, 1, -10, 10);

			// Reset the position
			gl.Translatef(0.0f,0.0f, 0.0f);
			gl.Disable(0x0B71 /*GL_DEPTH_TEST*/);
            

			// The Timer Glass
			gl.PushMatrix();
				gl.Translatef(0,0.5f,0);
				gl.BindTexture(0x0DE1 /*GL_TEXTURE_2D*/, eggTimer.Name);
				// fixed pins the static arrays so the pointers passed to VertexPointer and
				// TexCoordPointer stay valid through DrawArrays.
				fixed (float*
					   pVertices = &timerCoords[0],
						pTexCoords = &texCoords[0])
				{
					gl.VertexPointer(2, 0x1406 /*GL_FLOAT*/, 0, (IntPtr)pVertices);
					gl.TexCoordPointer(2, 0x1406 /*GL_FLOAT*/, 0, (IntPtr)pTexCoords);
					gl.DrawArrays(0x0005 /*GL_TRIANGLE_STRIP*/, 0, 4);
				}
			gl.PopMatrix();

			// The Dial
			gl.PushMatrix();
				gl.Translatef(0, 0.5f, 0);
				// Applied after the upward shift, so the dial turns about its own centre at y =
				// 0.5.
				gl.Rotatef(_rotation,0,0,1);
				gl.BindTexture(0x0DE1 /*GL_TEXTURE_2D*/, timerDial.Name);
				fixed (float*
					   pVertices = &timerDialCoords[0],
						pTexCoords = &texCoords[0])
				{
					gl.VertexPointer(2, 0x1406 /*GL_FLOAT*/, 0, (IntPtr)pVertices);
					gl.TexCoordPointer(2, 0x1406 /*GL_FLOAT*/, 0, (IntPtr)pTexCoords);
					gl.DrawArrays(0x0005 /*GL_TRIANGLE_STRIP*/, 0, 4);
				}
			gl.PopMatrix();
			

		}

		#endregion
        
		# region Form Events

		/// <summary>
		/// Leaving the default background erase out keeps it from painting over the EGL surface
		/// between frames.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not do anything on a background paint!
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Call the base functions
			base.OnPaint(e);
            
			// Draw the new background

			DrawGLScene();

			egl.SwapBuffers(myDisplay, mySurface);
			// Clearing after the swap leaves the back buffer blank for the next DrawGLScene call.
			gl.Clear(0x00000100 /*GL_DEPTH_BUFFER_BIT */ | 0x00004000 /* GL_COLOR_BUFFER_BIT*/);
		}

		/// <summary>
		/// Releases the graphics and sounds and exits the program when the form closes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EggTimer_Closing(object sender, CancelEventArgs e)
		{
			// Surface and context are destroyed before the display is terminated; any failure
			// throws and stops the rest of the shutdown.
			if (!egl.DestroySurface(myDisplay, mySurface))
			{
				throw new Exception("Error while destroying surface.");
			}

			if (!egl.DestroyContext(myDisplay, myContext))
			{
				throw new Exception("Error while destroying context.");
			}

			if (!egl.Terminate(myDisplay))
			{
				throw new Exception("Error while terminating display.");
			}
            
			mPlayerRing.Stop();
			mPlayerTick.Stop();

			Dispose();
            
			Application.Exit();

			// try to trick WinMob to exit program
			Application.Exit();
		}

		private void EggTimer_Activated(object sender, EventArgs e)
		{
			this.doRender = true;
			// make sure the window states are what is needed
			this.WindowState = FormWindowState.Maximized;

			this.updateTimer.Enabled = true;
            
			// Only the tick loop resumes on reactivation; a ring stopped by Deactivate stays
			// silent.
			if (this.chkTick.Checked && isStarted)
			{
				this.mPlayerTick.PlayLooping();
			}
		}

		private void EggTimer_Deactivate(object sender, EventArgs e)
		{
			this.doRender = false;

			this.updateTimer.Enabled = false;
            
			// stop all sounds - 'tho we should still be able to play them while this is minimized
			this.mPlayerRing.Stop();
			this.mPlayerTick.Stop();
		}

		private void btnStartStop_Click(object sender, EventArgs e)
		{
			// if pushed when timer is 00:00, the timer is reset
			// and the alarm is stopped
			if (this.Minutes.CurrentIndex == 0 && this.Seconds.CurrentIndex == 0)
			{
				// stop the audio alert
				this.mPlayerRing.Stop();

				// set the bool buttons to set values
				this.isStarted = false;

				// update the buttons
				this.StartButton();

				return;
			}

			// flip the flag
			this.isStarted = !this.isStarted;

			if (isStarted)
			{
				// Set the rotation
				if (Minutes.CurrentIndex > 1)
				{
					// 59:59 (3599 s) maps to -359°; for example 5:00 gives -300 * 359 / 3599 ≈
					// -29.93°.
					_rotation = (-(Seconds.CurrentIndex + Minutes.CurrentIndex * 60)) * 359.0f / 3599.0f;
				}
				else
				{
					_rotation = -5.885246f;
				}

				// start the timer
				this.btnStartStop.UpImage = Properties.Resources.btnStop;
				this.btnStartStop.DownImage = Properties.Resources.btnStop_Down;
				this.tmrTick.Enabled = true;

				// if tick sound on, make it sound
				if (this.chkTick.Checked)
				{
					this.mPlayerTick.PlayLooping();
				}
			}
			else
			{
				// stop the timer
				this.StartButton();

				// stop the audio sound
				this.mPlayerRing.Stop();
			}
		}

		private void tmrTick_Tick(object sender, EventArgs e)
		{
			// At whole minutes both lists step down once together; last60 marks that this borrow
			// took Minutes to 0.
			if (Minutes.CurrentIndex != 0 && Seconds.CurrentIndex == 0)
			{
				Seconds.ScrollDownOne();
				Minutes.ScrollDownOne();
				if (Minutes.CurrentIndex == 0)
				{
					last60 = true;
				}
			}
			else if (Minutes.CurrentIndex == 0 && Seconds.CurrentIndex == 0 && !last60)
			{
				// Don't do anything right now
			}
			else
			{
				Seconds.ScrollDownOne();
			}

			// Finishing plays the ring in a loop and resets through StartButton, which clears
			// isStarted's display state but leaves isStarted true until the next button press.
			if (Minutes.CurrentIndex == 0 && Seconds.CurrentIndex == 0 && this.isStarted)
			{
				// play the audio for the end of the timer
				this.mPlayerRing.PlayLooping();
                
				// stop the buttons and the readings
				this.StartButton();
                
				// stop the timer tick
				this.tmrTick.Enabled = false;
			}

			// Set the rotation
			_rotation = (-(Seconds.CurrentIndex + Minutes.CurrentIndex * 60)) * 359.0f / 3599.0f;
		}

		private void updateTimer_Tick(object sender, EventArgs e)
		{
			if (!doRender)
			{
				Thread.Sleep(1000);
			}
			else
			{
				// Invalidate raises OnPaint, so the scene is redrawn about every 40 ms (25 times a
				// second) while the form is active.
				this.Invalidate();
			}
		}

		private void resetTimer_Tick(object sender, EventArgs e)
		{
			// don't turn backlight off while the timer is running
			if (isStarted)
			{
				// Runs once a second from resetTimer, which is enabled from construction, but acts
				// only while the countdown is running.
				SystemCalls.SystemIdleTimerReset();
			}
		}
		#endregion

		#region Private Functions

		/// <summary>
		/// Returns to the stopped state: disables counting, shows the start images, zeroes both
		/// lists, clears last60 and the dial angle, and stops the tick sound.
		/// </summary>
		private void StartButton()
		{
			// try to make sure the timer is stopped
			this.tmrTick.Enabled = false;

			// change the button text
			this.btnStartStop.UpImage = Properties.Resources.btnStart;
			this.btnStartStop.DownImage = Properties.Resources.btnStart_Down;
            
			// reset the timer
			this.Minutes.CurrentIndex = 0;
			this.Seconds.CurrentIndex = 0;
			this.last60 = false;

			_rotation = 0;

			// try to make sure the ticking sound is off
			this.mPlayerTick.Stop();
		}
		#endregion

		#region Form Control Event Functions

		private void btnExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
        
		private void chkTick_CheckedChanged(object sender, bool Checked)
		{
			// start/restart or stop the sound
			if (Checked && isStarted)
			{
				// Stopping first makes a re-check restart the tick loop from its beginning.
				this.mPlayerTick.Stop();
				this.mPlayerTick.PlayLooping();
			}
			else
			{
				this.mPlayerTick.Stop();
			}

			// set the image
			if (Checked)
			{
				// The pressed image follows the current state so pressing shows the matching down
				// image.
				chkTick.ImageMouseDown = Properties.Resources.chkCheckedDown;
			}
			else
			{
				chkTick.ImageMouseDown = Properties.Resources.chkUncheckedDown;
			}
		}
		#endregion		
	}
}
