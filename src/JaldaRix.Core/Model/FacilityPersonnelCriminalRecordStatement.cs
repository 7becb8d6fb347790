/*
 * Holds one staff member's criminal record statement: whether they were convicted in California or
 * elsewhere, plus free-text details of the offense, with creation and update info kept both as
 * values and as display strings. It implements INotifyPropertyChanged through a private helper,
 * and its auto-properties raise no change events.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    [Preserve(AllMembers = true)]
    public class FacilityPersonnelCriminalRecordStatement : System.ComponentModel.INotifyPropertyChanged
    {              
        public event PropertyChangedEventHandler PropertyChanged;   

        public FacilityPersonnelCriminalRecordStatement()
        {

        }

        public FacilityPersonnelCriminalRecordStatement(int id)
        {
        }

        public int FacilityPersonnelCriminalRecordStatementId { get; set; }        
        public int FacilityPersonnelId { get; set; }
        public bool IsConvictedInCalifornia { get; set; }
        public bool IsConvictedFromAnother { get; set; }
        public string TheOffense { get; set; }
        public string PlaceOfCommittedOffense { get; set; }
        public string OccurrenceOfOffense { get; set; }
        public string WhatHappened { get; set; }
        public DateTime UpdatedDate { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// These preformatted strings sit alongside the DateTime values; the class does not derive
        /// one from the other.
        /// </summary>
        public string StrCreatedByUser { get; set; }
        public string StrUpdatedByUser { get; set; }
        public string StrCreatedDate { get; set; }
        public string StrUpdatedDate { get; set; }
        public int UpdatedById { get; set; }

        void RaisepropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
