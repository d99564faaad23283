/*
 * Lists one customer's stores and reports the store that is tapped. initData asks the server for
 * the customer's data and fills the list from its stores. A null reply leaves the list empty, and
 * a refusal is logged and its message shown through OpenGenericDialogBox. A chosen store goes to
 * StoreDataUpdater.SelectStore before OnStoreSelected is raised.
 */
using System;
using System.Windows.Controls;
using NLog;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for StoreSelector.xaml. Lists the customer's stores; the one picked is
    /// stored and saved.
    /// </summary>
    public partial class StoreSelector : UserControl
    {
        public delegate void StoreSelectedHandler(object sender, bool success, string msg, JsonCustomerAppSite store);
        public delegate void OpenGenericDialogBoxHandler(string msg);

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public event StoreSelectedHandler OnStoreSelected;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;

        public StoreSelector()
        {
            InitializeComponent();
        }

        public void initData(JsonCustomer customer)
        {
            CustomerNameTextBlock.Text = customer.OrgName;
            // Cleared first, so a customer whose data fails to load does not show the previous
            // customer's stores.
            StoreListBox.ItemsSource = null;
            try
            {
                var customerData = RIBHttpHelper.GetInstance().GetCustomerData(customer.PrimaryKey);
                if (customerData != null)
                {
                    StoreListBox.ItemsSource = customerData.SitesForCustApp;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error loading the stores", ex);
                OpenGenericDialogBox(ex.Message);
            }
        }

        private void StoreListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var store = StoreListBox.SelectedItem as JsonCustomerAppSite;
            // SelectedItem is null when nothing is selected, so a cleared selection chooses no
            // store.
            if (store != null)
            {
                StoreDataUpdater.SelectStore(store);
                OnStoreSelected(this, true, string.Empty, store);
            }
        }
    }
}
