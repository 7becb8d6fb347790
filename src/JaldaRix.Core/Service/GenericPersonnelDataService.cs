/*
 * Covers personnel records: caregiver and specialist lists, caregiver lookups by user, and profile
 * updates with or without a photo. It also handles required documents: upload, download, removal
 * and signature requests. Every method awaits one call on a static repository that all instances
 * share and returns its result unchanged. The document methods follow the same pattern as those in
 * the resident data service, keyed by personnel IDs instead of resident IDs.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class GenericPersonnelDataService
    {
        /// <summary>
        /// Created once when the class is first used and shared by every instance.
        /// </summary>
        private static GenericPersonnelRepository _genericPersonnelRepository = new GenericPersonnelRepository();
              
        public async Task<List<GenericPersonnel>> GetAllCaregiverByFacility(int facilityId)
        {
            return await _genericPersonnelRepository.GetAllCaregiverByFacility(facilityId);
        }
        public async Task<List<GenericPersonnel>> GetAllSpecialistByFacility(int facilityId)
        {
            return await _genericPersonnelRepository.GetAllSpecialistByFacility(facilityId);
        }

        /// <summary>
        /// Returns a list even though it looks up by a single user ID.
        /// </summary>
        public async Task<List<GenericPersonnel>> GetCaregiverByUserId(int userId)
        {
            return await _genericPersonnelRepository.GetCaregiverByUserId(userId);
        }

        /// <summary>
        /// The result is typed as object, so callers must cast it.
        /// </summary>
        public async Task<object> GetPersonnelIdByUserId(int userId)
        {
            return await _genericPersonnelRepository.GetPersonnelIdByUserId(userId);
        }

        /// <summary>
        /// Takes a user ID rather than a personnel ID and returns a single record.
        /// </summary>
        public async Task<GenericPersonnel> GetCaregiverDetails(int userId)
        {
            return await _genericPersonnelRepository.GetCaregiverDetails(userId);
        }


        public async Task<string> PostUpdateGenericPersonnel(GenericPersonnel m)
        {
            return await _genericPersonnelRepository.PostUpdateGenericPersonnel(m);
        }

        /// <summary>
        /// The image stream is passed on without being rewound or disposed here.
        /// </summary>
        public async Task<string> PostUpdateGenericPersonnelWithImage(GenericPersonnel m, Stream image)
        {
            return await _genericPersonnelRepository.PostUpdateGenericPersonnelWithImage(m, image);
        }

        /// <summary>
        /// A separate update call for the other-info section, though the whole model is still sent.
        /// </summary>
        public async Task<string> PostUpdateGenericPersonnelOtherInfo(GenericPersonnel m)
        {
            return await _genericPersonnelRepository.PostUpdateGenericPersonnelOtherInfo(m);
        }


        public async Task<List<GenericPersonnelDocument>> GetAllRequiredDocByPersonnelId(int personnelId)
        {
            return await _genericPersonnelRepository.GetAllRequiredDocByPersonnelId(personnelId);
        }




        /// <summary>
        /// Takes the personnel ID, document name ID, acting user ID, file name and stream, in that
        /// order. The stream is neither rewound nor disposed here.
        /// </summary>
        public async Task<string> PostRequiredDoc(int genericPersonnelId, int genericPersonnelDocumentNameId, int userId, string fileName, Stream fileStream)
        {
            return await _genericPersonnelRepository.PostRequiredDoc(genericPersonnelId, genericPersonnelDocumentNameId, userId, fileName, fileStream);
        }

        public async Task<string> GetDownloadUploadedRequiredDoc(int genericPersonnelDocumentId)
        {
            return await _genericPersonnelRepository.GetDownloadUploadedRequiredDoc(genericPersonnelDocumentId);
        }

        /// <summary>
        /// Needs the acting user ID as well as the document ID.
        /// </summary>
        public async Task<string> GetDownloadDocusign(int genericPersonnelDocumentId, int userId)
        {
            return await _genericPersonnelRepository.GetDownloadDocusign(genericPersonnelDocumentId, userId);
        }

        public async Task<string> PostRemoveUploadedFile(int genericPersonnelDocumentId, int userId)
        {
            return await _genericPersonnelRepository.PostRemoveUploadedFile(genericPersonnelDocumentId, userId);
        }


        /// <summary>
        /// Takes the document ID, document name ID, personnel ID and user ID, in the same order as
        /// the resident version. The string result is returned unread.
        /// </summary>
        public async Task<string> SendDocuSign(int genericPersonnelDocumentId, int genericPersonnelDocumentNameId, int genericPersonnelId, int userId)
        {
            return await _genericPersonnelRepository.SendDocuSign(genericPersonnelDocumentId, genericPersonnelDocumentNameId, genericPersonnelId, userId);
        }


    }
}
