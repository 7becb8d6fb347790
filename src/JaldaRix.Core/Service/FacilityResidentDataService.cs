/*
 * Covers a facility's residents: listing them, reading and updating each part of a profile,
 * required documents, signature requests and report downloads. Two static repositories back it:
 * GetAllPharma alone uses the pharmacy list repository, and every other method uses the resident
 * repository. Each method awaits exactly one repository call with its arguments in the same order
 * and returns the result unchanged, so faults reach the caller. Profile edits are split into
 * separate section calls, and each takes the whole FacilityResident model.
 */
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
        /// <summary>
        /// Created once when the class is first used and shared by every instance. Every method
        /// except GetAllPharma goes through it.
        /// </summary>
        private static FacilityResidentRepository _facilityResidentRepository = new FacilityResidentRepository();
        /// <summary>
        /// The second shared repository, used only by GetAllPharma.
        /// </summary>
        private static FacilityResidentPharmacyListRepository _facilityResidentPharmacyListRepository = new FacilityResidentPharmacyListRepository();

        public async Task<List<FacilityResidentPharmacyList>> GetAllPharma()
        {
            return await _facilityResidentPharmacyListRepository.GetAll();

        }

        /// <summary>
        /// Returns a List and takes a userId. GetAllByFacilityId further down returns an
        /// ObservableCollection and needs only the facility ID.
        /// </summary>
        public async Task<List<FacilityResident>> GetAllFacilityResidentByFacilityId(int facilityId, int userId)
        {
            return await _facilityResidentRepository.GetAllFacilityResidentByFacilityId(facilityId, userId);

        }

        /// <summary>
        /// Same shape as the method above, but it calls the repository's active-only variant.
        /// </summary>
        public async Task<List<FacilityResident>> GetAllActiveFacilityResidentByFacilityId(int facilityId, int userId)
        {
            return await _facilityResidentRepository.GetAllActiveFacilityResidentByFacilityId(facilityId, userId);

        }


        /// <summary>
        /// Takes the document ID, its document name ID, the resident ID and the acting user ID,
        /// forwarded in that order. All four are int, so the compiler does not check their order,
        /// and the string result is returned unread.
        /// </summary>
        public async Task<string> SendDocuSign(int facilityResidentDocumentId, int facilityResidentDocNameId, int facilityResidentId, int userId)
        {
            return await _facilityResidentRepository.SendDocuSign(facilityResidentDocumentId, facilityResidentDocNameId, facilityResidentId, userId);
        }



        public async Task<List<FacilityResidentDocument>> GetAllRequiredDocByResidentId(int facilityresidentId)
        {
            return await _facilityResidentRepository.GetAllRequiredDocByResidentId(facilityresidentId);
        }

        /// <summary>
        /// Each PostUpdateResident method below passes the whole model to its own repository call.
        /// The repository, not this service, decides which fields each section writes.
        /// </summary>
        public async Task<string> PostUpdateResidentProfile(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentProfile(m);
        }

        /// <summary>
        /// Calls the repository method named UpdateResidentProfileWithImage, which has no Post
        /// prefix. This method neither rewinds nor disposes the image stream.
        /// </summary>
        public async Task<string> PostUpdateResidentProfileWithImage(FacilityResident m, Stream image)
        {
            return await _facilityResidentRepository.UpdateResidentProfileWithImage(m, image);
        }
        
        /// <summary>
        /// Adds a new resident from the model and returns the string result unread.
        /// </summary>
        public async Task<string> PostAddResidentProfile(FacilityResident m)
        {
            return await _facilityResidentRepository.PostAddResidentProfile(m);
        }

       
        
        /// <summary>
        /// Uploads one required document, forwarding fileName and fileStream untouched. This method
        /// neither rewinds nor disposes the stream.
        /// </summary>
        public async Task<string> PostRequiredDoc(int residentId, int residentDocumentNameId, int userId, string fileName, Stream fileStream)
        {
            return await _facilityResidentRepository.PostRequiredDoc(residentId, residentDocumentNameId, userId, fileName, fileStream);
        }

        public async Task<string> PostUpdateResidentFacility(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentFacility(m);
        }
        public async Task<string> PostUpdateResidentBilling(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentBilling(m);
        }

        public async Task<string> PostUpdateResidentMedical(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentMedical(m);
        }

        public async Task<string> PostUpdateResidentPriorAddress(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentPriorAddress(m);
        }

        public async Task<string> PostUpdateResidentOthers(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentOthers(m);
        }

        /// <summary>
        /// Contact1 and Contact2 are separate calls with the same shape; each forwards the same
        /// model to its own repository method.
        /// </summary>
        public async Task<string> PostUpdateResidentContact1(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentContact1(m);
        }

        public async Task<string> PostUpdateResidentContact2(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentContact2(m);
        }

        public async Task<string> PostUpdateResidentInsurance(FacilityResident m)
        {
            return await _facilityResidentRepository.PostUpdateResidentInsurance(m);
        }


        /// <summary>
        /// Unlike GetAllFacilityResidentByFacilityId, this takes no userId and returns an
        /// ObservableCollection.
        /// </summary>
        public async Task<ObservableCollection<FacilityResident>> GetAllByFacilityId(int facilityId)
        {
            return await _facilityResidentRepository.GetAllByFacilityId(facilityId);
        }

        public async Task<ObservableCollection<FacilityResident>> GetAllActiveByFacilityId(int facilityId)
        {
            return await _facilityResidentRepository.GetAllActiveByFacilityId(facilityId);
        }

        public async Task<FacilityResident> GetResidentByResidentId(int residentId)
        {
            return await _facilityResidentRepository.GetResidentByResidentId(residentId);
        }

        /// <summary>
        /// Each GetDownload method returns the repository's string without reading it.
        /// </summary>
        public async Task<string> GetDownloadEmergency(int residentId, int facilityId)
        {
            return await _facilityResidentRepository.GetDownloadEmergency(residentId, facilityId);
        }

        /// <summary>
        /// datefrom and dateTo are strings forwarded unparsed, so the caller must supply the format
        /// the repository expects. GetDownloadProgressNote works the same way.
        /// </summary>
        public async Task<string> GetDownloadADL(int residentId, string datefrom, string dateTo, int facilityId)
        {
            return await _facilityResidentRepository.GetDownloadADL(residentId, datefrom, dateTo, facilityId);
        }

        public async Task<string> GetDownloadProgressNote(int residentId, string datefrom, string dateTo, int facilityId)
        {
            return await _facilityResidentRepository.GetDownloadProgressNote(residentId, datefrom, dateTo, facilityId);
        }

        /// <summary>
        /// Needs only the resident ID, unlike the emergency, ADL and progress note downloads, which
        /// also take a facility ID.
        /// </summary>
        public async Task<string> GetDownloadFacesheet(int residentId)
        {
            return await _facilityResidentRepository.GetDownloadFacesheet(residentId);
        }

        public async Task<string> GetDownloadUploadedRequiredDoc(int facilityResidentDocumentId)
        {
            return await _facilityResidentRepository.GetDownloadUploadedRequiredDoc(facilityResidentDocumentId);
        }

        /// <summary>
        /// Takes the acting user ID as well as the document ID, unlike
        /// GetDownloadUploadedRequiredDoc.
        /// </summary>
        public async Task<string> GetDownloadDocusign(int facilityResidentDocumentId, int userId)
        {
            return await _facilityResidentRepository.GetDownloadDocusign(facilityResidentDocumentId, userId);
        }

        /// <summary>
        /// Removes an uploaded file by document ID, passing the acting user ID, and returns the
        /// result unread.
        /// </summary>
        public async Task<string> PostRemoveUploadedFile(int facilityResidentDocumentId, int userId)
        {
            return await _facilityResidentRepository.PostRemoveUploadedFile(facilityResidentDocumentId, userId);
        }

    }
}
