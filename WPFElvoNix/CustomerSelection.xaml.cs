/*
 * Lists the customers from a login response. When one is picked and
 * StoreDataUpdater.SelectCustomer accepts it, OnCustomerSelected is raised with that customer.
 */
using System.Windows.Controls;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for CustomerSelection.xaml
    /// </summary>
    public partial class CustomerSelection : UserControl
    {
        public delegate void CustomerSelectedHandler(object sender, bool success, string msg, JsonCustomer customer);

        public event CustomerSelectedHandler OnCustomerSelected;

        public CustomerSelection()
        {
            InitializeComponent();
        }

        public void initDataFromServer(JsonLoginResponse loginResponse)
        {
            CustomerListBox.ItemsSource = loginResponse.CustomerArray;
        }

        private void CustomerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var customer = CustomerListBox.SelectedItem as JsonCustomer;
            // Clearing the selection at once lets the same customer be picked again. It raises
            // SelectionChanged a second time with no item, which the null check ignores.
            CustomerListBox.SelectedItem = null;
            if (customer != null && StoreDataUpdater.SelectCustomer(customer))
            {
                OnCustomerSelected(this, true, string.Empty, customer);
            }
        }
    }
}
