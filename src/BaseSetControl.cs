using System.Windows;
using System.Windows.Controls;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 对应事件设置界面的基类
    /// </summary>
    public class BaseSetControl : UserControl
    {
        public BaseSetControl()
            : this(null)
        { }

        /// <summary>
        /// 构造一个设置窗口 ，是一个UserControl ，由WallpaperSetForm的panel1加载。
        /// 构造函数后
        /// 虚函数 void DataToForm() 初始化组件，
        /// 
        /// 成员变量
        /// bool _IsDataToForm 在虚函数void DataToForm() 完成前始终为false，可用于组件初始化事件的判断依据
        /// ProgramElement _Element 编辑的对象
        /// 
        /// </summary>
        /// <param name="Element">编辑的对象</param>
        public BaseSetControl(ProgramElement Element)
            : base()
        {
            this._Element = Element;
        }

        protected ProgramElement _Element;
        /// <summary>
        /// Subclasses set this flag while filling controls so their change handlers ignore events
        /// raised by that filling.
        /// </summary>
        protected bool _IsDataToForm = false;


        /// <summary>
        /// Override to copy _Element's values into the controls.
        /// </summary>
        protected virtual void DataToForm()
        {

        }



    }
}
