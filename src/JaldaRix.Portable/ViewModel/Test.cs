/*
 * Holds appointments for a calendar view in an observable collection that starts empty.
 * FilterAppointments does not read any stored data: it builds four fixed sample appointments
 * relative to the given date and swaps them in as Appointments. GetAllAppointments separately
 * generates 200 dated samples. OnPropertyChanged can raise PropertyChanged, but replacing
 * Appointments is a plain auto-property set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Telerik.XamarinForms.Input;
using JaldaRix.Core.Annotations;
using System.ComponentModel;

namespace JaldaRix.Portable.ViewModel
{
    public class Test
    {
        private List<Appointment> allAppointments;
        public ObservableCollection<Appointment> Appointments { get; set; }

        public Test()
        {
            var returnedDateTime = DateTime.Now;
            Appointments = new ObservableCollection<Appointment>();
        }

        /// <summary>
        /// For i = 3, the appointment starts three days before now and ends two hours later. All
        /// entries are Brown and none are all-day.
        /// </summary>
        private List<Appointment> GetAllAppointments()
        {
            var appointments = new List<Appointment>();

            for (int i = 0; i < 200; i++)
            {
                appointments.Add(new Appointment()
                {
                    Title = $"Appt {i}",
                    Detail = $"Detail for appointment {i}",
                    StartDate = DateTime.Now.AddDays(-i),
                    EndDate = DateTime.Now.AddDays(-i) + TimeSpan.FromHours(2),
                    Color = global::Xamarin.Forms.Color.Brown,
                    IsAllDay = false
                });
            }

            return appointments;
        }

        public void FilterAppointments(DateTime filterDateTime)
        {
            // .Date drops the time of day, so all offsets below count from midnight. A filter time
            // of 15:40 still puts the meeting at 10:00 to 11:00 that day.
            var today = filterDateTime.Date;

            // These appointments will be displayed for the selected date
            var filteredAppointments = new ObservableCollection<Appointment>();
            filteredAppointments.Add(new Appointment()
            {
                Title = "Meeting with Tom",
                Detail = "Sea Garden",
                StartDate = today.AddHours(10),
                EndDate = today.AddHours(11),
                Color = global::Xamarin.Forms.Color.Tomato
            });

            // The end is 72 hours after midnight, which is midnight three days later, so this
            // entry spans several days.
            filteredAppointments.Add(new Appointment()
            {
                Title = "Lunch with Sara",
                Detail = "Restaurant",
                StartDate = today.AddHours(12).AddMinutes(30),
                EndDate = today.AddHours(72),
                Color = global::Xamarin.Forms.Color.DarkTurquoise
            });

            // Flagged all-day even though its end is only 11 hours after the start.
            filteredAppointments.Add(new Appointment()
            {
                Title = "Elle Birthday",
                StartDate = today,
                EndDate = today.AddHours(11),
                Color = global::Xamarin.Forms.Color.Orange,
                IsAllDay = true
            });

            // Falls two days after the given date, from 15:00 to 17:00, outside the selected day
            // itself.
            filteredAppointments.Add(new Appointment()
            {
                Title = "Football Game",
                StartDate = today.AddDays(2).AddHours(15),
                EndDate = today.AddDays(2).AddHours(17),
                Color = global::Xamarin.Forms.Color.Green,
            });

            // Set the appointments to be displayed for the selected date
            Appointments = filteredAppointments;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a property setter without an argument, CallerMemberName supplies that
        /// property's name.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising when no handler is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
