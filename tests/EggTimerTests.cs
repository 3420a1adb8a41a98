/*
 * Drives the EggTimer form under NUnit without user input. Private fields and handlers are reached
 * by reflection, and clicks and mouse events are raised by invoking Control's protected On*
 * methods. Button images are identified by comparing one pixel with a Properties.Resources bitmap.
 * Each test gets a fresh form, built after the backlight registry value is written, and the form
 * is closed afterwards. The tests cover the countdown and its dial, the alarm and stop paths, the
 * image controls' pressed states, zero sizes, focus handling and startup without the setting.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using SmoothScrollControl;

namespace Tests
{
	[TestFixture]
	public class EggTimerTests
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		private EggTimer.EggTimer form;

		[SetUp]
		public void OpenEggTimer()
		{
			// the device's backlight timeout, as the start puts it in place
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("ControlPanel\\backlight"))
			{
				// The value is in place before the form is built; OpensWithoutTheBacklightSetting
				// deletes the key to cover the opposite case.
				key.SetValue("BatteryTimeout", 60);
			}
			form = new EggTimer.EggTimer();
		}

		[TearDown]
		public void CloseEggTimer()
		{
			form.Close();
		}

		private T Field<T>(string name)
		{
			// A misspelt name makes GetField return null, so the test fails with a
			// NullReferenceException rather than an assertion.
			return (T)typeof(EggTimer.EggTimer).GetField(name, Private).GetValue(form);
		}

		private void Call(string handler)
		{
			// Calls a private handler directly with the form as sender, so it must take (object,
			// EventArgs).
			typeof(EggTimer.EggTimer).GetMethod(handler, Private).Invoke(form, new object[] { form, EventArgs.Empty });
		}

		private void Click(string button)
		{
			// OnClick raises the control's Click event as a real click would, without the form
			// having to be shown.
			typeof(Control).GetMethod("OnClick", Private).Invoke(Field<Control>(button), new object[] { EventArgs.Empty });
		}

		private static void Mouse(Control control, string handler, MouseButtons button, int x)
		{
			// The event is a single click at (x, 5); a negative x lies left of the control, which
			// the tick-box test uses for a release outside it.
			typeof(Control).GetMethod(handler, Private).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, 5, 0) });
		}

		/// <summary>Whether the image is the flat placeholder of that entry of Properties.Resources.</summary>
		private static bool Shows(Image image, string resource)
		{
			Bitmap expected = (Bitmap)typeof(EggTimer.EggTimer).Assembly.GetType("EggTimer.Properties.Resources")
				.GetProperty(resource, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
			// Only pixel (0,0) is compared; since the placeholders are flat, one pixel stands for
			// the whole image.
			return ((Bitmap)image).GetPixel(0, 0) == expected.GetPixel(0, 0);
		}

		private void SetTime(int minutes, int seconds)
		{
			Field<SmoothScroll>("Minutes").CurrentIndex = minutes;
			Field<SmoothScroll>("Seconds").CurrentIndex = seconds;
		}

		private string Time
		{
			// No padding is added, so zero minutes and zero seconds read "0:0".
			get { return Field<SmoothScroll>("Minutes").CurrentIndex + ":" + Field<SmoothScroll>("Seconds").CurrentIndex; }
		}

		[Test]
		public void StartCountsDownBorrowingFromTheMinutesAndTurnsTheDial()
		{
			SetTime(1, 0);
			Click("btnStartStop");
			Assert.IsTrue(Field<bool>("isStarted"));
			Assert.IsTrue(Field<Timer>("tmrTick").Enabled);
			Assert.IsTrue(Shows(Field<CALMENO.ImageButton>("btnStartStop").UpImage, "btnStop"));
			Call("tmrTick_Tick");
			Assert.AreEqual("0:59", Time);
			// With 59 seconds left, -59 * 359 / 3599 gives about -5.8852 degrees, checked to
			// within 1e-4.
			Assert.AreEqual(-59 * 359.0f / 3599.0f, Field<float>("_rotation"), 1e-4);
		}

		[Test]
		public void AlarmAtZeroShowsStartAndStartThenSilencesIt()
		{
			SetTime(0, 1);
			Click("btnStartStop");
			Call("tmrTick_Tick");
			Assert.AreEqual("0:0", Time);
			// Reaching zero stops the tick timer and puts the Start image back; the following
			// click must leave both the flag and the timer off.
			Assert.IsFalse(Field<Timer>("tmrTick").Enabled);
			Assert.IsTrue(Shows(Field<CALMENO.ImageButton>("btnStartStop").UpImage, "btnStart"));
			Click("btnStartStop");
			Assert.IsFalse(Field<bool>("isStarted"));
			Assert.IsFalse(Field<Timer>("tmrTick").Enabled);
		}

		[Test]
		public void StopWhileRunningResetsToZero()
		{
			SetTime(2, 30);
			Click("btnStartStop");
			// A second click while running does not pause: it clears both wheels, the dial angle
			// and the flag.
			Click("btnStartStop");
			Assert.AreEqual("0:0", Time);
			Assert.IsFalse(Field<bool>("isStarted"));
			Assert.IsFalse(Field<Timer>("tmrTick").Enabled);
			Assert.AreEqual(0f, Field<float>("_rotation"));
			Assert.IsTrue(Shows(Field<CALMENO.ImageButton>("btnStartStop").UpImage, "btnStart"));
		}

		[Test]
		public void TickBoxTogglesItsPressedImage()
		{
			CALMENO.ImageCheckBox tick = Field<CALMENO.ImageCheckBox>("chkTick");
			tick.Checked = false;
			Assert.IsTrue(Shows(tick.ImageMouseDown, "chkUncheckedDown"));
			tick.Checked = true;
			Assert.IsTrue(Shows(tick.ImageMouseDown, "chkCheckedDown"));
			form.Show();
			Mouse(tick, "OnMouseDown", MouseButtons.Left, 5);
			// The press is at x=5 but the release at x=-5, outside the box, so the state must not
			// change.
			Mouse(tick, "OnMouseUp", MouseButtons.Left, -5);
			Assert.IsTrue(tick.Checked, "released outside the box");
			// A right-button release inside the box is ignored as well; only the left release
			// below toggles it.
			Mouse(tick, "OnMouseUp", MouseButtons.Right, 5);
			Assert.IsTrue(tick.Checked, "released the right button");
			Mouse(tick, "OnMouseUp", MouseButtons.Left, 5);
			Assert.IsFalse(tick.Checked);
		}

		[Test]
		public void PressedButtonAndTickBoxWithoutADownImageShowTheirOwnImage()
		{
			form.Show();
			CALMENO.ImageButton exit = Field<CALMENO.ImageButton>("btnExit");
			// With no down image, the pressed back buffer has to fall back to the button's normal
			// image.
			exit.DownImage = null;
			Mouse(exit, "OnMouseDown", MouseButtons.Left, 5);
			Assert.IsTrue(Shows((Image)typeof(CALMENO.ImageButton).GetField("myBackBuffer", Private).GetValue(exit), "btnExit"));
			CALMENO.ImageCheckBox tick = Field<CALMENO.ImageCheckBox>("chkTick");
			tick.ImageMouseDown = null;
			Mouse(tick, "OnMouseDown", MouseButtons.Left, 5);
			// The tick box starts checked here, so its fallback is the checked image.
			Assert.IsTrue(Shows((Image)typeof(CALMENO.ImageCheckBox).GetField("myBackBuffer", Private).GetValue(tick), "chkChecked"));
		}

		[Test]
		public void ControlsCanBeSizedToNothing()
		{
			Field<Control>("btnStartStop").Size = Size.Empty;
			Field<Control>("chkTick").Size = Size.Empty;
			Field<Control>("Minutes").Size = Size.Empty;
			form.Show();
			// Refresh paints synchronously; the test passes if painting the zero-sized controls
			// throws nothing.
			form.Refresh();
		}

		[Test]
		public void LosingFocusStopsDrawingAndGettingItBackResumes()
		{
			Call("EggTimer_Deactivate");
			Assert.IsFalse(Field<Timer>("updateTimer").Enabled);
			Call("EggTimer_Activated");
			Assert.IsTrue(Field<Timer>("updateTimer").Enabled);
			Assert.IsTrue(Field<bool>("doRender"));
		}

		[Test]
		public void OpensDrawsAndExitCloses()
		{
			form.Show();
			form.Refresh();
			Application.DoEvents();
			Click("btnExit");
			// Close on a form shown without ShowDialog also disposes it.
			Assert.IsTrue(form.IsDisposed);
		}

		[Test]
		public void OpensWithoutTheBacklightSetting()
		{
			// SetUp created the key, so deleting it cannot fail; constructing and disposing the
			// form must then throw nothing.
			Registry.CurrentUser.DeleteSubKeyTree("ControlPanel\\backlight");
			new EggTimer.EggTimer().Dispose();
		}
	}
}
