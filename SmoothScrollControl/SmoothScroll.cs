// SmoothScroll.cs

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SmoothScrollControl
{
    /// <summary>
    /// Draws five rows of m_List entries with the selected one in the middle row, and moves them by
    /// dragging, by a timed spin or by ScrollTo. Worker threads only change moveSpeed and ask for
    /// repaints. createDrawImage, which runs during painting, moves m_number_Index once a row has
    /// scrolled far enough.
    /// </summary>
    public class SmoothScroll : UserControl
    {

        #region Declares

        /// <summary>
        /// Pixel height of one row. Resize and the constructor set it to Height / 5 with integer
        /// division, so a 150-pixel control gets 30 and so does a 152-pixel one.
        /// </summary>
        private float digitHeight = 30;

        /// <summary>
        /// Holds the top gradient image
        /// </summary>
        private Image topGradient = null;

        /// <summary>
        /// Holds the bottom gradient image
        /// </summary>
        private Image bottomGradient = null;

        /// <summary>
        /// Holds the center bar gradient image
        /// </summary>
        private Image BarGradient = null;

        #region BackBufferGraphics

        /// <summary>
        /// Values stored in YDirection and oldDirection; Scroll accepts only 0 and 1 as its
        /// Direction argument and treats anything else as up.
        /// </summary>
        private const int DIRECTION_UP = 0;
        private const int DIRECTION_DOWN = 1;
        private const int DIRECTION_NONE = -1;
        
        /// <summary>
        /// Bitmap used to store a bitmap of the BackBuffer control.
        /// </summary>
        private Bitmap myBackBuffer;
        /// <summary>
        /// Let's us use the BackBuffer of the control.
        /// </summary>
        private Graphics myBackBufferGraphics;

        #endregion

        #region Vars

        /// <summary>
        /// Controlls the direction of the up and down scrolling of the control
        /// </summary>
        private int YDirection = DIRECTION_NONE;
        /// <summary>
        /// Used to see if the direction of scrolling has changed since the last cycle
        /// DIRECTION_UP and DIRECTION_DOWN are consts, declared above.
        /// </summary>
        private int oldDirection = DIRECTION_NONE;
        /// <summary>
        /// Holds the point on the screen where the user first touched the screen.
        /// </summary>
        private int startClickY = 0;

        private int moveYCurrent = 0;

        /// <summary>
        /// Drag distance in pixels between the pointer and startClickY, never negative; the sign is
        /// kept in YDirection instead.
        /// </summary>
        private float yChange = 0;
        /// <summary>
        /// Deceleration budget for doScroll: each 15 ms tick spends 0.15 of it, so 3.0 lasts about
        /// 20 ticks; zero means the wheel does not coast.
        /// </summary>
        private float speedLimit = 0;
        /// <summary>
        /// Pixel offset of the rows from their rest position in the current direction;
        /// createDrawImage resets it to 0, or to the leftover past a row, each time the index
        /// moves.
        /// </summary>
        private float moveSpeed = 0;

        /// <summary>
        /// Copy of the last yChange, read on mouse-up to choose the coasting budget and cleared
        /// there.
        /// </summary>
        private float yChangeScroll = 0;

        /// <summary>
        /// Holds array of the numbers available to display.
        /// </summary>
        private object[] NumberValues = new object[6];

        /// <summary>
        /// X coordinate for the next DrawString, shared by the overlay text in Background and the
        /// row text in createDrawImage; an alignment case that sets nothing keeps the previous
        /// value.
        /// </summary>
        private float leftTextLocation = 0;

        /// <summary>
        /// On True the user has his finger pressed down on the window, movements are then tracked.
        /// </summary>
        private bool mouseDown = false;

        /// <summary>
        /// Set on mouse-down and cleared on mouse-up; every worker loop stops while it is true, so
        /// touching the control halts a running scroll.
        /// </summary>
        private bool newPoint = false;

        /// <summary>
        /// Set when doScroll's deceleration runs out so the wheel creeps 2 pixels a tick;
        /// createDrawImage clears it when a row boundary is crossed, which ends the creep with a
        /// row centred.
        /// </summary>
        private bool stopKinetics = false;
        #endregion

        /// <summary>
        /// Raised with m_number_Index from setNextNumbers, so it fires on every refresh of the
        /// visible values, not only when the index changes.
        /// </summary>
        public event _PositionChangedHandler IndexChanged;

        /// <summary>
        /// Raised when a scroll comes to rest: from mouse-up when there is no coasting, or from
        /// doScroll through Invoke.
        /// </summary>
        public event _ScrollComplete ScrollComplete;

        /// <summary>
        /// Rows still to travel in an animated ScrollTo; _ScrollTo lowers it by one each time the
        /// index changes.
        /// </summary>
        private int _StopPosition = 0;
        /// <summary>
        /// Seconds of full-speed spinning in Scroll before deceleration begins.
        /// </summary>
        private int _TimeToSpin = 0;

        /// <summary>
        /// Holds array of y points where each number will be displayed on screen.
        /// </summary>
        private Single[] topPosition = new Single[6];

        /// <summary>
        /// Last measured text size, used as scratch space by both Background and createDrawImage.
        /// </summary>
        private SizeF textSize = new SizeF();

        /// <summary>
        /// Size of "0" in the control font, used only to centre text vertically within a row.
        /// </summary>
        private SizeF m_text_Size = new SizeF();
        /// <summary>
        /// Vertical offset that centres text in a row: (digitHeight - text height) / 2, for example
        /// (30 - 14) / 2 = 8.
        /// </summary>
        private float textHOffset = 0;

        /// <summary>
        /// True while OnPaint runs; doPaint sleeps a millisecond when it sees it set.
        /// </summary>
        private bool Painting = false;

        #endregion

        #region Declares

        /// <summary>
        /// Worker thread of the current automatic or coasting scroll; each worker sets it back to
        /// null as it exits, and killThread waits for that.
        /// </summary>
        private Thread mThread = null;
        #endregion

        #region Abort

        /// <summary>
        /// Stops Scrolling if Scrolling
        /// </summary>
        public void StopScroll()
        {
            // Stops any worker and repaints the rows at rest.
            killThread();
        }
        #endregion

        #region Declares

        private Color m_Grad_Begin = Color.DarkGray;
        private Color m_Bar_Grad_End = Color.White;
        private Color m_Bar_Grad_Begin = Color.Blue;
        private Color m_Grad_End = Color.White;
        /// <summary>
        /// Height of each edge gradient as a percentage of the control height; 30 on a 150-pixel
        /// control gives 45 pixels.
        /// </summary>
        private int m_gradient_height = 30;
        /// <summary>
        /// Same percentage for the centre bar image, which also carries the overlay text.
        /// </summary>
        private int m_bar_gradient_height = 30;
        /// <summary>
        /// Upper bound of the Integer list and also the most entries the wheel uses from any list,
        /// through ItemCount.
        /// </summary>
        private int m_max_Value = 10;
        private int m_min_Value = 1;
        /// <summary>
        /// Position in m_List of the entry in the middle row, not the value shown there.
        /// </summary>
        private int m_number_Index = 1;
        private bool m_user_Input = true;
        private bool m_Loop_Around = true;
        private System.ComponentModel.IContainer components = null;

        #region Thread Related

        /// <summary>
        /// Signature used to marshal doPaint onto the control's thread in _CrossThreadPaint.
        /// </summary>
        public delegate void PaintDelegate();
        #endregion

        #endregion

        #region DelegateEvents

        public delegate void _PositionChangedHandler(object sender, int Position);

        public delegate void _ScrollComplete(object sender, int Position);
        #endregion

        #region Properties

        #region GradientStart

        /// <summary>
        /// Set Or Gets the Gradient Starting color
        /// </summary>
        public Color GradientStart
        {
            get { return m_Grad_Begin; }
            set {
                m_Grad_Begin = value;
                // Dropping the cached edge images makes Background rebuild them with the new
                // colour.
                topGradient = null;
                bottomGradient = null;
                doUpdate(); 
            }
        }

        #endregion

        #region GradientBarEnd

        /// <summary>
        /// Set Or Gets the Bar Gradient Ending color
        /// </summary>
        public Color GradientBarEnd
        {
            get { return m_Bar_Grad_End; }
            set {
                m_Bar_Grad_End = value;
                // Dropping the cached bar image makes Background rebuild it with the new colour
                // and redraw the overlay text into it.
                BarGradient = null;
                doUpdate();
            }
        }

        #endregion

        #region GradientBarStart

        /// <summary>
        /// Set Or Gets the Bar Gradient Beginning color
        /// </summary>
        public Color GradientBarStart
        {
            get { return m_Bar_Grad_Begin; }
            set {
                m_Bar_Grad_Begin = value;
                BarGradient = null;
                doUpdate();
            }
        }

        #endregion

        #region GradientEnd

        /// <summary>
        /// Set Or Gets the Gradient Ending color
        /// </summary>
        public Color GradientEnd
        {
            get { return m_Grad_End; }
            set {
                m_Grad_End = value;
                topGradient = null;
                bottomGradient = null;
                doUpdate();
            }
        }
        #endregion

        #region GraidentHeight

        /// <summary>
        /// Set Or Gets the Gradient Height
        /// </summary>
        public int GradientHeight
        {
            get { return m_gradient_height; }
            set {
                m_gradient_height = value;
                topGradient = null;
                bottomGradient = null;
                doUpdate();
            }
        }

        #endregion

        #region GradientBarHeight

        /// <summary>
        /// Set Or Gets the Bar Gradiuent Height
        /// </summary>
        public int GradientBarHeight
        {
            get { return m_bar_gradient_height; }
            set {
                m_bar_gradient_height = value;
                BarGradient = null;
                doUpdate();
            }
        }

        #endregion

        #region MaxValue

        /// <summary>
        /// Set or Gets the MaxValue
        /// </summary>
        public int MaxValue
        {
            get { return m_max_Value; }
            set
            {
                // A value not above MinValue is ignored silently, while the MinValue setter throws
                // in the matching case.
                if (value <= MinValue)
                {
                    return;
                }
                m_max_Value = value;
                // When MinValue is 0 the Integer list runs to MaxValue + 1, e.g. "0".."11" for a
                // maximum of 10; ItemCount still caps the wheel at MaxValue entries, so "0".."9"
                // are the ones used.
                if(m_min_Value == 0 && m_ListType == ScrollListType.Integer)
                    populateList(MinValue, MaxValue + 1);
                else if (m_ListType == ScrollListType.Integer)
                    populateList(MinValue, MaxValue);
                doUpdate();
            }
        }

        #endregion

        #region MinValue

        /// <summary>
        /// Set Or Gets the MinValue
        /// </summary>
        public int MinValue
        {
            get { return m_min_Value; }
            set
            {
                // Compared with the current MaxValue, so when raising both bounds past the old
                // maximum, set MaxValue first.
                if (value >= MaxValue)
                {
                    throw new Exception("MinValue must be less than MaxValue.");
                }
                m_min_Value = value;
                if (m_min_Value == 0 && m_ListType == ScrollListType.Integer)
                    populateList(MinValue, MaxValue + 1);
                else if (m_ListType == ScrollListType.Integer)
                    populateList(MinValue, MaxValue);
                doUpdate();
            }
        }

        #endregion

        #region CurrentIndex

        /// <summary>
        /// Set Or Gets the Current Displayed Index
        /// </summary>
        public int CurrentIndex
        {
            get { return m_number_Index; }
            set
            {
                // The limit comes from ItemCount, so with a custom list shorter than MaxValue it
                // is the list length minus one.
                if (value < 0 || value > ItemCount-1)
                {
                    throw new Exception("Index must be less than MaxValue and the number of items, more than or equals to 0.");
                }
                m_number_Index = value;
                doUpdate();
            }
        }

        #endregion

        #region ItemCount

        /// <summary>
        /// Gets the number of positions on the wheel: MaxValue, or fewer if the list holds fewer items
        /// </summary>
        private int ItemCount
        {
            // For example, a ListBox list of 3 entries with MaxValue 10 gives 3; the default
            // Integer list 1..10 gives 10.
            get { return Math.Min(m_max_Value, m_List.Count); }
        }

        #endregion

        #region AllowUserInput

        /// <summary>
        /// Set Or Gets User Input. Once disabled finger scroll is locked.
        /// </summary>
        public bool AllowUserInput
        {
            get { return m_user_Input; }
            set { m_user_Input = value; }
        }

        #endregion

        #region LoopAround

        /// <summary>
        /// Set Or Gets LoopAround. Once disabled control will not loop on itself
        /// </summary>
        public bool LoopAround
        {
            get { return m_Loop_Around; }
            set { m_Loop_Around = value; }
        }

        #endregion

        #region m_LastScroll

        private TypeOfScroll m_LastScroll = TypeOfScroll.Manual;

        /// <summary>
        /// Gets/Sets the method of Last Scroll. Used for delayed complete event.
        /// </summary>
        public TypeOfScroll LastScroll
        {
            get { return m_LastScroll; }
            set { m_LastScroll = value; }
        }

        #endregion

        #region Font

        /// <summary>
        /// The Font for the control
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Measuring needs the back-buffer Graphics, which may not exist yet when the font
                // is set early.
                if(myBackBufferGraphics == null)
                {
                    PrepareBackBuffer();
                }
                m_text_Size = myBackBufferGraphics.MeasureString("0", this.Font);
                // Re-centres text in the existing rows for the new font height.
                textHOffset = (digitHeight - m_text_Size.Height)/2;
                doUpdate();
            }
        }

        #endregion

        #region ListType

        private ScrollListType m_ListType = ScrollListType.Integer;
        /// <summary>
        /// Set Or Gets the Type of List to use, integer or string.
        /// </summary>
        public ScrollListType ListType
        {
            get { return m_ListType; }
            set
            {
                m_ListType = value;
                if (m_ListType == ScrollListType.Integer)
                {
                    // Repopulates min..max without the extra entry that the MaxValue and MinValue
                    // setters add when MinValue is 0.
                    populateList(MinValue, MaxValue);
                }
                else if (m_ListType == ScrollListType.ListBox)
                {
                    // A ListBox list starts empty; entries come from AddListItem.
                    m_List = new List<string>();
                }

                setNextNumbers();
            }
        }

        #endregion

        #region ControlLayout

        private ControlLayout m_Layout = ControlLayout.Vertical;

        /// <summary>
        /// Set Or Get control Layout
        /// </summary>
        public ControlLayout Layout
        {
            get { return m_Layout; }
            set { m_Layout = value;
                _CrossThreadPaint();
            }
        }

        #endregion

        #region TextLayout

        private TextAlign m_OverlayTextAlign = TextAlign.Center;

        /// <summary>
        /// Set Or Get the overlay texts Alignment
        /// </summary>
        public TextAlign OverlayTextLayout
        {
            get { return m_OverlayTextAlign; }
            set
            {
                m_OverlayTextAlign = value;
                if (background != null)
                {
                    // Disposing the cached background makes OnPaint rebuild it on the next paint.
                    background.Dispose();
                    background = null;
                }
                _CrossThreadPaint();
            }
        }

        #endregion

        #region TextLayout

        private TextAlign m_TextAlign = TextAlign.Center;

        /// <summary>
        /// Set Or Get the scrolling texts Alignment
        /// </summary>
        public TextAlign TextLayout
        {
            get { return m_TextAlign; }
            set { 
                m_TextAlign = value;
                _CrossThreadPaint();
            }
        }

        #endregion

        #region OverlayText

        private string m_OverlayText = "";

        /// <summary>
        /// Set Or Gets the overlay text
        /// </summary>
        public string OverlayText
        {
            get { return m_OverlayText; }
            set
            {
                m_OverlayText = value;
                if (background != null)
                {
                    background.Dispose();
                    background = null;
                }
                _CrossThreadPaint();
            }
        }

        #endregion

        #region OverlayFont

        private Font m_OverlayFont = new Font("Arial", 12, FontStyle.Regular);

        /// <summary>
        /// Set Or Gets the overlay font
        /// </summary>
        public Font OverlayFont
        {
            get { return m_OverlayFont; }
            set {
                m_OverlayFont = value;
                if (background != null)
                {
                    background.Dispose();
                    background = null;
                }
                _CrossThreadPaint();
            }
        }

        #endregion

        #endregion

        #region Class

        #region Enums

        /// <summary>
        /// How should the type of scroll be defined
        /// </summary>
        public enum TypeOfScroll
        {
            /// <summary>
            /// Scroll program through control
            /// </summary>
            Automatic = 0,
            /// <summary>
            /// User scrolls control
            /// </summary>
            Manual = 1,
            /// <summary>
            /// No scroll yet
            /// </summary>
            None = 2
        }
        /// <summary>
        /// The Alignment of the text displayed on screen
        /// </summary>
        public enum TextAlign
        {
            /// <summary>
            /// Align in the center
            /// </summary>
            Center = 0,
            /// <summary>
            /// Align Left (No Padding)
            /// </summary>
            Left = 1,
            /// <summary>
            /// Align Right (No Padding)
            /// </summary>
            Right = 2,
            /// <summary>
            /// Align Left Center
            /// </summary>
            LeftCenter = 3,
            /// <summary>
            /// Align Right Center
            /// </summary>
            RightCenter = 4,
            /// <summary>
            /// Overlay at the bottom (drawn centered)
            /// </summary>
            OverlayBottom = 5
        }

        /// <summary>
        /// The type of Scroll list to use.
        /// </summary>
        public enum ScrollListType
        {
            /// <summary>
            /// Use a int list of values from MinValue to MaxValue
            /// </summary>
            Integer = 0,
            /// <summary>
            /// Use Custom List, use ListBox methods to populate.
            /// </summary>
            ListBox = 1
        }

        /// <summary>
        /// The Control Layout
        /// </summary>
        public enum ControlLayout
        {
            /// <summary>
            /// Layout horizontally
            /// </summary>
            Horizontal = 0,
            /// <summary>
            /// Layout virtically
            /// </summary>
            Vertical = 1
        }
        #endregion

        /// <summary>
        /// Paint Background
        /// </summary>
        private void doUpdate()
        {
            // Order matters: visible values first, then the cached background, then a repaint
            // request that draws both.
            setNextNumbers();
            Background();
            _CrossThreadPaint();
        }

        /// <summary>
        /// If using the list type customlist, use this function to populate list
        /// </summary>
        /// <param name="text"></param>
        public void AddListItem(string text)
        {
            // Appended at the end; it appears on the wheel only while its position is below
            // MaxValue, since ItemCount caps the wheel.
            m_List.Add(text);
            setNextNumbers();
        }

        /// <summary>
        /// If using the list type customlist, use this function to remove items to 
        /// list.
        /// </summary>
        /// <param name="text"></param>
        public void RemoveListItem(string text)
        {
            // Removes the first matching entry; m_number_Index is left as is unless setNextNumbers
            // clamps it when LoopAround is off.
            m_List.Remove(text);
            setNextNumbers();
        }

        /// <summary>
        /// Check if control Contains the text passed
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool Contains(string text)
        {
            return m_List.Contains(text);
        }

        public List<string> GetList()
        {
            // Hands out the live list, so changes made through it show only after the next
            // setNextNumbers call.
            return m_List;
        }

        #region PopulateList

        /// <summary>
        /// Populate Int list
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        private void populateList(int min, int max)
        {
            // Builds decimal strings for each integer from min to max inclusive; min 1 and max 10
            // give ten entries.
            m_List = new List<string>();
            for (int i = min; i <= max; i++)
            {
                m_List.Add(i.ToString());
            }
            setNextNumbers();
        }

        #endregion

        #region List

        /// <summary>
        /// Custom List
        /// </summary>
        private List<string> m_List = new List<string>(new string[]{ "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" });
        /// <summary>
        /// Cached full-size image of the edge gradients and side lines, drawn first on every paint.
        /// </summary>
        private Bitmap background;
        #endregion

        #region Constructor

        /// <summary>
        /// SmoothScroll Constructor
        /// </summary>
        public SmoothScroll()
        {
            InitializeComponent();
            // Set before the row height is derived from it, so rows are 150 / 5 = 30 pixels at the
            // default size.
            this.Size = new Size(80, 150);
            if (ListType == ScrollListType.Integer)
            {
                populateList(MinValue, MaxValue);
            }
            // Rows are sized before measuring so textHOffset uses the final row height.
            digitHeight = this.Height / 5;
            if (myBackBufferGraphics == null)
            {
                PrepareBackBuffer();
            }
            m_text_Size = myBackBufferGraphics.MeasureString("0", this.Font);
            textHOffset = (digitHeight - m_text_Size.Height)/2;
            setNextNumbers();
            _CrossThreadPaint();
        }
        #endregion

        #region Methods

        #region Scroll Methods

        /// <summary>
        /// Scroll down the list automatically.
        /// </summary>
        /// <param name="TimeToSpin">Time to scroll</param>
        /// <param name="Direction">Direction to scroll</param>
        public void Scroll(int TimeToSpin, int Direction)
        {
            // A running scroll is stopped first so that only one worker moves the wheel at a time.
            killThread();
            YDirection = DIRECTION_UP;
            _TimeToSpin = TimeToSpin;
            LastScroll = TypeOfScroll.Automatic;
            if (Direction >= DIRECTION_UP && Direction <= DIRECTION_DOWN)
            {
                YDirection = Direction;
            }
            // Worker loops run only while mouseDown is true, so it is set for automatic scrolls as
            // well as for drags.
            mouseDown = true;
            mThread = new Thread(_TimedScroll);
            mThread.Name = this.Name;
            mThread.Start();
        }

        /// <summary>
        /// Increment by one the current Index.
        /// </summary>
        public void ScrollUpOne()
        {
            killThread();
            // CheckRange wraps the index whatever LoopAround says: with ten entries, 9 + 1 becomes
            // 0.
            CurrentIndex = CheckRange(CurrentIndex + 1);
            Invalidate();
        }

        /// <summary>
        /// Decrement by one the current Index.
        /// </summary>
        public void ScrollDownOne()
        {
            killThread();
            CurrentIndex = CheckRange(CurrentIndex - 1);
            Invalidate();
        }

        /// <summary>
        /// Scroll Control to the given value.
        /// </summary>
        /// <param name="StopPosition"></param>
        public void ScrollTo(int StopPosition)
        {
            // Checked before countMoves, whose loop ends only when it reaches an index inside
            // 0..ItemCount-1.
            if (StopPosition < 0 || StopPosition > ItemCount-1)
            {
                throw new Exception("Index must be less than MaxValue and the number of items, more than or equals to 0.");
            }
            killThread();
            if (StopPosition == m_number_Index)
                return;
            LastScroll = TypeOfScroll.Automatic;
            int up, down;
            // Worked case: ten entries, index 8, target 1: up passes 9, 0, 1 for 3 moves, down
            // needs 7, so the wheel turns up.
            up = countMoves(StopPosition, 1);
            down = countMoves(StopPosition, -1);
            // Without looping the direction follows which side the target is on; with looping,
            // equal counts go down.
            if (LoopAround ? up < down : StopPosition > m_number_Index)
            {
                YDirection = DIRECTION_UP;
                // A refresh is needed on a direction change because DIRECTION_DOWN puts index-3
                // into the sixth slot instead of index+3.
                if (oldDirection != YDirection)
                {
                    setNextNumbers();
                }
                // Stores the number of moves, not the target index.
                _StopPosition = up;
            }
            else
            {
                YDirection = DIRECTION_DOWN;
                if (oldDirection != YDirection)
                {
                    setNextNumbers();
                }
                _StopPosition = down;
            }
            mouseDown = true;
            mThread = new Thread(_ScrollTo);
            mThread.Name = this.Name;
            mThread.Start();
        }

        /// <summary>
        /// Stop once then finish...
        /// </summary>
        private void doKineticScroll()
        {
            // With no worker it starts one; when mThread is still set, doScroll runs on the
            // calling thread, which for mouse-up is the control's thread.
            if (mThread == null)
            {
                mThread = new Thread(doScroll);
                mThread.Name = this.Name;
                mThread.Start();
            }
            else
            {
                doScroll();
            }
        }

        #endregion

        #region KillThread

        /// <summary>
        /// Force thread terminate if thread is running
        /// </summary>
        private void killThread()
        {
            if (mThread != null)
            {
                // Clearing mouseDown ends every worker loop at its next check.
                mouseDown = false;
                DateTime endTime = System.DateTime.Now;
                // Pumps messages for up to one second because the worker repaints through Invoke,
                // which waits for this thread; without pumping the worker could not reach the line
                // that clears mThread.
                while (mThread != null && endTime.AddSeconds(1) > System.DateTime.Now)
                {
                    Application.DoEvents();
                }
                if (mThread != null)
                {
                    try
                    {
                        // Used only when the wait runs out; any exception from aborting is ignored
                        // and the field is cleared either way.
                        mThread.Abort();
                        mThread = null;
                    }
                    catch
                    {
                        mThread = null;
                    }
                }
            }
            // Resets offset and direction so the next paint draws the rows at rest.
            moveSpeed = 0;
            YDirection = DIRECTION_NONE;
            mouseDown = true;
            _CrossThreadPaint();
            mouseDown = false;
        }

        #endregion

        /// <summary>
        /// Automatic Scroll Method
        /// </summary>
        private void _TimedScroll()
        {
            DateTime endTime = System.DateTime.Now;
            // Each 15 ms tick adds a full row to moveSpeed, so the wheel advances at most one
            // entry per paint until the time runs out, a touch arrives or killThread clears
            // mouseDown.
            while (endTime.AddSeconds(_TimeToSpin) > System.DateTime.Now && !newPoint && mouseDown)
            {
                moveSpeed += digitHeight;
                _CrossThreadPaint();
                Thread.Sleep(15);
            }
            if (!newPoint && mouseDown)
            {
                // A budget of 4.15 gives about 28 deceleration ticks in doScroll.
                speedLimit = 4.15F;
                doScroll();
            }
            else
            {
                // On interruption, clears the worker reference so killThread's wait can end.
                mThread = null;
            }
        }

        /// <summary>
        /// Scroll to a location
        /// </summary>
        private void _ScrollTo()
        {
            int curIndex = m_number_Index;
            // Speeds up by half a row per tick while more than three rows remain; the count drops
            // only after createDrawImage has moved the index.
            while (_StopPosition - 3 > 0 && mouseDown && !newPoint)
            {
                moveSpeed += digitHeight / 2;
                if (curIndex != m_number_Index)
                {
                    curIndex = m_number_Index;
                    _StopPosition--;
                }
                _CrossThreadPaint();
                Thread.Sleep(15);
            }

            if (!newPoint && mouseDown)
            {
                // The rows left choose the deceleration budget: 1 gives 3.0, 2 gives 4.5, 3 gives
                // 5.5; any other count gives 0, which skips straight to the creep.
                switch (_StopPosition)
                {
                    case 1:
                        speedLimit = 3.0F;
                        break;
                    case 2:
                        speedLimit = 4.5F;
                        break;
                    case 3:
                        speedLimit = 5.5F;
                        break;
                    default:
                        speedLimit = 0F;
                        break;
                }
                doScroll();
            }
            else
            {
                mThread = null;
            }
        }

        /// <summary>
        /// Kinetics
        /// </summary>
        private void doScroll()
        {
            while (speedLimit > 0 && mouseDown && !newPoint)
            {
                if (newPoint)
                {
                    speedLimit = 0;
                }
                // Each tick moves 1.5 times the remaining budget and then lowers it by 0.15; a
                // budget of 3.0 runs about 20 ticks and covers about 1.5 × 0.15 × 210 ≈ 47 pixels.
                moveSpeed += speedLimit / 2 * 3;
                speedLimit -= .15F;
                _CrossThreadPaint();
                Thread.Sleep(15);
            }
            if (!newPoint && mouseDown)
            {
                //Slow Down...
                stopKinetics = true;
            }
            // Creeps 2 pixels a tick until a row boundary clears stopKinetics, so the wheel stops
            // with a whole row in the centre.
            while (stopKinetics && mouseDown && !newPoint)
            {
                moveSpeed += 2;
                _CrossThreadPaint();
                Thread.Sleep(15);
            }
            YDirection = DIRECTION_NONE;
            // Only an uninterrupted scroll with a subscriber repaints at rest, clears the worker
            // and raises ScrollComplete through Invoke; a touch or killThread skips the event.
            if (ScrollComplete != null && mouseDown && !newPoint)
            {
                moveSpeed = 0;
                mouseDown = true;
                _CrossThreadPaint();
                mouseDown = false;
                mThread = null;
                this.Invoke(ScrollComplete, this, m_number_Index);
            }
            else
            {
                _CrossThreadPaint();
                mouseDown = false;
                mThread = null;
            }
        }


        #region countMoves

        /// <summary>
        /// Count Times needed to scroll
        /// </summary>
        /// <param name="end"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private int countMoves(int end, int direction)
        {
            // Counts single steps from m_number_Index to end in the given direction, wrapping from
            // ItemCount to 0 and from -1 to ItemCount-1; the loop ends only when end is reached.
            int count = 0;
            int temp = m_number_Index;
            while (temp != end)
            {
                count++;
                temp += direction;
                if (temp == end)
                    break;
                if (temp >= ItemCount)
                {
                    temp = 0;
                }
                else
                {
                    if (temp < 0)
                    {
                        temp = ItemCount-1;
                    }
                }
                Application.DoEvents();
            }
            return count;
        }

        #endregion

        #endregion

        #region Creation/Draw Methods

        /// <summary>
        /// On Resize of control. Reset needed properties
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // A resize makes all cached gradients, the row height and the text offset out of date.
            base.OnResize(e);
            BarGradient = null;
            topGradient = null;
            bottomGradient = null;
            digitHeight = this.Height / 5;
            if (myBackBufferGraphics == null)
            {
                PrepareBackBuffer();
            }
            m_text_Size = myBackBufferGraphics.MeasureString("0", this.Font);
            textHOffset = (digitHeight - m_text_Size.Height)/2;
            doUpdate();
        }

        #region Background

        /// <summary>
        /// Paint Background
        /// </summary>
        private void Background()
        {
            // Returns without drawing once the control is disposed, since setters can still reach
            // doUpdate.
            if (this.IsDisposed)
                return;
            if (background != null)
            {
                background.Dispose();
                background = null;
            }
            // Both sides are at least 1 pixel, since Bitmap rejects a zero size.
            background = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            Graphics gr = Graphics.FromImage(background);
            gr.Clear(this.BackColor);
            if (topGradient == null || bottomGradient == null)
            {
                try
                {
                    // Height as a percentage of the control height, 150 × 30 / 100 = 45; if
                    // construction throws, for example for a zero result, a fifth of the height is
                    // used instead.
                    topGradient = new Bitmap(Width, Height * m_gradient_height / 100);
                }
                catch
                {
                    topGradient = new Bitmap(Math.Max(1, Width), Math.Max(1, Height / 5));
                }
                Rectangle ScreenRect = new Rectangle(0, 0, topGradient.Width, topGradient.Height);
                Graphics _topGr = Graphics.FromImage(topGradient);
                GraphicsAPI.Fill(_topGr, ScreenRect, m_Grad_Begin,
                    m_Grad_End, FillDirection.TopToBottom);
                // The bottom edge is the top gradient turned 180 degrees, so both fade in mirror
                // image toward the centre.
                bottomGradient = ImageRotate.RotateImage(180, (Bitmap)topGradient);
                _topGr.Dispose();
                _topGr = null;
            }
            if (BarGradient == null)
            {
                try
                {
                    // Same percentage rule and fallback as the edge gradient, using
                    // m_bar_gradient_height.
                    BarGradient = new Bitmap(Width, (Height * m_bar_gradient_height / 100));
                }
                catch 
                {
                    BarGradient = new Bitmap(Math.Max(1, Width), Math.Max(1, Height / 5));
                }
                using (Graphics _centerGr = Graphics.FromImage(BarGradient))
                {
                    GraphicsAPI.Fill(_centerGr, new Rectangle(0, 0, BarGradient.Width, BarGradient.Height),
                        m_Bar_Grad_Begin,
                        m_Bar_Grad_End, FillDirection.TopToBottom);
                    // The overlay text is drawn into the bar image, so it is measured and placed
                    // once per rebuild rather than on every paint.
                    if (OverlayText != "")
                    {
                        textSize = _centerGr.MeasureString(OverlayText, OverlayFont);

                        switch (m_OverlayTextAlign)
                        {
                            case TextAlign.Center:
                                leftTextLocation = (BarGradient.Width - textSize.Width) / 2;
                                break;
                            case TextAlign.Left:
                                leftTextLocation = 0;
                                break;
                            case TextAlign.Right:
                                leftTextLocation = (BarGradient.Width - textSize.Width);
                                break;
                            // LeftCenter and RightCenter leave leftTextLocation at whatever the
                            // last drawing computed.
                            case TextAlign.LeftCenter:
                                break;
                            case TextAlign.RightCenter:
                                break;
                            default:
                                leftTextLocation = (BarGradient.Width - textSize.Width) / 2;
                                break;
                        }
                        _centerGr.DrawString(OverlayText, OverlayFont, new SolidBrush(ForeColor), leftTextLocation,
                            (BarGradient.Height - textSize.Height) / 2);
                    }
                    _centerGr.Dispose();
                }
            }
            if (topGradient!=null && bottomGradient!=null)
            {
                gr.DrawImage(topGradient, 0, 0);
                gr.DrawImage(bottomGradient, 0, Height - bottomGradient.Height);
                // Two-pixel lines in the gradient start colour run down the left and right edges.
                gr.DrawLine(new Pen(m_Grad_Begin, 2), 2, 0, 2, Height);
                gr.DrawLine(new Pen(m_Grad_Begin, 2), Width-2, 0, Width-2, Height);
            }
            gr.Dispose();
            gr = null;
        }

        #endregion

        #region BackBuffer Draw

        #region DisposeBackBuffer

        private void DisposeBackBuffer()
        {
            // Releases bitmap and Graphics together so PrepareBackBuffer recreates both.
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

        #endregion

        #region PrepareBackBuffer

        private void PrepareBackBuffer()
        {
            // Rebuilt only when missing or when the client size has changed, so ordinary paints
            // reuse one bitmap.
            if ((myBackBuffer == null) ||
                (myBackBuffer.Width != this.ClientRectangle.Width) ||
                (myBackBuffer.Height != this.ClientRectangle.Height))
            {
                DisposeBackBuffer();

                myBackBuffer = new Bitmap(Math.Max(1, this.ClientRectangle.Width),
                                          Math.Max(1, this.ClientRectangle.Height),
                                          System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                myBackBufferGraphics = Graphics.FromImage(myBackBuffer);
            }
        }

        #endregion

        #endregion

        #region OnPaint

        /// <summary>
        /// OnPaint
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Set for the whole paint so doPaint can see that a paint is in progress.
            Painting = true;
            PrepareBackBuffer();
            myBackBufferGraphics.Clear(this.BackColor);

            if (background == null)
            {
                Background();
            }

            // Background first, rows next, bar last, so the bar lies over the text.
            myBackBufferGraphics.DrawImage(background, 0, 0);

            createDrawImage();

            if (BarGradient != null)
            {
                // The centre bar image is drawn here only on Windows CE; elsewhere it is built but
                // not drawn by this method.
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    // Passes 125 and the vertical centre: (150 - 45) / 2 = 52 on a 150-pixel
                    // control with the default 30 percent.
                    GraphicsAPI.DrawAlpha(myBackBufferGraphics, (Bitmap)BarGradient, 125, 0, (Height - BarGradient.Height) / 2);
                }
            }
            //Set the backbuffer
            e.Graphics.DrawImage(myBackBuffer, 0, 0);
            Painting = false;
        }

        /// <summary>
        /// OnPaintBackground
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        #endregion

        #region Paint For Thread

        /// <summary>
        /// Paint For cross-threaded calls to repaint control.
        /// </summary>
        private void _CrossThreadPaint()
        {
            // Invoke runs doPaint on the control's thread and waits for it; any exception, such as
            // when the control has no handle yet during the constructor or has been disposed, is
            // ignored and nothing is repainted.
            try
            {
                //This Invoke sets the repainting into motion.
                this.Invoke(new PaintDelegate(doPaint), null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Paint the control
        /// </summary>
        private void doPaint()
        {
            if (Painting)
            {
                Thread.Sleep(1);
            }
            // Invalidate only queues a repaint; OnPaint, and with it createDrawImage, runs later
            // on the control's thread.
            this.Invalidate();
        }

        #endregion

        #region createDrawImage

        /// <summary>
        /// create the control's image
        /// </summary>
        private void createDrawImage()
        {
            // Rest positions: row i starts i row heights down plus the text offset; with 30-pixel
            // rows and offset 8 they are 8, 38, 68, 98, 128 and 158, the last just below a
            // 150-pixel control.
            topPosition[0] = 0 + textHOffset;
            topPosition[1] = digitHeight + textHOffset;
            topPosition[2] = (digitHeight * 2) + textHOffset;
            topPosition[3] = (digitHeight * 3) + textHOffset;
            topPosition[4] = (digitHeight * 4) + textHOffset;
            topPosition[5] = (digitHeight * 5) + textHOffset;

            if (mouseDown)
            {
                switch (YDirection)
                {
                    // Moving up, the sixth slot is placed at Height - moveSpeed, entering from the
                    // bottom edge without the text offset.
                    case DIRECTION_UP:
                        topPosition[0] -= moveSpeed;
                        topPosition[1] -= moveSpeed;
                        topPosition[2] -= moveSpeed;
                        topPosition[3] -= moveSpeed;
                        topPosition[4] -= moveSpeed;
                        topPosition[5] = Height - moveSpeed;
                        break;
                    // Moving down, the sixth slot holds index-3 and enters from one row above the
                    // top.
                    case DIRECTION_DOWN:
                        topPosition[0] += moveSpeed;
                        topPosition[1] += moveSpeed;
                        topPosition[2] += moveSpeed;
                        topPosition[3] += moveSpeed;
                        topPosition[4] += moveSpeed;
                        topPosition[5] = -digitHeight + moveSpeed;
                        break;
                }
            }

            for (int i = 0; i < 6; i++)
            {
                // Each value is left-padded with zeros to two characters, so "5" shows as "05";
                // longer strings are unchanged.
                textSize = myBackBufferGraphics.MeasureString(NumberValues[i].ToString().PadLeft(2, '0'), this.Font);

                switch (m_TextAlign)
                {
                    case TextAlign.Center:
                        leftTextLocation = (Width - textSize.Width) / 2;
                        break;
                    case TextAlign.Left:
                        leftTextLocation = 0;
                        break;
                    case TextAlign.Right:
                        leftTextLocation = (Width - textSize.Width);
                        break;
                    case TextAlign.LeftCenter:
                        // Centres in the left third: width 80 gives a third of 26 by integer
                        // division, and a 14-pixel-wide text starts at 6.
                        leftTextLocation = ((Width / 3) - textSize.Width) / 2;
                        break;
                    case TextAlign.RightCenter:
                        // Centres in the right third, which starts at 2 × (Width / 3); with width
                        // 80 that is 52 + 6 = 58 for a 14-pixel-wide text.
                        leftTextLocation = ((Width / 3) * 2) + (((Width / 3) - textSize.Width) / 2);
                        break;
                    default:
                        leftTextLocation = (Width - textSize.Width) / 2;
                        break;
                }
                myBackBufferGraphics.DrawString(NumberValues[i].ToString().PadLeft(2, '0'), this.Font, new SolidBrush(this.ForeColor), leftTextLocation, topPosition[i]);
            }

            if (mouseDown)
            {
                // Up: once the entering slot reaches the fifth row, i.e. moveSpeed of at least
                // Height - 4 × digitHeight (30 on 150 pixels), the index advances, the values
                // shift and the offset restarts at 0; startClickY moves by a row so an ongoing
                // drag keeps its place.
                if (topPosition[5] <= (digitHeight * 4) && YDirection == DIRECTION_UP)
                {
                    m_number_Index++;
                    setNextNumbers();
                    startClickY -= (int)digitHeight;
                    moveSpeed = 0;
                    if (stopKinetics == true)
                    {
                        stopKinetics = false;
                    }
                }
                else
                {
                    if (topPosition[5] > (0) && YDirection == DIRECTION_DOWN)
                    {
                        // Down: once the entering slot's top passes 0 (moveSpeed above one row)
                        // the index goes back one and moveSpeed keeps the surplus; with 30-pixel
                        // rows, 34 leaves 4.
                        m_number_Index--;
                        setNextNumbers();
                        startClickY += (int)digitHeight;
                        moveSpeed = topPosition[5];
                        if (stopKinetics)
                        {
                            stopKinetics = false;
                        }
                    }
                }
            }
        }

        #endregion

        #region setNextNumbers

        /// <summary>
        /// Set Next Numbers into the dispalying list
        /// </summary>
        private void setNextNumbers()
        {
            try
            {
                if (YDirection == DIRECTION_UP)
                {
                    if (LoopAround)
                    {
                        for (int o = -2; o <= 3; o++)
                        {
                            // Slots 0..5 hold positions index-2..index+3, so slot 2, the middle
                            // row, is the selected entry; with ten entries and index just stepped
                            // to 10, the first call yields 8, and at o = 0 CheckRange resets the
                            // index to 0, giving 8, 9, 0, 1, 2, 3.
                            NumberValues[o + 2] = m_List[CheckRange(o + m_number_Index)];
                        }
                    }
                }
                else if (YDirection == DIRECTION_DOWN)
                {
                    if (LoopAround)
                    {
                        for (int j = -2; j <= 2; j++)
                        {
                            NumberValues[j + 2] = m_List[CheckRange(j + m_number_Index)];
                        }
                        // Moving down, the sixth slot carries the entry above the top row, because
                        // createDrawImage brings it in from above.
                        NumberValues[5] = m_List[CheckRange(m_number_Index-3)];
                    }
                }
                else if (YDirection == DIRECTION_NONE)
                {
                    if (LoopAround)
                    {
                        for (int j = -2; j <= 3; j++)
                        {
                            NumberValues[j + 2] = m_List[CheckRange(j + m_number_Index)];
                        }
                    }
                }
                if (!LoopAround)
                {
                    // Without looping the index stays on the list and nothing shows past its ends
                    // (two spaces, as the drawing pads what it shows to two characters with zeros)
                    m_number_Index = Math.Max(0, Math.Min(m_number_Index, ItemCount - 1));
                    for (int k = -2; k <= 3; k++)
                    {
                        // As in the looping case, the sixth slot takes index-3 when moving down
                        // and index+3 otherwise.
                        int item = m_number_Index + (YDirection == DIRECTION_DOWN && k == 3 ? -3 : k);
                        NumberValues[k + 2] = (item >= 0 && item < ItemCount) ? m_List[item] : "  ";
                    }
                }
                // Fires on every call; exceptions from handlers or from list reads are swallowed
                // by the catch below.
                if (IndexChanged != null)
                {
                    IndexChanged(this, m_number_Index);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region CheckRange

        /// <summary>
        /// Verify the min and max value of the control.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int CheckRange(int index)
        {
            // Wraps once by ItemCount: with ten entries, 11 becomes 1 and -2 becomes 8; a value
            // further outside is not brought back in range. It also resets m_number_Index to 0 or
            // ItemCount-1 when that has left the range, which is how the wheel wraps after
            // createDrawImage steps past an end.
            if (index > ItemCount-1)
            {
                if (m_number_Index > ItemCount-1)
                {
                    m_number_Index = 0;
                }
                return index - ItemCount;
            }
            else if (index < 0)
            {
                if (m_number_Index < 0)
                {
                    m_number_Index = ItemCount-1;
                }
                return (ItemCount - Math.Abs(index));
            }
            return index;
        }

        #endregion

        #region MouseEvents

        #region SmoothScroll_MouseDown

        /// <summary>
        /// On Mouse Down...Start thread to track user input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmoothScroll_MouseDown(object sender, MouseEventArgs e)
        {
            // Touch handling is skipped entirely while AllowUserInput is false.
            if (!m_user_Input)
                return;
            // Stops any automatic or coasting scroll before the new drag starts.
            killThread();
            startClickY = 0;
            moveYCurrent = 0;
            yChange = 0;
            speedLimit = 0;
            moveSpeed = 0;
            yChangeScroll = 0;
            // With newPoint set, worker loops stop at once, and none keeps moving until mouse-up
            // clears it.
            newPoint = true;
            mouseDown = true;
            stopKinetics = false;
            LastScroll = TypeOfScroll.Manual;
            _CrossThreadPaint();
            // The reference point is stored after the repaint request; createDrawImage shifts it
            // by a row each time the index changes during the drag.
            startClickY = e.Y;
        }

        #endregion

        #region SmoothScroll_MouseUp

        /// <summary>
        /// On Mouse Up..Kill user input thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmoothScroll_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_user_Input)
                return;
            newPoint = false;
            speedLimit = 0;
            // Coasting budget from the last drag distance: over 125 gives 20, 101 to 125 gives 16,
            // 76 to 100 gives 14, 51 to 75 gives 10, 25 to 50 gives 6, shorter gives 0; a 60-pixel
            // drag gives 10, which doScroll spends in about 67 ticks.
            if (yChangeScroll > 125) { speedLimit = 20; }
            if (125 >= yChangeScroll && yChangeScroll > 100) { speedLimit = 16; }
            if (100 >= yChangeScroll && yChangeScroll > 75) { speedLimit = 14; }
            else if (75 >= yChangeScroll && yChangeScroll > 50) { speedLimit = 10; }
            else if (50 >= yChangeScroll && yChangeScroll >= 25) { speedLimit = 6; }
            yChangeScroll = 0;
            if (speedLimit != 0)
            {
                doKineticScroll();
            }
            else
            {
                // With no coasting, the rows return to rest and ScrollComplete is raised here
                // directly.
                YDirection = DIRECTION_NONE;
                _CrossThreadPaint();
                mouseDown = false;
                if (ScrollComplete != null)
                {
                    ScrollComplete(this, m_number_Index);
                }
            }
        }

        #endregion

        #region hitTest

        /// <summary>
        /// Check if withing control's boundaries
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool hitTest(MouseEventArgs e)
        {
            if (this.ClientRectangle.Contains(new Point(e.X, e.Y)))
                return true;
            return false;
        }

        #endregion

        #region SmoothScroll_MouseMove

        /// <summary>
        /// The userScroll Process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmoothScroll_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_user_Input)
                return;
            // Moves outside the client area are ignored, so the rows hold still while the pointer
            // is off the control.
            if (mouseDown && hitTest(e))
            {
                yChange = 0;

                // The distance from startClickY is stored unsigned and the direction set from
                // which side the pointer is on.
                if (e.Y > startClickY)
                {
                    yChange = e.Y - startClickY;
                    YDirection = DIRECTION_DOWN;
                }
                else
                {
                    yChange = startClickY - e.Y;
                    YDirection = DIRECTION_UP;
                }
                moveYCurrent = e.Y;
                yChangeScroll = yChange;

                // The first move in a new direction only records it, so a reversal does not make
                // the rows jump.
                if (oldDirection != YDirection)
                {
                    oldDirection = YDirection;
                }
                else
                {
                    // Up to 30 pixels the offset equals the drag distance; beyond that it grows by
                    // the distance modulo 30, so 45 adds 15.
                    if (yChange > 30)
                    {
                        moveSpeed += (yChange % 30);
                    }
                    else
                    {
                        moveSpeed = yChange;
                    }
                    _CrossThreadPaint();
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Worker loops check mouseDown and newPoint, so these stop them before the control is
            // torn down.
            mouseDown = false;
            newPoint = true;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Custom Code

        /// <summary>
        /// Sets DPI scaling against 192, a white background, the default 80 × 150 size, and the
        /// three mouse handlers that drive dragging.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SmoothScroll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "SmoothScroll";
            this.Size = new System.Drawing.Size(80, 150);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SmoothScroll_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SmoothScroll_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SmoothScroll_MouseUp);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

    }

    #region class Win32
    /// <summary>
    /// WIN32 Functions for drawing
    /// </summary>
    class Win32
    {
        #region CONSTANTS

        /// <summary>
        /// Used with GradientFill Function
        /// </summary>
        public const int GRADIENT_FILL_RECT_H = 0x00000000;
        /// <summary>
        /// Used with GradientFill Function
        /// </summary>
        public const int GRADIENT_FILL_RECT_V = 0x00000001;

        #endregion

        #region Structs

        /// <summary>
        /// Trivert
        /// </summary>
        public struct TRIVERTEX
        {
            /// <summary>
            /// Vertex for a gradient fill: a position plus four 16-bit colour channels.
            /// </summary>
            public int x;
            public int y;
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            public ushort Alpha;

            /// <summary>
            /// Takes the 8-bit channels of a Color and hands them to the other constructor for
            /// widening.
            /// </summary>
            public TRIVERTEX(int x, int y, Color color)
                : this(x, y, color.R, color.G, color.B, color.A)
            {}

            public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
            {
                this.x     = x;
                this.y     = y;
                // Each 8-bit channel goes into the high byte: 255 becomes 0xFF00, 128 becomes
                // 0x8000.
                this.Red   = (ushort)(red << 8);
                this.Green = (ushort)(green << 8);
                this.Blue  = (ushort)(blue << 8);
                this.Alpha = (ushort)(alpha << 8);
            }
        }

        /// <summary>
        /// Vert Struct
        /// </summary>
        public struct GRADIENT_RECT
        {
            /// <summary>
            /// Indices into the TRIVERTEX array of the rectangle's two corners.
            /// </summary>
            public uint UpperLeft;
            public uint LowerRight;
            public GRADIENT_RECT(uint ul, uint lr)
            {
                UpperLeft = ul;
                LowerRight = lr;
            }
        }

        #endregion

        #region Win32 methods

        [DllImport("gx.dll", EntryPoint = "#9")]
        public static extern int GXOpenInput();

        [DllImport("gx.dll", EntryPoint = "#3")]
        public static extern int GXCloseInput();

        //CE ONLY

        /// <summary>
        /// Pass me a DC, and I'll tell you if I succeed getting information
        /// </summary>
        /// <param name="hdest"></param>
        /// <param name="xDest"></param>
        /// <param name="yDest"></param>
        /// <param name="cxDest"></param>
        /// <param name="cyDest"></param>
        /// <param name="hdcSrc"></param>
        /// <param name="xSrc"></param>
        /// <param name="ySrc"></param>
        /// <param name="cxSrc"></param>
        /// <param name="cySrc"></param>
        /// <param name="blendFunction"></param>
        /// <returns></returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int AlphaBlend(IntPtr hdcDest, // handle to destination DC
            int xDest,          // x-coord of upper-left corner
            int yDest,          // y-coord of upper-left corner
            int cxDest,         // destination width
            int cyDest,         // destination height
            IntPtr hdcSrc,      // handle to source DC
            int xSrc,           // x-coord of upper-left corner
            int ySrc,           // y-coord of upper-left corner
            int cxSrc,          // source width
            int cySrc,          // source height
            BlendFunction blendFunction); // alpha-blending function

        /// <summary>
        /// Windows CE Only
        /// </summary>
        /// <param name="hdc"></param>
        /// <param name="pVertex"></param>
        /// <param name="dwNumVertex"></param>
        /// <param name="pMesh"></param>
        /// <param name="dwNumMesh"></param>
        /// <param name="dwMode"></param>
        /// <returns></returns>
        [DllImport("coredll.dll", SetLastError = true, EntryPoint = "GradientFill")]
        public static extern bool GradientFillCE(IntPtr hdc, TRIVERTEX[] pVertex, uint dwNumVertex, GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode);

        /// <summary>
        /// Windows Only.
        /// </summary>
        /// <param name="hdc"></param>
        /// <param name="pVertex"></param>
        /// <param name="dwNumVertex"></param>
        /// <param name="pMesh"></param>
        /// <param name="dwNumMesh"></param>
        /// <param name="dwMode"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true, EntryPoint = "GdiGradientFill")]
        public static extern bool GradientFillWin32(IntPtr hdc, TRIVERTEX[] pVertex, uint dwNumVertex, GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode);

        #endregion

    }
    #endregion

}
