/*
 * A borderless Windows Forms base window drawn as a layered window: SetBits composes
 * BackgroundImage over a black fill whose opacity is BackAlphaValue, and pushes it to the screen
 * with per-pixel alpha scaled by AlphaValue. Mouse handlers let the user drag the form, and when
 * PosFixed and Sliding are both set, the BackPos timer slides it back to where the drag began once
 * the button is released. Two timers fade AlphaValue up while the pointer is over the form, if
 * AlphaValueChange is on, and back down to its earlier value when it leaves. InDesktop and
 * IsTopMost reparent the window either to the desktop window or to the shell's Program Manager
 * window, and MousePenetrate lets mouse input pass through it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace ZensaTec.WinForm
{
    /// <summary>
    /// The layered window's content comes only from SetBits, which runs when AlphaValue or
    /// BackAlphaValue is assigned, so derived forms set BackgroundImage and then one of those.
    /// </summary>
    public class AlphaForm : Form
    {


        

        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        [DllImport("user32.dll")]

        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]

        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);


        [DllImport("User32.dll", EntryPoint = "FindWindow")]

        public static extern IntPtr FindWindow(string lpClassName,string lpWindowName);


        [DllImport("User32.dll", EntryPoint = "SetParent")]

        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);


        [DllImport("User32.dll", EntryPoint = "GetDesktopWindow")]

        public static extern IntPtr GetDesktopWindow();


        // Define the implementation of the SetWindowLong function.
        [DllImport("user32", EntryPoint = "SetWindowLong")]
        public static extern uint SetWindowLong(IntPtr hwnd, int nIndex, uint dwNewLong);


        /// <summary>
        /// WS_EX_LAYERED is what UpdateLayeredWindow in SetBits requires; WS_EX_TRANSPARENT makes
        /// mouse input fall through to windows beneath.
        /// </summary>
        private const uint WS_EX_LAYERED = 0x80000;

        private const int WS_EX_TRANSPARENT = 0x20;

        private const int GWL_STYLE = (-16);

        private const int GWL_EXSTYLE = (-20);

        private const int LWA_ALPHA = 2;





        [DllImport("user32", EntryPoint = "GetWindowLong")]
        public static extern uint GetWindowLong(IntPtr hwnd, int nIndex);


        /// <summary>
        /// Whole-window opacity handed to UpdateLayeredWindow as SourceConstantAlpha; 255 is fully
        /// opaque, 0 invisible.
        /// </summary>
        private byte FAlphaValue = 255;
        private bool mouseDown;
        /// <summary>
        /// Point inside the form, in client coordinates, where the left button went down; MouseMove
        /// keeps this point under the cursor while dragging.
        /// </summary>
        private Point OldLocation = new Point(0, 0);

        private bool FIsPenetrate;
        private bool FIsInDesktop;

        private bool FIsTopMost;

        private bool FPosFixed;

        private bool FSliding;

        private bool FAlphaValueChange;

        private byte FBackAlphaValue;

        private bool FCanSize;
        

        /// <summary>
        /// All three timers start disabled with a 1 ms interval, so each ticks as often as the
        /// Windows Forms timer allows; the mouse handlers and FormClosing switch them on and off.
        /// </summary>
        public AlphaForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.MouseDown +=new MouseEventHandler( AlphaForm_MouseDown);
            this.MouseUp +=new MouseEventHandler( AlphaForm_MouseUp);
            this.MouseMove +=new MouseEventHandler( AlphaForm_MouseMove);
            ShowTimerUp = new System.Windows.Forms.Timer();
            ShowTimerUp.Enabled = false;
            ShowTimerUp.Interval = 1;
            ShowTimerUp.Tick +=new EventHandler(ShowTimerUp_Tick);



            ShowTimerDown = new System.Windows.Forms.Timer();
            ShowTimerDown.Enabled = false;
            ShowTimerDown.Interval = 1;
            ShowTimerDown.Tick +=new EventHandler(ShowTimerDown_Tick);

            this.MouseEnter +=new EventHandler( AlphaForm_MouseEnter);

            this.MouseLeave +=new EventHandler( AlphaForm_MouseLeave);

            BackPos = new System.Windows.Forms.Timer();
            BackPos.Enabled=false;
            BackPos.Interval=1;
            BackPos.Tick += new EventHandler(BackPos_Tick);
            this.FormClosing +=new FormClosingEventHandler(AlphaForm_FormClosing);
        }

        /// <summary>
        /// Set once closing begins; SetBits checks it and stops rendering, so late AlphaValue
        /// changes do not draw onto a form that is going away.
        /// </summary>
        bool IsClosing = false;



        void AlphaForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsClosing = true;
            // The fade and snap-back timers stop with the form, so they no longer tick on it.
            ShowTimerUp.Enabled = false;
            ShowTimerDown.Enabled = false;
            BackPos.Enabled = false;
        }





        /// <summary>
        /// Home position of the form: where it stood when a drag began, and the target BackPos
        /// slides it back to.
        /// </summary>
        private Point OldPos = new Point(0, 0);

        System.Windows.Forms.Timer BackPos;

        /// <summary>
        /// True while BackPos is returning the form; MouseDown then keeps the existing OldPos
        /// instead of taking the displaced location.
        /// </summary>
        bool IsMoving = false;
        /// <summary>
        /// Each tick moves the form toward OldPos, stepping 1 pixel on the shorter axis and the
        /// integer ratio of the two distances on the longer one, so the path roughly follows a
        /// straight line. Example: at (110,103) with OldPos (100,100), x=10 and y=3 give an X step
        /// of 3, so the form goes to (107,102), then (104,101); then x=4, y=1 make both steps reach
        /// the target, both axes snap to (100,100) and the timer stops.
        /// </summary>
        void BackPos_Tick(object sender, EventArgs e)
        {
            int xItem = 1;
            int yItem = 1;
            int x;
            int y;
            // Signs are chosen so that subtracting the step moves toward OldPos: positive when the
            // form is right of or below it, otherwise negative.
            if (this.Location.X > OldPos.X)
            {
                xItem = 1;
            }
            else
            {
                xItem = -1;
            }
            if (this.Location.Y > OldPos.Y)
            {
                yItem = 1;
            }
            else
            {
                yItem = -1;
            }
            x = Math.Abs(this.Location.X - OldPos.X);
            y = Math.Abs(this.Location.Y - OldPos.Y);
            if (x > y)
            {
                if (y != 0)
                {
                    // Only the longer axis is scaled; the other keeps magnitude 1. With y == 0 the
                    // X step stays 1 pixel per tick.
                    xItem = xItem * Math.Abs(yItem) * (x / y);
                }
            }
            else
            {
                if (x != 0)
                {
                    yItem = yItem * Math.Abs(xItem) * (y / x);
                }
            }
            // When the remaining gap is no larger than the step, the axis is set exactly to OldPos
            // instead of overshooting it.
            if (Math.Abs(this.Location.X - OldPos.X) > Math.Abs(xItem))
            {
                this.Location = new Point(this.Location.X - xItem, this.Location.Y);
            }
            else
            {
                this.Location = new Point(OldPos.X, this.Location.Y);
            }
            if (Math.Abs(this.Location.Y - OldPos.Y) > Math.Abs(yItem))
            {
                this.Location = new Point(this.Location.X, this.Location.Y - yItem);
            }
            else
            {
                this.Location = new Point(this.Location.X, OldPos.Y);
            }
            // Only when both axes have arrived does the timer stop and IsMoving clear.
            if (this.Location.X == OldPos.X)
            {
                if (this.Location.Y == OldPos.Y)
                {
                    BackPos.Enabled = false;
                    IsMoving = false;
                }
            }
        }

        /// <summary>
        /// Lowers opacity by 1 per tick until it is back at OldAlphaValue, the value saved when the
        /// pointer entered.
        /// </summary>
        void ShowTimerDown_Tick(object sender, EventArgs e)
        {
            if (this.AlphaValue > this.OldAlphaValue)
            {
                this.AlphaValue = (byte)(this.AlphaValue - 1);
            }
            else
            {
                ShowTimerDown.Enabled = false;
            }
        }
        

        /// <summary>
        /// Leaving the form stops any fade-in and starts the fade-out; if AlphaValue did not rise,
        /// ShowTimerDown finds it already at OldAlphaValue and disables itself on its first tick.
        /// </summary>
        void AlphaForm_MouseLeave(object sender, EventArgs e)
        {


            ShowTimerUp.Enabled = false;
            ShowTimerDown.Enabled = true;
        }
        private byte OldAlphaValue;

        /// <summary>
        /// OldAlphaValue is captured only when no fade-out is running, so re-entering mid-fade
        /// keeps the original resting opacity as the target instead of a half-faded one. The
        /// fade-in runs only when AlphaValueChange is set.
        /// </summary>
        void AlphaForm_MouseEnter(object sender, EventArgs e)
        {
            if (Owner != null && Owner.ContainsFocus)
            {
                Activate();
            }
            if (ShowTimerDown.Enabled == false)
            {
                this.OldAlphaValue = this.AlphaValue;
            }
            // A running fade-out stops, so the two timers never adjust AlphaValue at the same time.
            ShowTimerDown.Enabled = false;
            ShowTimerUp.Enabled = this.AlphaValueChange;
            

        }
        
        
        protected System.Windows.Forms.Timer ShowTimerUp;
        /// <summary>
        /// Raises opacity by 5 per tick while it is below 250, so it settles between 250 and 254
        /// and the byte never wraps; the timer keeps ticking at that level until MouseLeave
        /// disables it.
        /// </summary>
        void ShowTimerUp_Tick(object sender, EventArgs e)
        {
            if (this.AlphaValue < 250)
            {
                this.AlphaValue = (byte)(this.AlphaValue + 5);
            }
        }
        protected System.Windows.Forms.Timer ShowTimerDown;

       

        


        /// <summary>
        /// e.X and e.Y are relative to the form, so adding their offset from OldLocation moves the
        /// form by exactly the distance the cursor travelled.
        /// </summary>
        void AlphaForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                this.Left = this.Left + e.X - OldLocation.X;
                this.Top = this.Top + e.Y - OldLocation.Y;
            }

        }

        /// <summary>
        /// Releasing a fixed but sliding form starts the slide back to OldPos; an unfixed form
        /// stays where it was dropped.
        /// </summary>
        void AlphaForm_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;

            if (PosFixed && Sliding)
            {
                BackPos.Enabled = true;
                IsMoving = true;
            }


        }

        void AlphaForm_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                if (IsMoving == false)
                {
                    // Skipped during a slide back, so grabbing the form mid-return does not make
                    // the displaced spot its new home.
                    OldPos = new Point(this.Location.X, this.Location.Y);
                }
                OldLocation = e.Location;
                // Dragging is allowed when the position is not fixed, or when it is fixed and
                // Sliding is on; a fixed, non-sliding form ignores the drag.
                mouseDown = FPosFixed == false || (FPosFixed && Sliding);
            }
        }

        #region 背景渲染层技术


        /// <summary>
        /// Styles are applied before the base handler raises HandleCreated, so they are in place
        /// for anything that event triggers.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            InitializeStyles();
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Adds WS_EX_LAYERED to every handle this form creates, which UpdateLayeredWindow in
        /// SetBits requires.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cParms = base.CreateParams;
                cParms.ExStyle |= (int)WS_EX_LAYERED;
                return cParms;
            }
        }

        const int WM_NCHITTEST = 0x84;  // 如果鼠标指针在窗口的非客户区内，则操作系统将发送此消息
        const int HTLEFT = 10; //左边
        const int HTRIGHT = 11;//右边
        const int HTTOP = 12;//上边
        const int HTTOPLEFT = 13;//左上
        const int HTTOPRIGHT = 14;//右上
        const int HTBOTTOM = 15;//下边
        const int HTBOTTOMLEFT = 16;//左下
        const int HTBOTTOMRIGHT = 17;//右下

        /// <summary>
        /// Only hit tests are changed, and only while CanSize is set: a pointer within 5 pixels of
        /// an edge reports that edge or corner, so Windows offers resizing there.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first and fills m.Result; the code below overwrites it only
            // near the border, so the interior keeps the default answer.
            base.WndProc(ref m);

            //窗体通过CanSize获得resize情况
            if (m.Msg == WM_NCHITTEST && CanSize == true)
            {
                // lParam packs the screen X in the low word and Y in the high word, each signed
                // (negative left of or above the primary monitor); it is converted to client
                // coordinates next.
                Point formPoint = new Point((short)m.LParam.ToInt64(), (short)(m.LParam.ToInt64() >> 16));
                //转换坐标
                formPoint = PointToClient(formPoint);
                //以下判断鼠标位置，改变鼠标的Cursor
                if (formPoint.X <= 5)
                {
                    // Left strip: its top and bottom 5 pixels become corners, the rest the left
                    // edge.
                    if (formPoint.Y <= 5)
                        m.Result = (IntPtr)HTTOPLEFT;
                    else if (formPoint.Y >= this.Height - 5)
                        m.Result = (IntPtr)HTBOTTOMLEFT;
                    else
                        m.Result = (IntPtr)HTLEFT;
                }
                else if (formPoint.X >= this.Width - 5)
                {
                    // Right strip, split the same way as the left.
                    if (formPoint.Y <= 5)
                        m.Result = (IntPtr)HTTOPRIGHT;
                    else if (formPoint.Y >= this.Height - 5)
                        m.Result = (IntPtr)HTBOTTOMRIGHT;
                    else
                        m.Result = (IntPtr)HTRIGHT;
                }
                else if (formPoint.Y <= 5)
                    m.Result = (IntPtr)HTTOP;
                else if (formPoint.Y >= this.Height - 5)
                    m.Result = (IntPtr)HTBOTTOM;


            }
        }
        /// <summary>
        /// 初始化两种样式模式 ，一个是用户区域 绘图的方式， 一个是双缓冲模式
        /// </summary>
        private void InitializeStyles()
        {
            // With these set, the form does all its drawing in its own paint handling and skips
            // separate background erasing.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Reparents the form to the window GetDesktopWindow returns, then copies IsTopMost into
        /// TopMost.
        /// </summary>
        protected void LockIntoDesktopTop()
        {

            IntPtr hWndDesktop = GetDesktopWindow();
            SetParent(this.Handle, hWndDesktop);
            TopMost = IsTopMost;
        }

        /// <summary>
        /// Reparents the form under the shell window found by class "Progman" and title "Program
        /// Manager".
        /// </summary>
        protected void LockIntoDesktopBottom()
        {
            IntPtr hWndManager = FindWindow("Progman", "Program Manager");
            SetParent(this.Handle, hWndManager);
        }

        /// <summary>
        /// The new extended style is exactly layered plus transparent, so mouse input passes
        /// through to whatever lies beneath.
        /// </summary>
        protected void Penetrate(IntPtr hdl)
        {

            uint oldStyle = GetWindowLong(hdl, GWL_EXSTYLE);
            SetWindowLong(hdl, GWL_EXSTYLE, WS_EX_LAYERED | WS_EX_TRANSPARENT);
        }

        /// <summary>
        /// 不活动穿透
        /// </summary>
        public bool MousePenetrate
        {
            get { return FIsPenetrate; }
            set
            {
                // Only true changes the window; false just sets the border style to None and
                // records the flag.
                if (value == true)
                {
                    Penetrate(this.Handle);
                }
                else
                {

                    FormBorderStyle = FormBorderStyle.None;
                }

                FIsPenetrate = value;
            }
        }

        public bool InDesktop
        {
            get
            {
                return FIsInDesktop;
            }
            set
            {
                // The parent depends on IsTopMost: the desktop window when top-most, otherwise the
                // Program Manager window.
                if (value == true)
                {
                    if (IsTopMost)
                    {
                        LockIntoDesktopTop();
                    }
                    else
                    {
                        LockIntoDesktopBottom();
                    }

                }
                else
                {
                    // If the form was in the desktop, clearing IsTopMost reruns InDesktop = true
                    // while the stored flag is still true, reparenting to Program Manager; the
                    // next line then moves it to the desktop window.
                    IsTopMost = false;
                    LockIntoDesktopTop();

                }
                // Written after the reparenting, so the nested calls through IsTopMost see the
                // previous value.
                FIsInDesktop = value;
            }
        }


        /// <summary>
        /// 独立而把win放在最上层
        /// </summary>
        public bool IsTopMost
        {
            get
            {
                return FIsTopMost;
            }
            set
            {
                // Setting true also forces InDesktop on, which, with FIsTopMost already stored,
                // picks LockIntoDesktopTop; that path does not call back into IsTopMost, so the
                // recursion ends there.
                if (value == true)
                {


                    this.TopMost = true;
                    FIsTopMost = value;

                    this.InDesktop = true;


                }
                else
                {
                    this.TopMost = false;

                    FIsTopMost = value;
                    // Clearing the flag re-applies InDesktop only when the form is already in the
                    // desktop, moving it to the Program Manager parent.
                    if (InDesktop)
                    {
                        this.InDesktop = true;
                    }
                }
            }
        }

        /// <summary>
        /// 透明度
        /// </summary>
        public virtual byte AlphaValue
        {
            get { return FAlphaValue; }
            set
            {
                FAlphaValue = value;
                // Each assignment re-renders the whole layered window, which the fade timers
                // trigger on every tick that changes the value.
                SetBits();
            }
        }
        /// <summary>
        /// 固定窗口位置
        /// </summary>
        public bool PosFixed
        {
            get { return FPosFixed; }
            set
            {
                FPosFixed = value;

            }
        }
        /// <summary>
        /// 固定窗口位置后 可以滑动窗口位置
        /// </summary>
        public bool Sliding
        {
            get { return FSliding; }
            set
            {
                FSliding = value;
            }
        }
        /// <summary>
        /// 鼠标经过是否变换透明度
        /// </summary>
        public bool AlphaValueChange
        {
            // Read when the pointer enters; false keeps ShowTimerUp off, so hovering does not
            // change opacity.
            get { return FAlphaValueChange; }
            set { FAlphaValueChange = value; }
        }

        /// <summary>
        /// 背景透明度
        /// </summary>
        public virtual byte BackAlphaValue
        {
            get { return FBackAlphaValue; }
            set
            {
                FBackAlphaValue = value;
                // Sets the alpha of the black fill drawn under BackgroundImage, so transparent
                // parts of the image show that much black.
                SetBits();
            }
        }
        /// <summary>
        /// Read by WndProc on every hit test, so a change takes effect immediately.
        /// </summary>
        public bool CanSize
        {
            get { return FCanSize; }
            set
            {
                FCanSize = value;
                
            }
        }



        /// <summary>
        /// Releases mouse capture and sends WM_SYSCOMMAND with SC_MOVE + HTCAPTION, so Windows
        /// moves the form as if its caption were dragged.
        /// </summary>
        private void BaseAlphaForm_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }


        /// <summary>
        /// 设置窗口位图位 
        /// </summary>
        public virtual void SetBits()
        {
            // Renders only when a BackgroundImage is set and the form is not closing; otherwise
            // the layered window is left as it was.
            if (this.BackgroundImage != null)
            {
                if (IsClosing == false)
                {
                    // A Bitmap created from a size alone is 32-bit ARGB, so the pixel-format check
                    // below passes for it; the image is drawn at its own size from the top-left
                    // and clipped to the form.
                    using (Bitmap oldimg = new Bitmap(this.Width, this.Height))
                    {
                        using (Graphics gg = Graphics.FromImage(oldimg))
                        {
                            gg.CompositingMode = CompositingMode.SourceOver;
                            gg.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            gg.PixelOffsetMode = PixelOffsetMode.HighQuality;
                            gg.SmoothingMode = SmoothingMode.HighQuality;
                            // Example: BackAlphaValue 0 leaves areas not covered by the image
                            // fully transparent, while 255 makes them solid black.
                            gg.Clear(Color.FromArgb(this.BackAlphaValue, 0, 0, 0));
                            gg.DrawImage(this.BackgroundImage, 0, 0);
                        }
                        if (!(Image.IsCanonicalPixelFormat(oldimg.PixelFormat) && Image.IsAlphaPixelFormat(oldimg.PixelFormat)))
                        {
                            throw new ApplicationException("图片必须是32位带Alhpa通道的图片。");
                        }
                        IntPtr oldBits = IntPtr.Zero;
                        IntPtr screenDC = Win32.GetDC(IntPtr.Zero);
                        IntPtr hBitmap = IntPtr.Zero;
                        IntPtr memDc = Win32.CreateCompatibleDC(screenDC);
                        try
                        {
                            Win32.Point topLoc = new Win32.Point(this.Left, this.Top);
                            Win32.Size bitMapSize = new Win32.Size(this.Width, this.Height);
                            Win32.BLENDFUNCTION blendFunc = new Win32.BLENDFUNCTION();
                            Win32.Point srcLoc = new Win32.Point(0, 0);

                            // GetHbitmap creates a GDI bitmap that has to be deleted; selecting it
                            // into the memory DC returns the previously selected object, which is
                            // kept for restoring.
                            hBitmap = oldimg.GetHbitmap(Color.FromArgb(0));
                            oldBits = Win32.SelectObject(memDc, hBitmap);

                            //Alpha属性配置
                            blendFunc.BlendOp = Win32.AC_SRC_OVER;
                            // Scales every pixel by AlphaValue on top of the per-pixel alpha that
                            // AC_SRC_ALPHA enables; for example, 128 shows the composed image at
                            // about half its own opacity.
                            blendFunc.SourceConstantAlpha = FAlphaValue;
                            blendFunc.AlphaFormat = Win32.AC_SRC_ALPHA;
                            blendFunc.BlendFlags = 0;
                            //重新创建层窗口
                            Win32.UpdateLayeredWindow(this.Handle, screenDC, ref topLoc, ref bitMapSize,
                                    memDc, ref srcLoc, 0, ref blendFunc, Win32.ULW_ALPHA);

                        }
                        finally
                        {
                            // The old object is selected back first, because GDI does not delete a
                            // bitmap that is still selected into a DC.
                            if (hBitmap != IntPtr.Zero)
                            {
                                Win32.SelectObject(memDc, oldBits);
                                Win32.DeleteObject(hBitmap);
                            }
                            // Both DCs are released on every path, including when a GDI call above
                            // throws.
                            Win32.ReleaseDC(IntPtr.Zero, screenDC);
                            Win32.DeleteDC(memDc);
                        }
                    }
                }
            }
        }
        #endregion

    }
}
