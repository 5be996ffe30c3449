/*
 * Holds one serializable text style: a font, a colour and a display flag. The defaults are 9-point
 * 宋体 in white, hidden.
 */
using System;
using System.Drawing;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 字样：字体、颜色及是否显示
    /// </summary>
    [Serializable]
    public class FontStyle
    {
        /// <summary>
        /// Each instance starts with its own Font object, so two new FontStyle objects do not share
        /// the default font.
        /// </summary>
        private Font _Font = new Font("宋体", 9);
        /// <summary>
        /// 字体
        /// </summary>
        public Font Font
        {
            get { return _Font; }
            set { _Font = value; }
        }

        private Color _Color = Color.White;
        /// <summary>
        /// 颜色
        /// </summary>
        public Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        /// <summary>
        /// Defaults to false, so a new style stays hidden until Display is set.
        /// </summary>
        private bool _Display;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Display
        {
            get { return _Display; }
            set { _Display = value; }
        }
    }
}
