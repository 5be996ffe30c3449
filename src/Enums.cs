/*
 * Declares the enumerations for display and behaviour choices. Several of them are converted
 * directly to and from combo box SelectedIndex values, so the member order must match the item
 * order of those combo boxes. Reordering or inserting members silently changes what each item
 * selects.
 */
namespace WallPaperCalendar3
{
    /// <summary>
    /// 星期显示样式（顺序与ucverticalcalendarset.xaml中cmbWeekShowStyle的选项一致）
    /// </summary>
    public enum EnumWeekStyle
    {
        Chinese,
        CnZy,
        Cn,
        En,
        English
    }

    /// <summary>
    /// 一周的第一天
    /// </summary>
    public enum EnumWeekOrder
    {
        /// <summary>
        /// Sunday = 0 matches DayOfWeek.Sunday and index 0 of the week-name arrays in
        /// ChineseCalendarInfo. Monday = 1 and Saturday = 2 are positions, not DayOfWeek values.
        /// </summary>
        Sunday,
        Monday,
        Saturday
    }

    /// <summary>
    /// 今日标记样式
    /// </summary>
    public enum EnumTodayStyle
    {
        Highlight,
        Circle
    }

    /// <summary>
    /// 纵向月历显示区域
    /// </summary>
    public enum EnumDisplayArea
    {
        OneWeek,
        OneMonth,
        NearDays
    }

    /// <summary>
    /// 切换模式
    /// </summary>
    public enum EnumSwitchingMode
    {
        /// <summary>
        /// ucSystemSet casts cmbSwitchingMode.SelectedIndex straight to this type, so the first
        /// combo item gives Order (0) and the second gives Random (1).
        /// </summary>
        Order,
        Random
    }

    /// <summary>
    /// 切换频率
    /// </summary>
    public enum EnumSwitchingFrequency
    {
        /// <summary>
        /// None = 0 is also the value of an unset field of this type, and ucSystemSet maps
        /// cmbSwitchingFrequency.SelectedIndex onto these values one to one.
        /// </summary>
        None,
        EveryDay,
        EveryWeek,
        EveryMonth
    }

    /// <summary>
    /// 运行模式
    /// </summary>
    public enum EnumRunMode
    {
    }

    /// <summary>
    /// 查看模式
    /// </summary>
    public enum EnumViewMode
    {
    }

    /// <summary>
    /// 壁纸样式
    /// </summary>
    public enum EnumWallpaperStyle
    {
        Tensile,
        KeepSize,
        KeepProportion
    }

    /// <summary>
    /// 保持大小时的对齐方式（顺序与ucWallpaperSet.xaml中cmbKeepSize的选项一致）
    /// </summary>
    public enum EnumWallpaperAlignment
    {
        /// <summary>
        /// LeftTop = 0 through RightBottom = 8 read a 3x3 grid row by row, so value / 3 is the row
        /// and value % 3 is the column. For example, Center = 4 gives row 1, column 1.
        /// </summary>
        LeftTop,
        Top,
        RightTop,
        Left,
        Center,
        Right,
        LeftBottom,
        Bottom,
        RightBottom,
        Spelling
    }

    /// <summary>
    /// 保持比例时的对齐方式（顺序与ucWallpaperSet.xaml中cmbKeepProportion的选项一致）
    /// </summary>
    public enum EnumWallpaperAlignmentGeometric
    {
        /// <summary>
        /// Values 0–2 match the width and values 3–5 match the height, so value / 3 picks the
        /// fitted side and value % 3 the alignment on the other axis. For example,
        /// HieghtEqualAndRight = 5 gives 1 and 2.
        /// </summary>
        WidthEqualAndTop,
        WidthEqualAndCenter,
        WidthEqualAndBottom,
        HieghtEqualAndLeft,
        HieghtEqualAndCenter,
        HieghtEqualAndRight
    }

    /// <summary>
    /// 管理窗口当前模块
    /// </summary>
    public enum EnumCurModule
    {
        WallPaperManage,
        FestivalManage,
        SystemSet
    }
}
