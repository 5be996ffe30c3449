/*
 * Holds the wallpaper calendar's shared static state and constants, and runs its borderless
 * management window. ComVar exposes paths, registry key names, screen size, user configuration
 * objects and lazily created preview windows. frmManage reads and writes ComVar.CurUserPrograms
 * for its position, size and fade preferences. The window switches between three panels by calling
 * Initialize and then one of the Into methods. It fades its Main element on mouse enter and leave
 * with two cached storyboards, and answers WM_NCHITTEST in a window hook so the borderless frame
 * can be resized from its edges and corners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;

namespace WallPaperCalendar3 {
	/// <summary>
	/// Static holder of application-wide values. Readonly fields are set once during type
	/// initialization; the rest are plain mutable statics shared by every window.
	/// </summary>
	public class ComVar {

		#region 属性定义

		/// <summary>
		/// Pixel width of the primary screen's full bounds, fixed when ComVar is first touched.
		/// </summary>
		public static readonly int DeskTopWidth;//桌面宽度

		public static readonly int DeskTopHeight;//桌面高度

		/// <summary>
		/// Working folder under the user's documents folder, ending in a backslash. Each read
		/// rebuilds the string and creates the folder if it is missing.
		/// </summary>
		public static string WallPaperPath {//工作目录
			get {
				string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\壁纸月历\\";
				if (!Directory.Exists(path)) {
					Directory.CreateDirectory(path);
				}
				return path;
			}
		}

		//月历背景文件名
		public static readonly string MonthCanderFileName = System.Windows.Forms.Application.StartupPath + "\\MonthCander.sdt";

		//用户配置文件名
		public static readonly string NewMonthCanderFileName = System.IO.Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath.ToLower(), "cfg");

		public static readonly string CurUserName = Environment.UserName;//当前用户名

		/// <summary>
		/// Evaluating this initializer reads WallPaperPath, so the working folder is created as a
		/// side effect of ComVar's type initialization.
		/// </summary>
		public static readonly string TmpWallPaper = WallPaperPath + "\\MyWallPaperTmp.bmp";//临时壁纸文件名

		public static readonly string NewWallPaper = WallPaperPath + "\\MyWallPaperNew.bmp";//新壁纸文件名

		//壁纸注册表路径
		public static readonly string RegPath = "HKEY_CURRENT_USER\\Control Panel\\Desktop";

		//转换壁纸键
		public static readonly string RegConvertedWallpaper = "ConvertedWallpaper";

		//原始壁纸键
		public static readonly string RegOriginalWallpaper = "OriginalWallpaper";

		//壁纸键
		public static readonly string RegWallpaper = "Wallpaper";

		//转换壁纸键值
		public static string RegConvertedWallpaperFileName = "";

		//原始壁纸键值
		public static string RegOriginalWallpaperFileName = "";

		//壁纸键值
		public static string RegWallpaperFileName = "";

		//当前主题文件
		public static readonly string ThemeFile = WallPaperPath + "\\壁纸月历.theme";

		//当前主题注册表路径
		public static readonly string ThemeRegPath = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes";

		//当前主题键
		public static readonly string CurrentTheme = "CurrentTheme";

		//主题文件目录
		public static readonly string ThemeFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Microsoft\\Windows\\Themes";

		//开机自动运行注册表路径（HKEY_CURRENT_USER 下）
		public static readonly string RunRegPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";

		/// <summary>
		/// 全体用户配置
		/// </summary>
		public static ProgramsGroup AllUserPrograms = null;

		/// <summary>
		/// 当前用户配置
		/// </summary>
		public static Programs CurUserPrograms = null;

		/// <summary>
		/// 系统逻辑配置
		/// </summary>
		private static Programs _SystemPrograms = null;

		/// <summary>
		/// Mutable string that starts out empty.
		/// </summary>
		public static string CurWallpaper = "";//当前壁纸

		/// <summary>
		/// Loads the system configuration through ComFun.GetSystemPrograms on first read and
		/// returns the same object afterwards. If that call yields null, the next read calls it
		/// again.
		/// </summary>
		public static Programs SystemPrograms {
			get {
				if (_SystemPrograms == null) {
					_SystemPrograms = ComFun.GetSystemPrograms();
				}
				return _SystemPrograms;
			}
		}

		public static bool ForceRebuildWallPaper = false;//是否强制重新生成壁纸

		/// <summary>
		/// Backing fields for the three preview windows. Each window is created on first access to
		/// its property and then reused, so every caller shares one instance per preview kind.
		/// </summary>
		private static frmPreview _CalendarPreview = null;

		private static frmPreview _FestivalPhrasePreview = null;

		private static frmPreview _MoodPhrasePreview = null;
		#endregion

		#region 构造函数

		/// <summary>
		/// Static constructor. It runs after all the static field initializers above, so the screen
		/// size is read after the path fields have already been built.
		/// </summary>
		static ComVar() {
			//桌面分辨率
			DeskTopWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
			DeskTopHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
		}
		#endregion

		#region 方法

		/// <summary>
		/// 日历预览
		/// </summary>
		public static frmPreview CalendarPreview {
			get {
				if (_CalendarPreview == null) {
					_CalendarPreview = new frmPreview();
				}
				return _CalendarPreview;
			}
		}

		/// <summary>
		/// 节日语句预览
		/// </summary>
		public static frmPreview FestivalPhrasePreview {
			get {
				if (_FestivalPhrasePreview == null) {
					_FestivalPhrasePreview = new frmPreview();
				}
				return _FestivalPhrasePreview;
			}
		}

		/// <summary>
		/// 心情语句预览
		/// </summary>
		public static frmPreview MoodPhrasePreview {
			get {
				if (_MoodPhrasePreview == null) {
					_MoodPhrasePreview = new frmPreview();
				}
				return _MoodPhrasePreview;
			}
		}
		#endregion

		#region 农历相关

		private static Dictionary<int, int> _MaxDayOfMonth = null;

		/// <summary>
		/// Maps month numbers 1 to 12 to their day counts, with February given as 28. The
		/// dictionary is built on first read and the same instance is returned afterwards, so a
		/// caller that changes it affects all later readers. Looking up 0 or 13 through the indexer
		/// throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<int, int> MaxDayOfMonth {
			get {
				if (_MaxDayOfMonth == null) {
					_MaxDayOfMonth = new Dictionary<int, int>();
					_MaxDayOfMonth.Add(1, 31);
					_MaxDayOfMonth.Add(2, 28);
					_MaxDayOfMonth.Add(3, 31);
					_MaxDayOfMonth.Add(4, 30);
					_MaxDayOfMonth.Add(5, 31);
					_MaxDayOfMonth.Add(6, 30);
					_MaxDayOfMonth.Add(7, 31);
					_MaxDayOfMonth.Add(8, 31);
					_MaxDayOfMonth.Add(9, 30);
					_MaxDayOfMonth.Add(10, 31);
					_MaxDayOfMonth.Add(11, 30);
					_MaxDayOfMonth.Add(12, 31);
				}
				return _MaxDayOfMonth;
			}
		}
		#endregion

	}

	/// <summary>
	/// Constant codes and message texts. Being const, their values are compiled into every place
	/// that uses them.
	/// </summary>
	public class ComDef {

		#region 字符代码

		/// <summary>
		/// 该方案只有一个方案
		/// </summary>
		public const string OneProgram = ".Pro";

		/// <summary>
		/// 该方案可以替换的多方案
		/// </summary>
		public const string MorePrograms = ".Prs";

		/// <summary>
		/// 该方案可以替换的节日组
		/// </summary>
		public const string FestivalsGroup = ".fg";
		#endregion

		#region 字符常量
		/// <summary>
		/// 写注册表、快捷方式时提示
		/// </summary>
		public const string CannotWrite = "    由于您的系统或杀毒软件的默认安全设置，\r\n导致本程序无法设置为开机自动运行，也就无法\r\n在开机的时候将月历日期更新为当天。为获得预\r\n期效果，请修改安全设置，将本软件设置为“信\r\n任的程序”。";

		/// <summary>
		/// 删除注册表、快捷方式时提示
		/// </summary>
		public const string CannotDel = "    由于您的系统或杀毒软件的默认安全设置，\r\n导致本程序无法取消开机自动运行。为完全停止\r\n运行本程序，请修改相关安全设置。";
		#endregion

	}

	/// <summary>
	/// frmManage.xaml 的交互逻辑
	/// </summary>
	public partial class frmManage : Window {

		/// <summary>
		/// Side length of the square corner zones, in the same units as Left and Top, that WndProc
		/// reports as diagonal resize areas.
		/// </summary>
		private  int agWidth = 12;
		/// <summary>
		/// Depths of the edge strips used for straight resizing. The right and bottom strips are
		/// twice as deep as the top and left ones.
		/// </summary>
		private  int bThicknessTop = 5;
		private  int bThicknessBottom = 10;
		private  int bThicknessLeft = 5;
		private  int bThicknessRight = 10;
		/// <summary>
		/// Reused by WndProc to hold the cursor position decoded from each hit-test message.
		/// </summary>
		Point mousePoint = new Point();
		private const int WM_NCHITTEST = 0x84;
		/// <summary>
		/// Remembers which of the three panels the Into methods last showed.
		/// </summary>
		EnumCurModule _CurModule = default(EnumCurModule);

		/// <summary>
		/// ComVar.CurUserPrograms must already be assigned before construction, since the saved
		/// position and size are read from it right after InitializeComponent.
		/// </summary>
		public frmManage() {
			this.InitializeComponent();
			Left = ComVar.CurUserPrograms.FormLocation.X;
			Top = ComVar.CurUserPrograms.FormLocation.Y;
			Width = ComVar.CurUserPrograms.FormSize.Width;
			Height = ComVar.CurUserPrograms.FormSize.Height;
			btnMin.MouseLeftButtonDown += new MouseButtonEventHandler(btnMin_MouseLeftButtonDown);
			btnClose.MouseLeftButtonDown += new MouseButtonEventHandler(btnClose_MouseLeftButtonDown);
			MainHeader.MouseLeftButtonDown += new MouseButtonEventHandler(MainHeader_MouseLeftButtonDown);
			WallPaperManageHeader.MouseLeftButtonDown += new MouseButtonEventHandler(WallPaperManageHeader_MouseLeftButtonDown);
			FestivalManageHeader.MouseLeftButtonDown += new MouseButtonEventHandler(FestivalManageHeader_MouseLeftButtonDown);
			SystemSetHeader.MouseLeftButtonDown += new MouseButtonEventHandler(SystemSetHeader_MouseLeftButtonDown);
			btnMin.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter12);
			btnMin.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave12);
			btnClose.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter12);
			btnClose.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave12);
			btnHome.MouseLeftButtonDown += new MouseButtonEventHandler(btnHome_MouseLeftButtonDown);
			btnHelp.MouseLeftButtonDown += new MouseButtonEventHandler(btnHelp_MouseLeftButtonDown);
			btnHome.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
			btnHome.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);
			btnHelp.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
			btnHelp.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);
			// The wallpaper panel is the one shown when the window opens.
			IntoWallPaperManage();//进入壁纸管理
			WallPaperManageText.MouseEnter += new MouseEventHandler(WallPaperManageText_MouseEnter);
			WallPaperManageText.MouseLeave += new MouseEventHandler(WallPaperManageText_MouseLeave);
			FestivalManageText.MouseEnter += new MouseEventHandler(FestivalManageText_MouseEnter);
			FestivalManageText.MouseLeave += new MouseEventHandler(FestivalManageText_MouseLeave);
			SystemSetText.MouseEnter += new MouseEventHandler(SystemSetText_MouseEnter);
			SystemSetText.MouseLeave += new MouseEventHandler(SystemSetText_MouseLeave);
			// The location and size handlers are attached only after the saved geometry has been
			// applied, so restoring it above does not write the same values back into the
			// configuration.
			this.LocationChanged += new EventHandler(frmManage_LocationChanged);
			SizeChanged += new SizeChangedEventHandler(frmManage_SizeChanged);
			MouseEnter += new MouseEventHandler(frmManage_MouseEnter);
			MouseLeave += new MouseEventHandler(frmManage_MouseLeave);
		}

		/// <summary>
		/// 窗体大小调整时重新计算坐标
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void frmManage_SizeChanged(object sender, SizeChangedEventArgs e) {
			// Keeps the stored size in step with every resize, including those started from the
			// edge zones in WndProc, so the next window opens at this size.
			ComVar.CurUserPrograms.FormSize = new Size(Width, Height);
		}

		/// <summary>
		/// Cached fade-in storyboard, built on first use of StoryMouseEnter.
		/// </summary>
		Storyboard _storyMouseEnter = default(Storyboard);

		/// <summary>
		/// 创建鼠标移入显示动画
		/// </summary>
		private Storyboard StoryMouseEnter {
			// Builds one key-frame animation that takes Main's Opacity from its current value to 1
			// over 500 ms. It targets Main by name, so Begin must receive this window as the
			// containing object to resolve that name.
			get {
				if (_storyMouseEnter == null) {
					_storyMouseEnter = new Storyboard();
					DoubleAnimationUsingKeyFrames doubleAnimation1 = new DoubleAnimationUsingKeyFrames();
					SplineDoubleKeyFrame splineDoubleKeyFrame1 = new SplineDoubleKeyFrame();
					splineDoubleKeyFrame1.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 500));
					splineDoubleKeyFrame1.Value = 1;
					doubleAnimation1.KeyFrames.Add(splineDoubleKeyFrame1);
					doubleAnimation1.BeginTime = new TimeSpan(0, 0, 0);
					Storyboard.SetTargetName(doubleAnimation1, this.Main.Name);
					Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath(Grid.OpacityProperty));
					this._storyMouseEnter.Children.Add(doubleAnimation1);
				}
				return _storyMouseEnter;
			}
		}

		Storyboard _storyMouseLeave = null;

		/// <summary>
		/// 创建鼠标移开淡出动画
		/// </summary>
		private Storyboard StoryMouseLeave {
			// Same shape as the fade-in, but it reaches the leave opacity over 2 seconds. The 0.2
			// here is only the initial target and is overwritten by SetAlphaValue before each use.
			get {
				if (_storyMouseLeave == null) {
					_storyMouseLeave = new Storyboard();
					DoubleAnimationUsingKeyFrames doubleAnimation1 = new DoubleAnimationUsingKeyFrames();
					SplineDoubleKeyFrame splineDoubleKeyFrame1 = new SplineDoubleKeyFrame();
					splineDoubleKeyFrame1.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 2));
					splineDoubleKeyFrame1.Value = 0.2;
					doubleAnimation1.KeyFrames.Add(splineDoubleKeyFrame1);
					doubleAnimation1.BeginTime = new TimeSpan(0, 0, 0);
					Storyboard.SetTargetName(doubleAnimation1, this.Main.Name);
					Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath(Grid.OpacityProperty));
					_storyMouseLeave.Children.Add(doubleAnimation1);
				}
				return _storyMouseLeave;
			}
		}

		/// <summary>
		/// 设置鼠标离开时的透明度。
		/// </summary>
		/// <param name="NewValue">透明度百分比。NewValue选值范围(0.1,1.0)。小于0.1按0.1计。</param>
		private void SetAlphaValue(double NewValue) {
			// A value of 0.05 becomes 0.1, while 0.6 passes through unchanged.
			if (NewValue < 0.1) {
				NewValue = 0.1;
			}
			// Reaches into the cached fade-out storyboard and changes the value of its single key
			// frame, so the next Begin fades to the new opacity.
			DoubleAnimationUsingKeyFrames doubleAnimation1 = StoryMouseLeave.Children[0] as DoubleAnimationUsingKeyFrames;
			SplineDoubleKeyFrame splineDoubleKeyFrame1 = doubleAnimation1.KeyFrames[0] as SplineDoubleKeyFrame;
			splineDoubleKeyFrame1.Value = NewValue;
		}

		/// <summary>
		/// 鼠标离开时，调用淡出动画。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void frmManage_MouseLeave(object sender, MouseEventArgs e) {
			// The preferred opacity is copied in on every leave, even while fading is off, so a
			// changed preference applies from the next leave onward.
			SetAlphaValue(ComVar.CurUserPrograms.Preferences.AlphaOfMouseLeave);
			if (ComVar.CurUserPrograms.Preferences.AlphaOnMouseLeave) {
				// The fade-in is stopped first so the two animations do not both drive Opacity.
				// The fade-out then starts from whatever value the fade-in had reached.
				this.StoryMouseEnter.Stop(this);
				this.StoryMouseLeave.Begin(this);
			}
		}

		/// <summary>
		/// 鼠标移入时结束淡出动画，调用淡入。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void frmManage_MouseEnter(object sender, MouseEventArgs e) {
			// When fading is off no animation runs, and Opacity stays at whatever value it last
			// had.
			if (ComVar.CurUserPrograms.Preferences.AlphaOnMouseLeave) {
				this.StoryMouseLeave.Stop(this);
				this.StoryMouseEnter.Begin(this);
			}
		}

		/// <summary>
		/// 窗体位置变化时重新计算坐标
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void frmManage_LocationChanged(object sender, EventArgs e) {
			// Stores the new position in the user configuration on every move, including moves
			// made by DragMove from the header.
			ComVar.CurUserPrograms.FormLocation = new Point(Left, Top);
		}

		/// <summary>
		/// 鼠标离开“系统设置”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SystemSetText_MouseLeave(object sender, MouseEventArgs e) {
			// Hover highlight for the tab labels: the backdrop element goes to half opacity on
			// enter and back to invisible on leave. The other two tab labels below follow the same
			// pattern.
			SystemSetHeaderBack.Opacity = 0;
		}

		/// <summary>
		/// 鼠标进入“系统设置”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SystemSetText_MouseEnter(object sender, MouseEventArgs e) {
			SystemSetHeaderBack.Opacity = 0.5;
		}

		/// <summary>
		/// 鼠标离开“节日管理”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void FestivalManageText_MouseLeave(object sender, MouseEventArgs e) {
			FestivalManageHeaderBack.Opacity = 0;
		}

		/// <summary>
		/// 鼠标进入“节日管理”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void FestivalManageText_MouseEnter(object sender, MouseEventArgs e) {
			FestivalManageHeaderBack.Opacity = 0.5;
		}

		/// <summary>
		/// 鼠标离开“壁纸管理”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void WallPaperManageText_MouseLeave(object sender, MouseEventArgs e) {
			WallPaperManageHeaderBack.Opacity = 0;
		}

		/// <summary>
		/// 鼠标进入“壁纸管理”
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void WallPaperManageText_MouseEnter(object sender, MouseEventArgs e) {
			WallPaperManageHeaderBack.Opacity = 0.5;
		}

		/// <summary>
		/// 帮助按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnHelp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
		}

		/// <summary>
		/// 官方网站按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnHome_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			string strWebSite = "http://wallpaper-calendar.example/";
			// Hands the address to the shell, which opens it with the default handler for that
			// kind of address.
			Process.Start(strWebSite);
		}

		/// <summary>
		/// 响应点击系统设置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SystemSetHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			IntoSystemSet();
		}

		/// <summary>
		/// 响应点击节日管理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void FestivalManageHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			IntoFestivalManage();
		}

		/// <summary>
		/// 响应点击壁纸管理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void WallPaperManageHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			IntoWallPaperManage();
		}

		/// <summary>
		/// 退出
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// Acting only when ClickCount is 1 makes the second press of a double click do
			// nothing.
			if (e.ClickCount == 1) {
				this.Close();
			}
		}

		/// <summary>
		/// 最小化窗体
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (e.ClickCount == 1) {
				this.WindowState = WindowState.Minimized;
			}
		}

		/// <summary>
		/// 移动窗体
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void MainHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// DragMove must be called while the left button is held down, which is why it runs
			// from the press handler. The second press of a double click is ignored.
			if (e.ClickCount == 1) {
				this.DragMove();
			}
		}

		/// <summary>
		/// Resets all three tabs to the unselected look: transparent header, height 18 and white
		/// text, with every panel collapsed. Each Into method calls this first, then gives one tab
		/// a white background, height 20 and black text and shows its panel.
		/// </summary>
		private void Initialize() {
			WallPaperManageHeader.Background = new SolidColorBrush(Colors.Transparent);
			FestivalManageHeader.Background = new SolidColorBrush(Colors.Transparent);
			SystemSetHeader.Background = new SolidColorBrush(Colors.Transparent);
			WallPaperManageHeader.Height = 18;
			FestivalManageHeader.Height = 18;
			SystemSetHeader.Height = 18;
			WallPaperManageText.Foreground = new SolidColorBrush(Colors.White);
			FestivalManageText.Foreground = new SolidColorBrush(Colors.White);
			SystemSetText.Foreground = new SolidColorBrush(Colors.White);
			WallPaperManage.Visibility = Visibility.Collapsed;
			FestivalManage.Visibility = Visibility.Collapsed;
			SystemSet.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// 切换到壁纸设置
		/// </summary>
		public void IntoWallPaperManage() {
			Initialize();
			WallPaperManageHeader.Background = new SolidColorBrush(Colors.White);
			WallPaperManageHeader.Height = 20;
			WallPaperManageText.Foreground = new SolidColorBrush(Colors.Black);
			WallPaperManage.Visibility = Visibility.Visible;
			// The wallpaper panel is always sent back to its list view on entry. The other two
			// Into methods do this only when it is previewing.
			WallPaperManage.ReturnToList();
			_CurModule = EnumCurModule.WallPaperManage;
		}

		/// <summary>
		/// 切换到节日设置
		/// </summary>
		public void IntoFestivalManage() {
			// Leaving for another panel ends any running wallpaper preview before the wallpaper
			// panel is hidden.
			if (WallPaperManage.IsPreviewing) {
				WallPaperManage.ReturnToList();
			}
			Initialize();
			FestivalManageHeader.Background = new SolidColorBrush(Colors.White);
			FestivalManageHeader.Height = 20;
			FestivalManageText.Foreground = new SolidColorBrush(Colors.Black);
			FestivalManage.Visibility = Visibility.Visible;
			_CurModule = EnumCurModule.FestivalManage;
		}

		/// <summary>
		/// 切换到系统设置
		/// </summary>
		public void IntoSystemSet() {
			if (WallPaperManage.IsPreviewing) {
				WallPaperManage.ReturnToList();
			}
			Initialize();
			SystemSetHeader.Background = new SolidColorBrush(Colors.White);
			SystemSetHeader.Height = 20;
			SystemSetText.Foreground = new SolidColorBrush(Colors.Black);
			SystemSet.Visibility = Visibility.Visible;
			_CurModule = EnumCurModule.SystemSet;
		}

		/// <summary>
		/// 重写关闭事件，关闭前退出预览。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			// Ends the preview before base.OnClosing raises Closing, so the preview is left even
			// when a Closing handler cancels the close.
			if (WallPaperManage.IsPreviewing) {
				WallPaperManage.ReturnToList();
			}
			base.OnClosing(e);
		}

		/// <summary>
		/// 绑定钩子函数
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSourceInitialized(EventArgs e) {
			// The native window handle exists only from this point, so the hook is attached here
			// and not in the constructor. Without an HwndSource the window keeps the default
			// hit-testing.
			base.OnSourceInitialized(e);
			HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
			if (source != null) {
				source.AddHook(WndProc);
			}
		}

		/// <summary>
		/// 窗体可拉伸
		/// </summary>
		/// <param name="hwnd"></param>
		/// <param name="msg"></param>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		/// <param name="handled"></param>
		/// <returns></returns>
		protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam,
															IntPtr lParam, ref bool handled) {
			{
				// Only WM_NCHITTEST is handled here. Every other message returns zero with handled
				// left false, so WPF processes it normally.
				switch (msg) {
					case WM_NCHITTEST:
						// lParam packs the cursor's screen position, with X in the low 16 bits and
						// Y in the high 16 bits. Casting each to short keeps coordinates negative
						// on monitors to the left of or above the primary one.
						mousePoint.X = (short)(lParam.ToInt64() & 0x0000ffff);
						mousePoint.Y = (short)((lParam.ToInt64() >> 16) & 0x0000ffff);
						// Corners are tested before edges so that a point near a corner resizes
						// diagonally. With Left = 100 and Top = 100, a cursor at (105, 108) is
						// within 12 of both edges and returns HTTOPLEFT (13).
						if (mousePoint.Y - this.Top <= this.agWidth && mousePoint.X - this.Left <= this.agWidth) {
							handled = true;
							return new IntPtr(13);
						}
						// Bottom-left corner, HTBOTTOMLEFT (16): within 12 of the bottom edge,
						// measured using ActualHeight, and within 12 of the left edge.
						if (this.ActualHeight + this.Top - mousePoint.Y <= agWidth && mousePoint.X - Left <= agWidth) {
							handled = true;
							return new IntPtr(16);
						}
						// Top-right corner, HTTOPRIGHT (14), with the right edge measured using
						// ActualWidth.
						if (mousePoint.Y - this.Top <= agWidth && this.ActualWidth + this.Left - mousePoint.X <= agWidth) {
							handled = true;
							return new IntPtr(14);
						}
						// Bottom-right corner, HTBOTTOMRIGHT (17).
						if (this.ActualWidth + this.Left - mousePoint.X <= agWidth && ActualHeight + Top - mousePoint.Y <= agWidth) {
							handled = true;
							return new IntPtr(17);
						}
						// The left strip (5 px) gives HTLEFT (10) and the right strip (10 px) gives
						// HTRIGHT (11). Outside them, the top 5 px give HTTOP (12) and the bottom
						// 10 px give HTBOTTOM (15). With Top = 100, a Y of 104 hits the top edge.
						if (mousePoint.X - Left <= bThicknessLeft || ActualWidth + Left - mousePoint.X <= bThicknessRight) {
							handled = true;
							return new IntPtr(mousePoint.X - Left <= bThicknessLeft ? 10 : 11);
						} else {
							if (mousePoint.Y - this.Top <= bThicknessTop) {
								handled = true;
								return new IntPtr(12);
							}
							if (ActualHeight + Top - mousePoint.Y <= bThicknessBottom) {
								handled = true;
								return new IntPtr(15);
							}
						}
						// A point in none of the zones falls through with handled still false, so
						// the default hit-test result applies and the header and controls keep
						// receiving clicks.
						break;
				}
				return IntPtr.Zero;
			}
		}
	}
}
