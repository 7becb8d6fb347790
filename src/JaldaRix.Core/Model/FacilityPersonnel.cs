/*
 * Carries a facility staff member's profile, contact details, role and employment terms as plain
 * properties with no behavior. The role flags are strings, not booleans, and pay and hours are
 * decimals.
 */
using System;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    public class FacilityPersonnel
    {        
        public int FacilityPersonnelId { get; set; }
        public int GenericPersonnelId { get; set; }     
        public int UserId { get; set; }
        public string PublicImagePath { get; set; }        
        public string Address { get; set; }
        public string Email { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string FullName { get; set; }
        public string CellPhone { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedById { get; set; }
        public DateTime UpdatedDate { get; set; }
        public int UpdatedById { get; set; }
        public string UpdateRemarks { get; set; }
        public bool IsDeleted { get; set; }
        public string FacilityName { get; set; }
        public string Position { get; set; }
        /// <summary>
        /// IsFranchisee through IsHabilitationWorker hold text rather than bool values, so their
        /// contents depend on whatever fills them.
        /// </summary>
        public string IsFranchisee { get; set; }    
        public string IsFacilityAdmin { get; set; }
        public string IsCaregiver { get; set; }
        public string IsReliefCaregiver { get; set; }
        public string IsHabilitationWorker { get; set; }
        public string FacilityResident { get; set; }
        public decimal CurrentSalary { get; set; }
        public decimal CurrentTotalHours { get; set; }
        public decimal WorkDaysPerWeek { get; set; }
        public decimal WorkHoursPerDay { get; set; }
        /// <summary>
        /// Nullable, so a staff member with no recorded employment date carries null instead of
        /// year 1.
        /// </summary>
        public DateTime? EmploymentDate { get; set; }
        public string SupervisorName { get; set; }
        public string DutyStatement { get; set; }
    }
}
