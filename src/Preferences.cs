/*
 * Holds the user's settings as one serializable object: autorun, wallpaper switching mode and
 * frequency, automatic update checks, and whether and how far the window turns transparent.
 * ComFun.LoadConfig reads AutoRun and AutoUpdate from the current user's instance at startup.
 */
using System;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 参数设置
    /// </summary>
    [Serializable]
	public class Preferences
	{
        /// <summary>
        /// 开机自动运行
        /// </summary>
        private bool _AutoRun = true;
        /// <summary>
        /// Defaults to true, so a new configuration turns autorun on. LoadConfig writes or removes
        /// the Run registry entry from this value on every load.
        /// </summary>
        public bool AutoRun
        {
            get
            {
                return this._AutoRun;
            }
            set
            {
                this._AutoRun = value;
            }
        }

        /// <summary>
        /// 切换模式
        /// </summary>
        private EnumSwitchingMode _SwitchingMode;
        /// <summary>
        /// Has no initializer, so a new instance starts at the enum's zero value.
        /// SwitchingFrequency below behaves the same way.
        /// </summary>
        public EnumSwitchingMode SwitchingMode
        {
            get
            {
                return this._SwitchingMode;
            }
            set
            {
                this._SwitchingMode = value;
            }
        }
  
        /// <summary>
        /// 切换频率
        /// </summary>
        private EnumSwitchingFrequency _SwitchingFrequency;
        public EnumSwitchingFrequency SwitchingFrequency
        {
            get
            {
                return this._SwitchingFrequency;
            }
            set
            {
                this._SwitchingFrequency = value;
            }
        }

        /// <summary>
        /// 自动更新
        /// </summary>
        private bool _AutoUpdate = true;
        /// <summary>
        /// Defaults to true. When set, LoadConfig queues an update check on the thread pool at
        /// startup.
        /// </summary>
        public bool AutoUpdate
        {
            get
            {
                return this._AutoUpdate;
            }
            set
            {
                this._AutoUpdate = value;
            }
        }

        /// <summary>
        /// 不运行时透明
        /// </summary>
        private bool _AlphaOnMouseLeave = true;
        public bool AlphaOnMouseLeave
        {
            get
            {
                return this._AlphaOnMouseLeave;
            }
            set
            {
                this._AlphaOnMouseLeave = value;
            }
        }
        
        /// <summary>
        /// 不运行时透明度
        /// </summary>
        private double _AlphaOfMouseLeave = 0.5;
        /// <summary>
        /// Defaults to 0.5. The setter stores any double without a range check.
        /// </summary>
        public double AlphaOfMouseLeave
        {
            get
            {
                return this._AlphaOfMouseLeave;
            }
            set
            {
                this._AlphaOfMouseLeave = value;
            }
        }

	}
}
