/*
 * Fills one employee's details view from two models: title, open break, shifts and notes come from
 * the JsonAlertEmployee, while the avatar and schedule text come from the JsonUIEmployee. Every
 * time shown goes through Utils.MinutesToTimeString, so it follows the stored time format.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for EmpDetails.xaml: one employee's shifts, open break and notes today.
    /// </summary>
    public partial class EmpDetails : UserControl
    {
        public EmpDetails()
        {
            InitializeComponent();
        }

        public void initialize(JsonAlertEmployee emp, JsonUIEmployee uiEmployee)
        {
            TitleTextBlock.Text = emp.Title;
            // The string is a file path or pack URI; the converter loads it, and a result that is
            // not an ImageSource leaves the image empty.
            AvatarImage.Source = new ImageSourceConverter().ConvertFromString(uiEmployee.AvatarImage) as ImageSource;
            ScheduleTextBlock.Text = uiEmployee.ScheduledString;
            BreakTextBlock.Text = emp.OpenBreak == null ? "Not on break" : "On break since " + Utils.MinutesToTimeString(emp.OpenBreak.StartTime);
            // An EndMinute of -1 marks an open shift. For example, start 540, end -1 and break 0
            // give "In 9:00 AM, still clocked in".
            ShiftsItemsControl.ItemsSource = emp.CurrentShiftArray.Select(shift => "In " + Utils.MinutesToTimeString(shift.StartMinute)
                + (shift.EndMinute > -1 ? ", out " + Utils.MinutesToTimeString(shift.EndMinute) : ", still clocked in")
                + (shift.BreakMnts > 0 ? ", " + shift.BreakMnts + " min break" : string.Empty)).ToList();
            // Notes whose "note" entry is null are skipped rather than shown as blank lines.
            NotesItemsControl.ItemsSource = emp.DayNote.Where(note => note["note"] != null).Select(note => note["note"].ToString()).ToList();
        }
    }
}
