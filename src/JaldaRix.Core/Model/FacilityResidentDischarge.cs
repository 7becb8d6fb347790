/*
 * Holds one resident discharge record (transport, code status, devices, skin findings, insulin and
 * diet details, plus pre-formatted date strings) and pages through a resident's discharge records.
 * GetData fetches the next page of 20 by resident id and advances a counter; GetRefreshedData
 * resets the counter and end flag and fetches from the start. Once a fetch returns no rows, both
 * return null, and GetData keeps returning null without calling the service until a refresh.
 */
using JaldaRix.Core.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Model
{
    public class FacilityResidentDischarge
    {
        private int _loadTriggerCount { get; set; }
        private bool _isNoData { get; set; }
        /// <summary>
        /// Set only by the residentId constructor; paging reads its Value.
        /// </summary>
        private int? _residentId;
        private FacilityResidentDischargeDataService _db = new FacilityResidentDischargeDataService();
        private int _pageSize = 20;

        public int FacilityResidentDischargeId { get; set; }
        public int FacilityResidentId { get; set; }
        /// <summary>
        /// Non-nullable, unlike the time fields below, so it is never null and defaults to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DischargedDate { get; set; }
        public DateTime? InsulinTimeOfLastDose { get; set; }
        public DateTime? InsulinTimeLastBS { get; set; }
        public DateTime? TimeOfDischarged { get; set; }
        public string InsulinAmountLastDose { get; set; }
        public string InsulinResultLastBS { get; set; }
        public string DischargedTo { get; set; }
        public string AdmissionDx { get; set; }
        public string AdditionalDx { get; set; }
        public string RelevantHistory { get; set; }
        public string Allergies { get; set; }
        public string RecentLabResults { get; set; }
        public string Amount { get; set; }
        public string Via { get; set; }
        public string Settings { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public string Location1 { get; set; }
        public string Location2 { get; set; }
        public string Location3 { get; set; }
        /// <summary>
        /// The numbered Description, Location and PressureUlcerStage strings are separate fields;
        /// nothing here checks that matching numbers are filled together.
        /// </summary>
        public string PressureUlcerStage1 { get; set; }
        public string PressureUlcerStage2 { get; set; }
        public string PressureUlcerStage3 { get; set; }
        public string OralDiet { get; set; }
        public string GTubeDiet { get; set; }
        public string Activity { get; set; }
        public string InsulinType { get; set; }
        public string NameToReviewedWith { get; set; }

        /// <summary>
        /// Transport flags are independent, so more than one can be true.
        /// </summary>
        public bool IsGurney { get; set; }
        public bool IsWC { get; set; }
        public bool IsAmbulance { get; set; }
        public bool IsVan { get; set; }
        public bool IsPrivateCar { get; set; }
        public bool IsFamilyAccompanied { get; set; }


        /// <summary>
        /// IsFullCode, IsDNR and IsPolst are separate bools with no check between them.
        /// </summary>
        public bool IsFullCode { get; set; }
        public bool IsDNR { get; set; }
        public bool IsPolst { get; set; }
        public bool IsGTube { get; set; }
        public bool IsFoleyCath { get; set; }
        public bool IsSupraPubicCath { get; set; }
        public bool IsTracheostomy { get; set; }
        public bool IsOxygen { get; set; }
        public bool IsVentilator { get; set; }
        public bool IsIntact { get; set; }
        public bool IsIncision { get; set; }
        public bool IsRash { get; set; }
        public bool IsPressureUlcer { get; set; }
        public bool IsLesions { get; set; }
        public bool IsMedicationSentWithFamily { get; set; }
        public bool IsInsulin { get; set; }
        public bool IsWrittenMedInstructionsGiven { get; set; }
        public bool IsPatient { get; set; }
        public bool IsFamily { get; set; }

        /// <summary>
        /// Display strings set from outside; none is computed from the DateTime fields in this
        /// class.
        /// </summary>
        public string StrUpdatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public string StrAdmittedDate { get; set; }
        public string StrDischargeDate { get; set; }
        public string StrTotalYear { get; set; }
        public string StrTimeOfDischarged { get; set; }
        public string FamilyAccompanied { get; set; }
        public string FamilyRelationship { get; set; }

        public string TransferDate { get; set; }

        /// <summary>
        /// Clears paging state first, so this fetch sends counter 0 to the service.
        /// </summary>
        public async Task<List<FacilityResidentDischarge>> GetRefreshedData()
        {
            _loadTriggerCount = 0;
            _isNoData = false;

            if (_isNoData)
            {
                return null;
            }


            // Requires the residentId constructor: with the parameterless one _residentId is null
            // and .Value throws InvalidOperationException.
            List<FacilityResidentDischarge> Data = await Task.Run(() =>
            {
                return _db.GetAllByResidentId(_loadTriggerCount, _pageSize, _residentId.Value);
            });

            _isNoData = Data.Count == 0 ? true : false;
            if (_isNoData)
            {
                return null;
            }

            _loadTriggerCount++;
            return Data;


        }

        public async Task<List<FacilityResidentDischarge>> GetData()
        {
            if (_isNoData)
            {
                return null;
            }


            List<FacilityResidentDischarge> Data = await Task.Run(() =>
            {
                return _db.GetAllByResidentId(_loadTriggerCount, _pageSize, _residentId.Value);
            });

            // An empty page sets _isNoData, and GetData then returns null without calling the
            // service until GetRefreshedData clears it.
            _isNoData = Data.Count == 0 ? true : false;
            if (_isNoData)
            {
                return null;
            }

            // Advances only after a non-empty page, so successive calls pass 0, 1, 2 in turn.
            _loadTriggerCount++;
            return Data;
        }

        public FacilityResidentDischarge()
        {

        }

        public FacilityResidentDischarge(int residentId)
        {
            _residentId = residentId;
        }
    }
}
