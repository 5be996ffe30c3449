/*
 * Plain serializable settings bag that describes a shadow effect: an on/off flag plus color,
 * radius, distance, angle, alpha and layer count. Each property reads and writes its backing field
 * directly, with no range checks and no change notification.
 */
using System;
using System.Drawing;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 阴影特效
    /// </summary>
    [Serializable]
    public class Shadow
    {
        #region 成员变量
        private Color color = Color.Black;
        private int radius = 3;
        private int distance = 3;
        private double angle = 45;
        /// <summary>
        /// The byte type limits alpha to 0–255, and the default 255 is the byte maximum.
        /// </summary>
        private byte alpha = 255;
        private byte layers = 1;
        /// <summary>
        /// Starts false, while the other fields already hold their defaults (black, 3, 3, 45, 255,
        /// 1).
        /// </summary>
        bool _Enabled = false;
        #endregion

        #region 属性
        public bool Enabled
        {
            get { return _Enabled; }
            set { this._Enabled = value; }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public int Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }

        public int Distance
        {
            get { return this.distance; }
            set { this.distance = value; }
        }

        public double Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }

        public byte Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }
        public byte Layers
        {
            get { return this.layers; }
            set { this.layers = value; }
        }

        #endregion 属性定义
    }
}
