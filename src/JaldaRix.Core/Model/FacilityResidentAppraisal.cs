/*
 * Plain data for one resident appraisal: the completion date, free-text condition and history
 * notes, TB test details, and bed-time flags. It also holds ambulatory and functional-capability
 * flags, and a set of service needs, each stored as a flag with a matching remarks string. No
 * logic ties these fields together, so each value stays exactly as it was set.
 */
using JaldaRix.Core.Service;
using System;

namespace JaldaRix.Core.Model
{
    public class FacilityResidentAppraisal
    {
        private int _loadTriggerCount { get; set; }
        private bool _isNoData { get; set; }
        private int? _residentId;
        /// <summary>
        /// This initializer runs for every instance, including those made with the parameterless
        /// constructor, so each appraisal creates its own data service.
        /// </summary>
        private FacilityResidentAppraisalDataService _db = new FacilityResidentAppraisalDataService();
        private int _pageSize = 20;

        public int FacilityResidentAppraisalId { get; set; }
        public int FacilityResidentId { get; set; }
        /// <summary>
        /// Nullable, so an appraisal with no completion date can be represented.
        /// </summary>
        public DateTime? DateCompleted { get; set; }
        public string HealthCondition { get; set; }
        public string PhysicalDisabilities { get; set; }
        public string MentalCondition { get; set; }
        public string HealthHistory { get; set; }
        public string BedStatusRemarks { get; set; }
        public string SocialFactors { get; set; }



        public string ActionTakenTBTest { get; set; }
        public string TBTestType { get; set; }
        public string TBDetails { get; set; }
        /// <summary>
        /// Nullable like DateCompleted, while IsTBPositive is a plain bool that stays false when
        /// not set.
        /// </summary>
        public DateTime? TBTestDate { get; set; }
        public bool IsTBPositive { get; set; }

        /// <summary>
        /// Four independent flags; nothing here makes them exclusive, so more than one can be true
        /// at once.
        /// </summary>
        public bool IsOutOfBedAllDay { get; set; }
        public bool IsInBedPartOfTheTime { get; set; }
        public bool IsInBedMostOfTheTime { get; set; }
        public bool IsInBedAllOfTheTime { get; set; }
        public bool IsHistoryTBApplicantFamily { get; set; }
        public bool IsRecentExposureWithTB { get; set; }

        /// <summary>
        /// Each ambulatory and functional capability is its own flag, false by default, with no
        /// check between related ones such as walker and walker unassisted.
        /// </summary>
        public bool IsAmbulatoryStatus { get; set; }
        public bool IsAmbulatoryStatusAbleToWalk { get; set; }
        public bool IsAmbulatoryStatusAbleToFollowSignals { get; set; }
        public bool IsAmbulatoryStatusAbleToUseEvacuationRoutes { get; set; }
        public bool IsAmbulatoryStatusAbleToEvacuateQuickly { get; set; }
        public bool IsFunctionalCapabilitiesRequiresNoPersonalHelp { get; set; }
        public bool IsFunctionalCapabilitiesDifficultyClimbingDescendingStairs { get; set; }
        public bool IsFunctionalCapabilitiesUsesBraceOrCrutch { get; set; }
        public bool IsFunctionalCapabilitiesFrailOrSlow { get; set; }
        public bool IsFunctionalCapabilitiesUsesWalker { get; set; }
        public bool IsFunctionalCapabilitiesUsesWalkerUnassisted { get; set; }
        public bool IsFunctionalCapabilitiesUsesWheelchair { get; set; }
        public bool IsFunctionalCapabilitiesUsesWheelchairUnassisted { get; set; }
        public bool IsFunctionalCapabilitiesRequiresGrabBarInBathroom { get; set; }
        /// <summary>
        /// This begins the flag-plus-remarks pairs; a remarks string is kept even when its flag is
        /// false, so readers need to check both.
        /// </summary>
        public bool IsOther { get; set; }
        public string OtherRemarks { get; set; }
        public bool IsHelpInTransferringInAndOutOfBed { get; set; }
        public string HelpInTransferringInAndOutOfBed { get; set; }
        public bool IsHelpWithBathing { get; set; }
        public string HelpWithBathing { get; set; }
        public bool IsHelpWithDressing { get; set; }
        public string HelpWithDressing { get; set; }
        public bool IsCapableOfDoingHouseholdTasks { get; set; }
        public string CapableOfDoingHouseholdTasks { get; set; }
        public bool IsHelpWithMovingAboutTheFacility { get; set; }
        public string HelpWithMovingAboutTheFacility { get; set; }
        public bool IsHelpWithEating { get; set; }
        public string HelpWithEating { get; set; }
        public bool IsSpecialDiet { get; set; }
        public string SpecialDiet { get; set; }
        public bool IsToiletingAssistance { get; set; }
        public string ToiletingAssistance { get; set; }
        /// <summary>
        /// The remarks for this flag live in HelpWithMedicationCatheterRequired, separate from the
        /// HelpWithMedication pair that follows.
        /// </summary>
        public bool IsCatheterRequired { get; set; }
        public string HelpWithMedicationCatheterRequired { get; set; }
        public bool IsHelpWithMedication { get; set; }
        public string HelpWithMedication { get; set; }
        public bool IsNeedsSpecialObservation { get; set; }
        public string NeedsSpecialObservation { get; set; }
        public bool IsHelpInManagingOwnCashResources { get; set; }
        public string HelpInManagingOwnCashResources { get; set; }
        public bool IsHelpInParticipatingInActivityPrograms { get; set; }
        public string HelpInParticipatingInActivityPrograms { get; set; }
        public bool IsSpecialMedicalAttention { get; set; }
        public string SpecialMedicalAttention { get; set; }
        public bool IsAssistanceInHealthAndMedicalCare { get; set; }
        public string AssistanceInHealthAndMedicalCare { get; set; }
        public bool IsOtherServicesNeededNotIdentifiedAbove { get; set; }
        public string OtherServicesNeededNotIdentifiedAbove { get; set; }
        public bool IsAdditionalInformation { get; set; }
        public string AdditionalInformation { get; set; }
        /// <summary>
        /// Leaves the appraisal fields at their defaults: flags false, strings and dates null, ids
        /// zero.
        /// </summary>
        public FacilityResidentAppraisal()
        {

        }

    }
}
