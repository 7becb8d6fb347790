/*
 * Describes a facility's recurring daily activity: a time of day, a description, and one flag for
 * each weekday on which it runs. Time holds the value as a TimeSpan, while StrTime is a display
 * string set separately.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    public class FacilityDailyActivity
    {        
        public int FacilityDailyActivityId { get; set; }
        public int FacilityId { get; set; }
        public virtual Facility Facility { get; set; }
        public TimeSpan Time { get; set; }
        public string Description { get; set; }
        public bool IsMonday { get; set; }
        public bool IsTuesday { get; set; }
        public bool IsWednesday { get; set; }
        public bool IsThursday { get; set; }
        public bool IsFriday { get; set; }
        public bool IsSaturday { get; set; }
        public bool IsSunday { get; set; }
        public string StrTime { get; set; }
    }
}
