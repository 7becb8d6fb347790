/*
 * Fetches a user's facility events for a date range from a data service on a background task and
 * turns each one into a calendar Appointment in an observable collection. LoadData clears the
 * collection first. If the service call throws, it shows an alert and stops. If the service
 * returns null, it replaces the main page with Login. Each event's times are cut to the minute,
 * its type picks a colour, and IsAllDay decides whether it is flagged all-day.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;

namespace JaldaRix.Portable.ViewModel
{
    public class AppointmentModel
    {
        private FacilityEventDataService _facilityEventDataService = new FacilityEventDataService();
        public ObservableCollection<Appointment> AppointmentData { get; set; }
        public AppointmentModel()
        {
            AppointmentData = new ObservableCollection<Appointment>();
        }

        /// <summary>
        /// Being async void, callers cannot await it, so AppointmentData fills in after the method
        /// returns. The start and end strings go to the service unchanged.
        /// </summary>
        public async void LoadData(int userId, int facilityId, string start, string end)
        {
            AppointmentData.Clear();

            List<FacilityEvent> result;
            try
            {
                // call the service in a background task
                result = await Task.Run(() => _facilityEventDataService.GetAllEventsOnChange(userId, facilityId, start, end));
            }
            catch
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "please check your internet connection and try again", "Ok");
                return;
            }

            // A null list is handled separately from an exception: it sends the user to the Login
            // page instead of showing the alert.
            if (result == null)
            {
                Xamarin.Forms.Application.Current.MainPage = new Login();
                return;
            }

            foreach (var item in result)
            {

                var allDay = IsAllDay(item.StartDate, item.EndDate);
                var color = GetColorEvent(item.Type);
                // Seconds are dropped from both ends. An event whose type is "appointment" in any
                // casing also gets one hour added to its end, so an end of 09:15:42 becomes
                // 10:15:00.
                AppointmentData.Add(new Appointment
                {
                    Title = item.Type,
                    Detail = item.Detail,
                    StartDate = new DateTime(item.StartDate.Year, item.StartDate.Month, item.StartDate.Day, item.StartDate.Hour, item.StartDate.Minute, 0),
                    EndDate = item.Type.ToLower() == "appointment" ? new DateTime(item.EndDate.Year, item.EndDate.Month, item.EndDate.Day, item.EndDate.Hour, item.EndDate.Minute, 0).AddHours(1) : new DateTime(item.EndDate.Year, item.EndDate.Month, item.EndDate.Day, item.EndDate.Hour, item.EndDate.Minute, 0) ,
                    Color = color,
                    IsAllDay = allDay
                });
            }
        }

        /// <summary>
        /// With start 00:00 and end 00:00 of the next day, both hours are 0, so the result is true.
        /// For 08:00 to 08:00 the times are equal, so it is false. For 08:00 to 09:00 the next day,
        /// the span is 25 hours, which is over 23, so it is true.
        /// </summary>
        private bool IsAllDay(DateTime start, DateTime end) {
            if (start.Hour == 0 && end.Hour == 0)
                return true;
            else if (start == end)
                return false;

            return (end - start).TotalHours > 23;
        }

        /// <summary>
        /// Matching is case-sensitive, so "appointment" in lower case falls to the default, White.
        /// </summary>
        private Color GetColorEvent(string type) {
            switch (type)
            {
                case "Appointment":
                    return Color.Violet;
                case "Bday":
                    return Color.Red;
                case "Event":
                    return Color.Green;
                case "Holiday":
                    return Color.Blue;
                case "Leave":
                    return Color.Orange;
                default:
                    return Color.White;
            }
        }
    }
}
