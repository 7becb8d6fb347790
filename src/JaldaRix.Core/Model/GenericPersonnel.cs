/*
 * Plain personnel record holding identity, contact, address, identification numbers, exam and TB
 * test dates, and driver-license answers, with no logic of its own.
 */
using System;


namespace JaldaRix.Core.Model
{
    /// <summary>
    /// Preserve keeps every member through the Xamarin linker, and Serializable marks the type for
    /// runtime serialization of these fields.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [Serializable]
    public class GenericPersonnel
    {
        public int GenericPersonnelId { get; set; }
        public int? GenericPersonnelPositionId { get; set; }
        public string GenericPersonnelName { get; set; }
        /// <summary>
        /// Age and StrBirthDate are strings stored as given; neither is derived from BirthDate
        /// here, so they can disagree.
        /// </summary>
        public string Age { get; set; }
        public string StrBirthDate { get; set; }
        public string Email { get; set; }
        public string CellPhone { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string SSSNo { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Address { get; set; }
        public string Tin { get; set; }
        public string DriversLicenseNo { get; set; }
        public string PublicImagePath { get; set; }
        public string FullName { get; set; }
        public string Position { get; set; }

        public bool IsSubjectToCriminalRecordCheck { get; set; }
        public string OtherIdNo { get; set; }
        public DateTime? PhysicalExamDate { get; set; }
        public DateTime? TBTestDate { get; set; }
        public int UpdatedById { get; set; }

        /// <summary>
        /// Each yes/no answer has a separate string field for its details; the class does not
        /// require the string to be filled when the flag is true.
        /// </summary>
        public bool IsEmployedUnderhDifferentName { get; set; }
        public bool HasValidCaliforniaDriverLicense { get; set; }
        public bool IsDriverLicenseRevoked { get; set; }
        public string EmployedUnderDifferentNames { get; set; }
        public string CDLNo { get; set; }
        public string DriverLicenseRevokedReason { get; set; }
        public GenericPersonnel()
        {

        }
    }
}
