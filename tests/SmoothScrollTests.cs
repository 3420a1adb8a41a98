/*
 * Exercises SmoothScroll, set up like one of EggTimer's 0–59 integer wheels on a shown form,
 * through its public members and by invoking Control's protected mouse handlers with reflection.
 * Scroll and ScrollTo move the wheel on another thread. ScrollUntilComplete therefore pumps the
 * message loop until ScrollComplete arrives, and checks that it came on the test's own thread with
 * the final CurrentIndex. Other tests cover wrapping, custom lists, dragging with and without
 * looping, range checks and the painted gradient.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using SmoothScrollControl;

namespace Tests
{
	[TestFixture]
	public class SmoothScrollTests
	{
		private Form form;
		private SmoothScroll wheel;

		[SetUp]
		public void ShowWheel()
		{
			// a wheel as EggTimer sets up its minutes and seconds
			wheel = new SmoothScroll();
			wheel.Size = new Size(220, 260);
			wheel.ListType = SmoothScroll.ScrollListType.Integer;
			wheel.MaxValue = 60;
			wheel.MinValue = 0;
			wheel.CurrentIndex = 0;
			form = new Form();
			form.Controls.Add(wheel);
			form.Show();
			Application.DoEvents();
		}

		[TearDown]
		public void CloseWheel()
		{
			form.Dispose();
		}

		private static void Mouse(SmoothScroll control, string handler, int y)
		{
			typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0) });
			// Update and DoEvents let the control paint and handle queued messages before the next
			// event, as between the steps of a real drag.
			control.Update();
			Application.DoEvents();
		}

		/// <summary>Runs a scroll and pumps the message loop until ScrollComplete, raised on this, the control's thread.</summary>
		private int ScrollUntilComplete(ThreadStart scroll)
		{
			int completedAt = -1;
			Thread completedOn = null;
			wheel.ScrollComplete += delegate(object sender, int position)
			{
				completedAt = position;
				completedOn = Thread.CurrentThread;
			};
			scroll();
			// The loop pumps messages every 5 ms for up to 20 seconds; on timeout it falls through
			// to the IsNotNull assert.
			DateTime end = DateTime.Now.AddSeconds(20);
			while (completedOn == null && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			Assert.IsNotNull(completedOn, "ScrollComplete was not raised");
			// The handler must run on the UI thread, not on the thread that moves the wheel.
			Assert.AreSame(Thread.CurrentThread, completedOn);
			Assert.AreEqual(wheel.CurrentIndex, completedAt);
			return completedAt;
		}

		[Test]
		public void NumericWheelWrapsAroundBothWays()
		{
			wheel.ScrollDownOne();
			// From 0, one step down wraps to 59, the last of 60 values, and one step up wraps
			// back.
			Assert.AreEqual(59, wheel.CurrentIndex);
			Assert.AreEqual("59", wheel.GetList()[wheel.CurrentIndex]);
			wheel.ScrollUpOne();
			Assert.AreEqual(0, wheel.CurrentIndex);
			// a list from 5 holds fewer items than MaxValue, its index is still counted from 0
			wheel.MinValue = 5;
			wheel.ScrollUpOne();
			// With MinValue 5, index 0 shows "5", so one step up from index 0 gives index 1, the
			// item "6".
			Assert.AreEqual("6", wheel.GetList()[wheel.CurrentIndex]);
		}

		[Test]
		public void CustomListAddsAndRemovesItems()
		{
			wheel.MaxValue = 3;
			wheel.ListType = SmoothScroll.ScrollListType.ListBox;
			wheel.AddListItem("soft");
			wheel.AddListItem("medium");
			wheel.AddListItem("hard");
			Assert.IsTrue(wheel.Contains("medium"));
			wheel.RemoveListItem("medium");
			Assert.IsFalse(wheel.Contains("medium"));
			CollectionAssert.AreEqual(new string[] { "soft", "hard" }, wheel.GetList());
			wheel.ScrollDownOne();
			// After the removal "hard" sits at index 1, and one step from index 0 of the two items
			// lands there.
			Assert.AreEqual("hard", wheel.GetList()[wheel.CurrentIndex]);
			wheel.MaxValue = 2;
			// Lowering MaxValue to the current item count leaves the items as they are.
			CollectionAssert.AreEqual(new string[] { "soft", "hard" }, wheel.GetList());
		}

		[Test]
		public void ScrollToMovesOnItsOwnThreadAndCompletes()
		{
			// ScrollTo's deceleration is tuned to items of about 70 px (the height / 5)
			wheel.Size = new Size(220, 350);
			// and a second wheel of another height beside it
			form.Controls.Add(new SmoothScroll());
			// 60 is one past the last index; Assert.Throws<Exception> passes only for exactly
			// System.Exception, not a subclass.
			Assert.Throws<Exception>(delegate { wheel.ScrollTo(60); });
			Assert.AreEqual(10, ScrollUntilComplete(delegate { wheel.ScrollTo(10); }));
			// back to index 0 of a wheel counting from 1, as the control does by default
			wheel.MinValue = 1;
			ScrollUntilComplete(delegate { wheel.ScrollTo(0); });
		}

		[Test]
		public void TimedScrollMovesOnItsOwnThreadAndCompletes()
		{
			// a one-second spin passes about as many items as the wheel holds, so where it stops says nothing
			int changes = 0;
			wheel.IndexChanged += delegate { changes++; };
			ScrollUntilComplete(delegate { wheel.Scroll(1, 1); });
			Assert.That(changes, Is.GreaterThan(0));
		}

		[Test]
		public void DraggingUpMovesToLaterIndexes()
		{
			Mouse(wheel, "OnMouseDown", 200);
			// The pointer moves up 4 px per step from y=200 to y=60, 140 px in all, which must
			// advance the index.
			for (int y = 196; y >= 60; y -= 4)
			{
				Mouse(wheel, "OnMouseMove", y);
			}
			Mouse(wheel, "OnMouseUp", 60);
			Assert.That(wheel.CurrentIndex, Is.GreaterThan(0));
		}

		[Test]
		public void WheelThatDoesNotLoopShowsItsItemsAndStopsAtItsFirst()
		{
			// The array is read once; the asserts below rely on the control filling this same
			// array rather than replacing it.
			object[] shown = (object[])typeof(SmoothScroll).GetField("NumberValues", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wheel);
			wheel.LoopAround = false;
			Mouse(wheel, "OnMouseDown", 200);
			for (int y = 196; y >= 60; y -= 4)
			{
				Mouse(wheel, "OnMouseMove", y);
			}
			Assert.That(wheel.CurrentIndex, Is.GreaterThan(0));
			Assert.AreEqual(wheel.GetList()[wheel.CurrentIndex], shown[2]);
			// Dragging back down by 192 px passes the first item; without looping the index stops
			// at 0 and the slot shown[1] holds a blank.
			for (int y = 64; y <= 256; y += 4)
			{
				Mouse(wheel, "OnMouseMove", y);
			}
			Assert.AreEqual(0, wheel.CurrentIndex);
			Assert.AreEqual("  ", shown[1]);
			Mouse(wheel, "OnMouseUp", 256);
			// ScrollTo still has to finish on a later index with looping off.
			Assert.That(ScrollUntilComplete(delegate { wheel.ScrollTo(40); }), Is.GreaterThan(0));
		}

		[Test]
		public void IndexAndRangeOutsideTheirBoundsAreRefused()
		{
			Assert.Throws<Exception>(delegate { wheel.CurrentIndex = -1; });
			Assert.Throws<Exception>(delegate { wheel.CurrentIndex = 60; });
			Assert.Throws<Exception>(delegate { wheel.MinValue = 60; });
			// MaxValue 0 is not taken, and MaxValue stays 60; with MinValue 5 only 55 items
			// remain, so index 56 is refused.
			wheel.MaxValue = 0;
			Assert.AreEqual(60, wheel.MaxValue);
			wheel.MinValue = 5;
			Assert.Throws<Exception>(delegate { wheel.CurrentIndex = 56; });
		}

		[Test]
		public void PaintsItsGradientFromTheTop()
		{
			wheel.GradientStart = Color.Red;
			using (Bitmap picture = new Bitmap(wheel.Width, wheel.Height))
			{
				wheel.DrawToBitmap(picture, new Rectangle(0, 0, wheel.Width, wheel.Height));
				// Pixel (6,0) on the top edge must be close to pure red, the gradient's start.
				Color top = picture.GetPixel(6, 0);
				Assert.That(top.R, Is.EqualTo(255).Within(8));
				Assert.That(top.G + top.B, Is.LessThan(16));
				// GradientHeight is 30 (%) of the height
				Assert.That(picture.GetPixel(6, wheel.Height * 25 / 100).G, Is.LessThan(240));
			}
		}
	}
}
