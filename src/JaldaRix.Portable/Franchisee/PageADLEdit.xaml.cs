/*
 * Lets a user create or edit a resident's recurring activity entry: a category, an item within it,
 * a time of day and the weekdays it repeats on. The constructor fills the resident header and
 * starts LoadData. LoadData fetches categories on a worker thread and, for an existing entry,
 * fills the controls from the stored log. Choosing a category fires the category handler, which
 * reloads the item list and, once the first load is over, selects the stored item. The _firstLoad
 * flag is shared by LoadData, the category handler and all seven switch handlers; save and delete
 * both call the service, raise OperationCompleted and pop the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaldaRix.Core.Service;
using Telerik.XamarinForms.Input;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageADLEdit : ContentPage
    {
        ActivityLogDataService _service = new ActivityLogDataService();
        int _residentId;
        string _residentName;
        string _strBirthDate;
        int _age;
        string _strAdmittedDate;
        public string _publicImagePath;
        public int _activityLogId;

        /// <summary>
        /// Kept in the same order as DdlCategory's items, so DdlCategory.SelectedIndex indexes this
        /// list directly; _CategoryItems matches DdlItem the same way.
        /// </summary>
        private List<DropDownList> _Categories { get; set; }
        private List<DropDownList> _CategoryItems { get; set; }
        /// <summary>
        /// Null in add mode; LoadData fills it only when an existing log id is given, and the
        /// category handler reads it to preselect the stored item.
        /// </summary>
        private ActivityLog _ActivityLog { get; set; }
        /// <summary>
        /// True from construction until LoadData clears it; while true the category handler leaves
        /// the item unselected, and the first switch toggle consumes it without recoloring.
        /// </summary>
        private bool _firstLoad { get; set; }

        public PageADLEdit(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName,int activityLogId = 0)
        {
            InitializeComponent();

            _firstLoad = true;
            _residentName = residentName;
            _activityLogId = activityLogId;

            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;

            // An id of 0, the default, means a new log, so there is no existing record to delete.
            if (activityLogId == 0)
            {
                this.Title = "Add Activity";
                BtnDelete.IsVisible = false;
            }

            LoadData();
        }

        private async void LoadData()
        {
            // In add mode the category handler triggered by SelectedIndex = 0 clears this
            // indicator, because the early return skips the last line here.
            BusyIndicator.IsBusy = true;

            //ADL Category
            var categories = await Task.Run(() => _service.GetAllCategory());
            _Categories = categories;
            foreach (var category in categories)
            {
                DdlCategory.Items.Add(category.Text);
            }

            if (_activityLogId == 0)
            {
                this.Title = "Add Activity";
                BtnDelete.IsVisible = false;
                // This fires DdlCategory_OnSelectedIndexChanged, which checks _firstLoad only
                // after its own await, by which time the next line has normally cleared it.
                DdlCategory.SelectedIndex = 0;
                _firstLoad = false;
                return;
            }
            else
            {
                _ActivityLog = await Task.Run(() => _service.GetByActivityId(_activityLogId));

                if (_activityLogId > 0)
                {
                    // Cleared before the category is selected, so the category handler selects the
                    // stored item after it loads that category's items.
                    _firstLoad = false;
                }

                // Compares the stored category id, as a string, with each entry's Value, e.g. id 3
                // matches Value "3"; no match gives null through ?., and SingleOrDefault throws if
                // two entries share that value.
                DdlCategory.SelectedItem = categories.SingleOrDefault(i => i.Value == _ActivityLog.ActivityLogCategoryId.ToString())?.Text;

                var date = DateTime.Now;
                // The picker needs a full DateTime, so today's date is combined with the stored
                // time of day, e.g. a stored 08:30:00 shows as today at 08:30:00.
                dtpActualTime.Date = new DateTime(date.Year, date.Month, date.Day, _ActivityLog.Time.Hours, _ActivityLog.Time.Minutes, _ActivityLog.Time.Seconds);

                SwitchMonday.IsToggled = _ActivityLog.IsMonday;
                SwitchTuesday.IsToggled = _ActivityLog.IsTuesday;
                SwitchWednesday.IsToggled = _ActivityLog.IsWednesday;
                SwitchThursday.IsToggled = _ActivityLog.IsThursday;
                SwitchFriday.IsToggled = _ActivityLog.IsFriday;
                SwitchSaturday.IsToggled = _ActivityLog.IsSaturday;
                SwitchSunday.IsToggled = _ActivityLog.IsSunday;
            }

            BusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Raised after a successful save or delete, before the page pops, so the caller can
        /// refresh.
        /// </summary>
        public event EventHandler<EventArgs> OperationCompleted;
        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            // The checks run in order (category, item, time, days) and stop at the first failure
            // with an alert and a cleared indicator; on success the page pops without clearing it.
            BusyIndicator.IsBusy = true;

            //Validation
            if (DdlCategory.SelectedItem == null)
            {
                await DisplayAlert("", "Please choose category", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            if (DdlItem.SelectedItem == null)
            {
                await DisplayAlert("", "Please choose item", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            if (dtpActualTime.Date.HasValue == false)
            {
                await DisplayAlert("", "Please set time", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            if (SwitchMonday.IsToggled == false && SwitchTuesday.IsToggled == false &&
                SwitchWednesday.IsToggled == false && SwitchThursday.IsToggled == false &&
                SwitchFriday.IsToggled == false && SwitchSaturday.IsToggled == false && SwitchSunday.IsToggled == false)
            {
                await DisplayAlert("", "Please select at least one day", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            // These are the ticks of the full DateTime, so the saved value carries today's date as
            // well as the chosen time, and it is sent as a string.
            var ticks = dtpActualTime.Date.Value.Ticks.ToString();
            // DdlItem.SelectedIndex indexes _CategoryItems because the category handler added the
            // items in list order; Value is converted to int for the service.
            var itemId = _CategoryItems[DdlItem.SelectedIndex].Value;

            var error = await _service.AddEditActivityLog(_residentId, _activityLogId,Convert.ToInt32(itemId), ticks, SwitchMonday.IsToggled, SwitchTuesday.IsToggled, SwitchWednesday.IsToggled, SwitchThursday.IsToggled, SwitchFriday.IsToggled, SwitchSaturday.IsToggled, SwitchSunday.IsToggled, Convert.ToInt32(Application.Current.Properties["UserId"]));
            // Any returned entry counts as a failure, and the page stays open with the user's
            // input.
            if (error.Any() == true)
            {
                await DisplayAlert("", "Error saving, please contact system administrator", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            OperationCompleted?.Invoke(this, EventArgs.Empty);
            await Navigation.PopAsync(true);
        }

        private async void DdlCategory_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            // Cleared first so items from the previous category don't remain listed.
            DdlItem.Items.Clear();

            // SelectedIndex maps to _Categories because LoadData added the picker items in list
            // order.
            var activityLogCategoryId = Convert.ToInt32(_Categories[DdlCategory.SelectedIndex].Value);
            _CategoryItems = await Task.Run(() => _service.GetAllActivityLogCategoryItemByCategory(activityLogCategoryId));

            foreach (var categoryItem in _CategoryItems)
            {
                DdlItem.Items.Add(categoryItem.Text);
            }

            // During the first load no item is preselected.
            if (_firstLoad == true) { }
            else
            {
                // Picks the item whose Value equals the stored item id; in add mode _ActivityLog
                // is null, so the lookup compares against null.
                DdlItem.SelectedItem = _CategoryItems.SingleOrDefault(i => i.Value == _ActivityLog?.ActivityLogCategoryItemId.ToString())?.Text;
            }

            BusyIndicator.IsBusy = false;
        }

        private void SwitchMonday_OnToggled(object sender, ToggledEventArgs e)
        {
            // The first toggle while the shared flag is set only clears it and keeps the colors;
            // after that, on is shown green and off red. The other six day handlers follow the
            // same pattern.
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchMonday.IsToggled == true)
            {
                SwitchMonday.OnColor = Color.Green;
                SwitchMonday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchMonday.OnColor = Color.Red;
                SwitchMonday.ThumbColor = Color.Red;
            }
        }

        private void SwitchTuesday_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchTuesday.IsToggled == true)
            {
                SwitchTuesday.OnColor = Color.Green;
                SwitchTuesday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchTuesday.OnColor = Color.Red;
                SwitchTuesday.ThumbColor = Color.Red;
            }
        }

        private void SwitchWednesday_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchWednesday.IsToggled == true)
            {
                SwitchWednesday.OnColor = Color.Green;
                SwitchWednesday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchWednesday.OnColor = Color.Red;
                SwitchWednesday.ThumbColor = Color.Red;
            }
        }

        private void SwitchThursday_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchThursday.IsToggled == true)
            {
                SwitchThursday.OnColor = Color.Green;
                SwitchThursday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchThursday.OnColor = Color.Red;
                SwitchThursday.ThumbColor = Color.Red;
            }
        }

        private void SwitchFriday_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchFriday.IsToggled == true)
            {
                SwitchFriday.OnColor = Color.Green;
                SwitchFriday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchFriday.OnColor = Color.Red;
                SwitchFriday.ThumbColor = Color.Red;
            }
        }

        private void SwitchSaturday_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchSaturday.IsToggled == true)
            {
                SwitchSaturday.OnColor = Color.Green;
                SwitchSaturday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchSaturday.OnColor = Color.Red;
                SwitchSaturday.ThumbColor = Color.Red;
            }
        }

        private void SwitchSunday_OnToggled(object sender, ToggledEventArgs e)
        {
            // Each day handler reads its own switch rather than sender, so the handlers can't be
            // shared between switches.
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchSunday.IsToggled == true)
            {
                SwitchSunday.OnColor = Color.Green;
                SwitchSunday.ThumbColor = Color.Green;
            }
            else
            {
                SwitchSunday.OnColor = Color.Red;
                SwitchSunday.ThumbColor = Color.Red;
            }
        }

        private async void BtnDelete_Clicked(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            var result = await DisplayAlert("", "delete activity?", "Yes", "No");
            if (result == true)
            {
                BusyIndicator.IsBusy = true;
                // Sends the log id and the current user id from the application properties; the
                // result isn't checked, so the page closes once the call returns.
                await _service.DeleteActivityLog(_activityLogId, Convert.ToInt32(Application.Current.Properties["UserId"]));
                BusyIndicator.IsBusy = false;

                OperationCompleted?.Invoke(this, EventArgs.Empty);
                await Navigation.PopAsync(true);
            }
        }
    }
}
