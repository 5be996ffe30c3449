/*
 * Settings panel that shows a ProgramInfo's name, author and description in three text boxes and
 * writes every edit straight back to that object. The form is filled on Loaded, and only after
 * that are the TextChanged handlers attached, so filling the boxes does not write the same values
 * back.
 */
using System.Windows;
using System.Windows.Controls;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucProgramInfoSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucProgramInfoSet : BaseSetControl
    {
        private ProgramInfo _ProgramInfo;
        public ucProgramInfoSet(ProgramInfo Pro)
            : base()
        {
            InitializeComponent();
            _ProgramInfo = Pro;
            this.Loaded += new RoutedEventHandler(ucProgramInfoSet_Loaded);
        }

        void ucProgramInfoSet_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataToForm();
            edtName.TextChanged += new TextChangedEventHandler(edtName_TextChanged);
            edtAuthor.TextChanged += new TextChangedEventHandler(edtAuthor_TextChanged);
            edtDescription.TextChanged += new TextChangedEventHandler(edtDescription_TextChanged);
        }
        /// <summary>
        /// Each change assigns the whole current text without trimming or validation, so clearing a
        /// box stores an empty string.
        /// </summary>
        void edtDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            _ProgramInfo.Description = edtDescription.Text;
        }

        void edtAuthor_TextChanged(object sender, TextChangedEventArgs e)
        {
            _ProgramInfo.Author = edtAuthor.Text;
        }

        void edtName_TextChanged(object sender, TextChangedEventArgs e)
        {
            _ProgramInfo.Name = edtName.Text;
        }
        
        protected override void DataToForm()
        {
            edtName.Text = _ProgramInfo.Name;
            edtAuthor.Text = _ProgramInfo.Author;
            edtDescription.Text = _ProgramInfo.Description;
        }
    }
}
