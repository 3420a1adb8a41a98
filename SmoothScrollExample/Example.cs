// Example.cs
// A SmoothScroll in ListBox mode with items of its own, scrolled to one of them by the program.

using System;
using System.Drawing;
using System.Windows.Forms;
using SmoothScrollControl;

namespace SmoothScrollExample
{
    /// <summary>
    /// Shows a five-item ListBox-mode SmoothScroll that fills the form and logs each index change
    /// to the console. Once the form is shown it scrolls to index 3 ("poached"). When that scroll
    /// completes, it prints the item it stopped on and closes the form.
    /// </summary>
    public class Example : Form
    {
        private static readonly string[] Eggs = { "soft", "medium", "hard", "poached", "scrambled" };

        private SmoothScroll eggList = new SmoothScroll();

        public Example()
        {
            eggList.Size = new Size(200, 350);
            eggList.MaxValue = Eggs.Length;
            eggList.ListType = SmoothScroll.ScrollListType.ListBox;
            foreach (string egg in Eggs)
            {
                eggList.AddListItem(egg);
            }
            eggList.IndexChanged += delegate(object sender, int position)
            {
                Console.WriteLine("IndexChanged: {0}", position);
            };
            eggList.ScrollComplete += delegate(object sender, int position)
            {
                Console.WriteLine("ScrollComplete: {0} ({1})", position, eggList.GetList()[position]);
                // Close is posted with BeginInvoke rather than called here, so the form is torn
                // down only after this handler and the control's scroll have returned.
                BeginInvoke(new MethodInvoker(Close));
            };
            Controls.Add(eggList);
            ClientSize = eggList.Size;
            Shown += delegate { eggList.ScrollTo(3); };
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new Example());
        }
    }
}
