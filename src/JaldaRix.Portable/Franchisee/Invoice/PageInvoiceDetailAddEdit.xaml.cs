/*
 * Shows a form for adding or editing one invoice line for a named resident, filling its controls
 * from the passed InvoiceDetail when that detail already has an id. On save, the control values
 * are copied back onto that same object, which is then posted through InvoiceDataService. An empty
 * reply closes the page, and any other reply is shown as an error. Delete asks for confirmation,
 * removes the line by id and closes the page, while quantity changes recompute the displayed
 * total.
 */
namespace JaldaRix.Portable.Franchisee.Invoice {
    using System;
    using System.Linq;
    using JaldaRix.Core.Model;
    using JaldaRix.Core.Service;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageInvoiceDetailAddEdit : ContentPage {
        
        /// <summary>
        /// The caller's own instance, so edits written into it on save stay on that object even
        /// when the post returns an error.
        /// </summary>
        private InvoiceDetail _invoiceDetail;

        private InvoiceDataService _invoiceDataService = new InvoiceDataService();

        public PageInvoiceDetailAddEdit(InvoiceDetail invoiceDetail, string strBirthDate, int age, string residentName)
		{
			this.InitializeComponent ();
			// residentName must not be null, or ToUpper throws before the page loads.
			lblName.Text = residentName.ToUpper();
			lblBirthDate.Text = strBirthDate;
			lblAge.Text         = age.ToString();

			_invoiceDetail      = invoiceDetail;
			Title               = "Invoice Details: " + invoiceDetail.InvoiceNo;
			LoadData();
		}

        private async void LoadData()
        {
            BusyIndicator.IsBusy        = true;

            // An id above zero marks an existing line; zero or less is treated as new, so Delete
            // is hidden and the button reads Add.
            if (_invoiceDetail.InvoiceDetailId > 0)
            {
                // DateFrom and DateTo are read with .Value, so an existing line must carry both
                // dates.
                DtpDateFrom.Date        = _invoiceDetail.DateFrom.Value;
                DtpDateTo.Date      = _invoiceDetail.DateTo.Value;
                TxtQuantity.Value       = _invoiceDetail.Quantity;
                TxtRate.Value           = Convert.ToDouble(_invoiceDetail.Rate);
                // The total shown is recomputed rather than read from Amount: quantity 3 at rate
                // 12.50 shows 37.5.
                TxtTotalAmount.Value    = Convert.ToDouble(_invoiceDetail.Quantity * _invoiceDetail.Rate);
                TxtRemarks.Text         = _invoiceDetail.UpdateRemarks;
                BtnUpdate.Text          = "Update";
            }
            else
            {
                BtnDelete.IsVisible     = false;
                BtnUpdate.Text          = "Add";
            }


            BusyIndicator.IsBusy        = false;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy            = true;

            // UserId must already be stored in the application properties; it is recorded as the
            // updater.
            _invoiceDetail.UpdatedById      = Convert.ToInt32(Application.Current.Properties["UserId"]);
            _invoiceDetail.UpdateRemarks    = TxtRemarks.Text;
            _invoiceDetail.DateFrom         = DtpDateFrom.Date;
            _invoiceDetail.DateTo           = DtpDateTo.Date;

            // Rate is copied only when quantity has a value, and Amount only when all three do;
            // otherwise the object keeps its earlier values.
            if (TxtQuantity.Value.HasValue)
            {
                _invoiceDetail.Quantity = (int)TxtQuantity.Value.Value;
                if (TxtRate.Value.HasValue)
                {
                    _invoiceDetail.Rate = (decimal)TxtRate.Value.Value;
                    if (TxtTotalAmount.Value.HasValue)
                    {
                        _invoiceDetail.Amount = (decimal)TxtTotalAmount.Value.Value;
                    }
                }
            }

            // The service replies with a message string, and an empty one means the save
            // succeeded.
            var message                     = await _invoiceDataService.PostAddEditInvoiceDetail(_invoiceDetail);

            if (message.Any())
            {
                await DisplayAlert("Error saving invoice details", message, "Ok");
            }
            else
            {
                await Navigation.PopAsync(true);
            }

            BusyIndicator.IsBusy            = false;
        }

        private async void BtnDelete_OnClicked(object sender, EventArgs e)
        {
            if (await DisplayAlert("", "delete invoice detail?", "Yes", "No"))
            {
                BusyIndicator.IsBusy = true;

                // The page closes once this call returns, without looking at any result.
                await _invoiceDataService.DeleteInvoiceDetail(_invoiceDetail.InvoiceDetailId, Convert.ToInt32(Application.Current.Properties["UserId"]));

                BusyIndicator.IsBusy = false;
                await Navigation.PopAsync(true);
            }
        }

        /// <summary>
        /// Total is quantity times rate, recalculated whenever the quantity control raises a
        /// property change.
        /// </summary>
        private void TxtQuantity_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            double quantity     = 0;
            double rate         = 0;
            double totalAmt     = 0;

            // A null Value becomes an empty string, so TryParse fails and leaves 0, giving a total
            // of 0.
            double.TryParse(TxtQuantity.Value.ToString(), out quantity);
            double.TryParse(TxtRate.Value.ToString(), out rate);

            totalAmt            = rate * quantity;

            TxtTotalAmount.Value = totalAmt;
        }
    }
}
