/*
 * A settings panel that keeps four text boxes (left, top, width, height) and a program element's
 * Location and Size in step in both directions. Typing in a box pushes the parsed values to the
 * element through SetProperty. Change notifications from the element push values back into the
 * boxes. While the boxes are filled from the element, _IsDataToForm is raised so that the
 * resulting TextChanged events are not sent back as edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucCalendarSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucCalendarSet : BaseSetControl
    {
        /// <summary>
        /// Without an element, no handlers are wired and the boxes are never filled.
        /// </summary>
        public ucCalendarSet()
            : this(null)
        { 
        
        }
        public ucCalendarSet(ProgramElement Element)
        {
            InitializeComponent();
            _Element = Element;
            if (_Element != null)
            {
                _Element.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_Element_PropertyChanged);
                edtTop.TextChanged += new TextChangedEventHandler(Location_TextChanged);
                edtLeft.TextChanged += new TextChangedEventHandler(Location_TextChanged);
                edtWidth.TextChanged += new TextChangedEventHandler(Size_TextChanged);
                edtHeight.TextChanged += new TextChangedEventHandler(Size_TextChanged);
                edtTop.KeyDown += new KeyEventHandler(TextKeyDown);
                edtLeft.KeyDown += new KeyEventHandler(TextKeyDown);
                edtWidth.KeyDown += new KeyEventHandler(TextKeyDown);
                edtHeight.KeyDown += new KeyEventHandler(TextKeyDown);
                this.Loaded += new RoutedEventHandler(ucCalendarSet_Loaded);
            }
        }

        void TextKeyDown(object sender, KeyEventArgs e)
        {
            ComFun.TextBox_KeyDown(sender, e);
        }

        void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // Both boxes are read together so the size pairs the current width and height;
                    // text that fails to parse, such as an empty box mid-edit, leaves the element
                    // unchanged.
                    System.Drawing.Size tmpSize = new System.Drawing.Size(int.Parse(edtWidth.Text), int.Parse(edtHeight.Text));
                    // This control is passed as the first argument, and _Element_PropertyChanged
                    // skips events whose sender is this control, so its own edits are not written
                    // back into the boxes being typed in.
                    _Element.SetProperty(this, "Size", tmpSize);
                }
                catch
                {
                }
            }
        }

        void Location_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // Left is X and top is Y; both are parsed together, just as width and height
                    // are.
                    System.Drawing.Point tmpPoint = new System.Drawing.Point(int.Parse(edtLeft.Text), int.Parse(edtTop.Text));
                    _Element.SetProperty(this, "Location", tmpPoint);
                }
                catch
                {
                }
            }
        }

        void ucCalendarSet_Loaded(object sender, RoutedEventArgs e)
        {
            DataToForm();
        }

        void _Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _IsDataToForm = true;
            // A Location or Size change refreshes only its own two boxes; any other property
            // triggers a full DataToForm.
            if (!sender.Equals(this))
            {
                switch (e.PropertyName)
                {
                    case "Location":
                        edtTop.Text = _Element.Location.Y.ToString();
                        edtLeft.Text = _Element.Location.X.ToString();
                        break;
                    case "Size":
                        edtWidth.Text = _Element.Size.Width.ToString();
                        edtHeight.Text = _Element.Size.Height.ToString();
                        break;
                    default:
                        DataToForm();
                        break;
                }
            }
            _IsDataToForm = false;
        }

        protected override void DataToForm()
        {
            base.DataToForm();
            _IsDataToForm = true;
            edtTop.Text = _Element.Location.Y.ToString();
            edtLeft.Text = _Element.Location.X.ToString();
            edtWidth.Text = _Element.Size.Width.ToString();
            edtHeight.Text = _Element.Size.Height.ToString();
            _IsDataToForm = false;
        }


    }
}
