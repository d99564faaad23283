using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix.Helpers
{
    public static class StoreDataUpdater
    {
        /// <summary>
        /// Reloads the stored customer's data (time format, notes flags and the fresh record of the
        /// stored store) and saves. With no reply the stored data stays as it is.
        /// </summary>
        public static void SyncStoreData()
        {
            var dataManager = NDBManager.GetInstance().DataManager;
            var customerData = RIBHttpHelper.GetInstance().GetCustomerData(dataManager.SelectedCustomer.PrimaryKey);
            if (customerData == null || customerData.SitesForCustApp == null)
            {
                return;
            }
            foreach (var site in customerData.SitesForCustApp)
            {
                if (site.PrimaryKey == dataManager.SelectedAppSite.PrimaryKey)
                {
                    site.ParentCustomer = dataManager.SelectedCustomer;
                    dataManager.SelectedAppSite = site;
                }
            }
            NDBManager.GetInstance().Save();
        }
    
        /// <summary>
        /// Makes the customer the selected one, with its avatar. With SSO the customer's own server,
        /// key and device id come from the SSO server first; false when it gave no answer.
        /// </summary>
        public static bool SelectCustomer(JsonCustomer customer)
        {
            if (WPFElvoNixSetup.GetInstance().IsSSOEnabled)
            {
                var ssoResponse = RIBHttpHelper.GetInstance().GetSSOResponseCustomerAlreadySelected(customer.PrimaryKey + "");
                if (ssoResponse == null)
                {
                    return false;
                }
                HTTPHelper.getInstance().BaseUrl = ssoResponse.RedirectUrl;
                NDBManager.GetInstance().HwUniqueId = ssoResponse.HwUniqueId;
            }
            // The header shows AvatarImage: the customer's downloaded image, else the bundled one.
            customer.AvatarImage = HTTPHelper.getInstance().DownloadAvatarImage(customer.ObjUrl) ?? "pack://application:,,,/Resources/customerAvatar.png";
            NDBManager.GetInstance().DataManager.SelectedCustomer = customer;
            return true;
        }

        /// <summary>
        /// Stores the chosen store of the selected customer and saves, so a restart resumes it.
        /// </summary>
        public static void SelectStore(JsonCustomerAppSite store)
        {
            store.ParentCustomer = NDBManager.GetInstance().DataManager.SelectedCustomer;
            NDBManager.GetInstance().DataManager.SelectedAppSite = store;
            NDBManager.GetInstance().Save();
        }
    }
}
