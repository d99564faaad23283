/*
 * Lists every cached employee whose title contains the search text, sorted by title, each with a
 * flag telling whether the fingerprint cache holds a print for them. initializeDataForStore clears
 * the search and fills the list, and warns through OpenGenericDialogBox when the list comes out
 * empty. Every change to the search text rebuilds the list from the cache. Picking a row hides the
 * on-screen keyboard and raises OnRegisterFingerPrint with that row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for AdminDashboard.xaml: the store's employees and whether each has a
    /// fingerprint; picking one opens the enrolment.
    /// </summary>
    public partial class AdminDashboard : UserControl
    {
        public delegate void RegisterFingerPrintHandler(object sender, bool success, string msg, JsonUIEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);
        public delegate void OpenOnScreenKeyboardHandler(object sender, ContentControl page);

        public event RegisterFingerPrintHandler OnRegisterFingerPrint;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;
        public event OpenOnScreenKeyboardHandler OpenOnScreenKeyboard;

        public AdminDashboard()
        {
            InitializeComponent();
        }

        public void initializeDataForStore(JsonCustomerAppSite store)
        {
            // When the box held text, clearing it fires TextChanged, which rebuilds the list
            // before ShowEmployees runs again here.
            SearchTextBox.Text = string.Empty;
            ShowEmployees();
            // The count is taken with an empty search, so it covers every cached employee with a
            // non-null title. A cache holding only untitled entries also triggers the message.
            if (EmployeesListView.Items.Count == 0)
            {
                OpenGenericDialogBox("No employees are known at " + (store == null ? "this store" : store.TextDescription) + " yet.");
            }
        }

        private void ShowEmployees()
        {
            var cache = NDBManager.GetInstance().FingerPrintCache;
            var search = SearchTextBox.Text.Trim();
            // An empty search matches every non-null title, because IndexOf of an empty string
            // returns 0. With the search "an", both "Dana" and "ANNA" match, since case is
            // ignored. New row objects are made on each rebuild, so the fingerprint flag is read
            // again every time.
            EmployeesListView.ItemsSource = NDBManager.GetInstance().DataManager.AllEmployeesCache.Values
                .Where(emp => emp.Title != null && emp.Title.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(emp => emp.Title)
                .Select(emp => new JsonUIEmployee
                {
                    Title = emp.Title, AvatarImage = emp.AvatarImage, JsonEmployee = emp,
                    IsHaveFingerPrint = cache.DoesEmployeeHaveFingerPrint(emp)
                }).ToList();
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ShowEmployees();
        }

        private void SearchTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (WPFElvoNixSetup.GetInstance().IsCustomKeyboardEnabled && OpenOnScreenKeyboard != null)
            {
                OpenOnScreenKeyboard(sender, this);
            }
        }

        private void EmployeesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = EmployeesListView.SelectedItem as JsonUIEmployee;
            if (row != null)
            {
                // The keyboard that the search box may have opened is hidden before the subscriber
                // takes over with the chosen row.
                MainWindow.onScreenKeyBoard.Hide();
                OnRegisterFingerPrint(this, true, string.Empty, row);
            }
        }
    }
}
