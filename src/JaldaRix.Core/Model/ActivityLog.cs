/*
 * Holds one logged activity entry for a resident as flat properties, plus read-only display
 * strings built from them in upper case. The recurrence days appear twice, as the Is* weekday
 * flags and as the Days text shown through DayList, and nothing here keeps the two in step.
 */
using System;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    /// <summary>
    /// Serializable allows binary serialization, and Preserve with AllMembers stops the Xamarin
    /// linker from stripping members that are only reached through binding or reflection.
    /// </summary>
    [Serializable]
    [Preserve(AllMembers = true)]
    public class ActivityLog
    {        
        public int ActivityLogId { get; set; }
        public int ActivityLogListId { get; set; }
        public int FacilityResidentId { get; set; }
        public string FullName { get; set; }
        public DateTime ActivityDate { get; set; }
        public string ActivityTime { get; set; }
        public string CategoryName { get; set; }
        public string CategoryItem { get; set; }
        public string ItemName { get; set; }
        public string Comments { get; set; }
        public bool RowCheck { get; set; }
        /// <summary>
        /// String concatenation treats a null Comments as empty, so an unset value shows "ACTION
        /// TAKEN: ". ToUpper uses the current culture.
        /// </summary>
        public string FullComment { get { return ("Action Taken: " + Comments).ToUpper(); } }
        public string FullRemarks { get { return ("Remarks: " + UpdateRemarks).ToUpper(); } }
        public int DayRecurrence { get; set; }
        public string Days { get; set; }
        public string StrTime { get; set; }
        public string StrUpdatedByUser { get; set; }
        public string StrUpdatedDate { get; set; }
        public TimeSpan Time { get; set; }
        /// <summary>
        /// For CategoryName "Meal" and ItemName "Lunch" this yields "MEAL - LUNCH".
        /// </summary>
        public string FullActivityName { get { return (CategoryName + " - " + ItemName).ToUpper(); } }
        public string FullDoneBy { get { return ("Updated By: " + StrUpdatedByUser + " @ " + StrUpdatedDate).ToUpper(); } }
        public string DayList { get { return ("Days: " + Days).ToUpper(); } }
        public int ActivityLogCategoryItemId { get; set; }
        public bool IsDoneNo { get; set; }
        public bool IsDoneYes { get; set; }
        public bool IsDoneResidentRefused { get; set; }
        public bool IsDoneResidentNotAvailable { get; set; }
        public string TimeDone { get; set; }
        public DateTime ServerTime { get; set; }
        /// <summary>
        /// Only the date part of ServerTime is used, in the current culture's short date format;
        /// the time text comes from StrTime, not from ServerTime.
        /// </summary>
        public string StrServerTime { get { return ServerTime.ToShortDateString() + " " + StrTime; } }
        public string  UpdateRemarks { get; set; }
        public int? ActivityLogCategoryId { get; set; }
        public bool IsMonday { get; set; }
        public bool IsTuesday { get; set; }
        public bool IsWednesday { get; set; }
        public bool IsThursday { get; set; }
        public bool IsFriday { get; set; }
        public bool IsSaturday { get; set; }
        public bool IsSunday { get; set; }
    }
}
