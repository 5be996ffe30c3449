/*
 * A serializable record of one scheme's name, description, author and creation time, each a plain
 * get/set over a field with a default. It can also hand out a settings control that edits this
 * same instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 程序信息类
    /// 保存与程序有关的信息
    /// </summary>
    [Serializable]
    public class ProgramInfo
    {
        private string _Name = "新方案";
        /// <summary>
        /// 程序名
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description = "";
        /// <summary>
        /// 程序描述
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _Author = "ZensaTec";
        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get { return _Author; }
            set { _Author = value; }
        }

        /// <summary>
        /// Defaults to the moment the object is constructed.
        /// </summary>
        private DateTime _CreateTime = DateTime.Now;
        public DateTime CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; }
        }



        /// <summary>
        /// Each call builds a new ucProgramInfoSet bound to this instance, so edits made in that
        /// control land here.
        /// </summary>
        public BaseSetControl GetSetControl()
        {

            return new ucProgramInfoSet(this);

        }
    }
}
