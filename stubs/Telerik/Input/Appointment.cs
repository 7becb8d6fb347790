// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public interface IAppointment
    {
        string Title { get; }
        string Detail { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        bool IsAllDay { get; }
    }

    public class Appointment : IAppointment
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Color Color { get; set; }
        public bool IsAllDay { get; set; }
    }

    public class AppointmentTappedEventArgs : EventArgs
    {
        public AppointmentTappedEventArgs(IAppointment appointment)
        {
            Appointment = appointment;
        }

        public IAppointment Appointment { get; }
    }
}
