namespace WallPaperCalendar3
{
    // PLACEHOLDER (issue 6 replaces it)
    public class ucSystemSet : System.Windows.Controls.UserControl
    {
    }
}
