using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityResidentDataService
    {
        private static FacilityResidentRepository _facilityResidentRepository = new FacilityResidentRepository();
        private static FacilityResidentPharmacyListRepository _facilityResidentPharmacyListRepository = new FacilityResidentPharmacyListRepository();

        public async Task<List<FacilityResidentPharmacyList>> GetAllPharma()
        {
            var list = await _facilityResidentPharmacyListRepository.GetAll();
            return list;

        }

        public async Task<List<FacilityResident>> GetAllFacilityResidentByFacilityId(int facilityId, int userId)
        {
            var list = await _facilityResidentRepository.GetAllFacilityResidentByFacilityId(facilityId, userId);
            return list;

        }

        public async Task<List<FacilityResident>> GetAllActiveFacilityResidentByFacilityId(int facilityId, int userId)
        {
            var list = await _facilityResidentRepository.GetAllActiveFacilityResidentByFacilityId(facilityId, userId);
            return list;

        }


        public async Task<string> SendDocuSign(int facilityResidentDocumentId, int facilityResidentDocNameId, int facilityResidentId, int userId)
        {
            var item = _facilityResidentRepository.SendDocuSign(facilityResidentDocumentId, facilityResidentDocNameId, facilityResidentId, userId);
            return await item;
        }



        public async Task<List<FacilityResidentDocument>> GetAllRequiredDocByResidentId(int facilityresidentId)
        {
            var list = await _facilityResidentRepository.GetAllRequiredDocByResidentId(facilityresidentId);
            return list;
        }

        public async Task<string> PostUpdateResidentProfile(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentProfile(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentProfileWithImage(FacilityResident m, Stream image)
        {
            var item = _facilityResidentRepository.UpdateResidentProfileWithImage(m, image);
            return await item;
        }
        
        public async Task<string> PostAddResidentProfile(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostAddResidentProfile(m);
            return await item;
        }

       
        
        public async Task<string> PostRequiredDoc(int residentId, int residentDocumentNameId, int userId, string fileName, Stream fileStream)
        {
            var item = _facilityResidentRepository.PostRequiredDoc(residentId, residentDocumentNameId, userId, fileName, fileStream);
            return await item;
        }

        public async Task<string> PostUpdateResidentFacility(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentFacility(m);
            return await item;
        }
        public async Task<string> PostUpdateResidentBilling(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentBilling(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentMedical(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentMedical(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentPiorAddress(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentPiorAddress(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentOthers(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentOthers(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentContact1(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentContact1(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentContact2(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentContact2(m);
            return await item;
        }

        public async Task<string> PostUpdateResidentInsurance(FacilityResident m)
        {
            var item = _facilityResidentRepository.PostUpdateResidentInsurance(m);
            return await item;
        }


        public async Task<ObservableCollection<FacilityResident>> GetAllByFacilityId(int facilityId)
        {
            var list = await _facilityResidentRepository.GetAllByFacilityId(facilityId);
            return list;
        }

        public async Task<ObservableCollection<FacilityResident>> GetAllActiveByFacilityId(int facilityId)
        {
            var list = await _facilityResidentRepository.GetAllActiveByFacilityId(facilityId);
            return list;
        }

        public async Task<FacilityResident> GetResidentByResidentId(int residentId)
        {
            FacilityResident f = await _facilityResidentRepository.GetResidentByResidentId(residentId);
            return f;
        }

        public async Task<string> GetDownloadEmergency(int residentId, int facilityId)
        {
            return await _facilityResidentRepository.GetDownloadEmergency(residentId, facilityId);
        }

        public async Task<string> GetDownloadADL(int residentId, string datefrom, string dateTo, int facilityId)
        {
            return await _facilityResidentRepository.GetDownloadADL(residentId, datefrom, dateTo, facilityId);
        }

        public async Task<string> GetDownloadProgressNote(int residentId, string datefrom, string dateTo, int facilityId)
        {
            return await _facilityResidentRepository.GetDownloadProgressNote(residentId, datefrom, dateTo, facilityId);
        }

        public async Task<string> GetDownloadFacesheet(int residentId)
        {
            return await _facilityResidentRepository.GetDownloadFacesheet(residentId);
        }

        public async Task<string> GetDownloadUploadedRequiredDoc(int facilityResidentDocumentId)
        {
            return await _facilityResidentRepository.GetDownloadUploadedRequiredDoc(facilityResidentDocumentId);
        }

        public async Task<string> GetDownloadDocusign(int facilityResidentDocumentId, int userId)
        {
            return await _facilityResidentRepository.GetDownloadDocusign(facilityResidentDocumentId, userId);
        }

        public async Task<string> PostRemoveUploadedFile(int facilityResidentDocumentId, int userId)
        {
            var item = _facilityResidentRepository.PostRemoveUploadedFile(facilityResidentDocumentId, userId);
            return await item;
        }

    }
}
