namespace WallPaperCalendar3
{
    // PLACEHOLDER (issue 5 replaces it)
    public class ucFestivalItem : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Image btnEdit;
        internal System.Windows.Controls.Image btnDelete;
        public Festival CurFestival;
        public ucFestivalItem(Festival Data, bool IsSystem) { }
        public void Activate() { }
        public void UnActivate() { }
    }
}
