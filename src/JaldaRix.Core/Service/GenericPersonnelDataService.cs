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
        private static GenericPersonnelRepository _genericPersonnelRepository = new GenericPersonnelRepository();
              
        public async Task<List<GenericPersonnel>> GetAllCaregiverByFacility(int facilityId)
        {
            var list = await _genericPersonnelRepository.GetAllCaregiverByFacility(facilityId);
            return list;
        }
        public async Task<List<GenericPersonnel>> GetAllSpecialistByFacility(int facilityId)
        {
            var list = await _genericPersonnelRepository.GetAllSpecialistByFacility(facilityId);
            return list;
        }

        public async Task<List<GenericPersonnel>> GetCaregiverByUserId(int userId)
        {
            var list = await _genericPersonnelRepository.GetCaregiverByUserId(userId);
            return list;
        }

        public async Task<object> GetPersonnelIdByUserId(int userId)
        {
            return await _genericPersonnelRepository.GetPersonnelIdByUserId(userId);
        }

        public async Task<GenericPersonnel> GetCaregiverDetails(int userId)
        {
            GenericPersonnel list = await _genericPersonnelRepository.GetCaregiverDetails(userId);
            return list;
        }


        public async Task<string> PostUpdateGenericPersonnel(GenericPersonnel m)
        {
            var item = _genericPersonnelRepository.PostUpdateGenericPersonnel(m);
            return await item;
        }

        public async Task<string> PostUpdateGenericPersonnelWithImage(GenericPersonnel m, Stream image)
        {
            var item = _genericPersonnelRepository.PostUpdateGenericPersonnelWithImage(m, image);
            return await item;
        }

        public async Task<string> PostUpdateGenericPersonnelOtherInfo(GenericPersonnel m)
        {
            var item = _genericPersonnelRepository.PostUpdateGenericPersonnelOtherInfo(m);
            return await item;
        }


        public async Task<List<GenericPersonnelDocument>> GetAllRequiredDocByPersonnelId(int personnelId)
        {
            var list = await _genericPersonnelRepository.GetAllRequiredDocByPersonnelId(personnelId);
            return list;
        }




        public async Task<string> PostRequiredDoc(int genericPersonnelId, int genericPersonnelDocumentNameId, int userId, string fileName, Stream fileStream)
        {
            var item = _genericPersonnelRepository.PostRequiredDoc(genericPersonnelId, genericPersonnelDocumentNameId, userId, fileName, fileStream);
            return await item;
        }

        public async Task<string> GetDownloadUploadedRequiredDoc(int genericPersonnelDocumentId)
        {
            return await _genericPersonnelRepository.GetDownloadUploadedRequiredDoc(genericPersonnelDocumentId);
        }

        public async Task<string> GetDownloadDocusign(int genericPersonnelDocumentId, int userId)
        {
            return await _genericPersonnelRepository.GetDownloadDocusign(genericPersonnelDocumentId, userId);
        }

        public async Task<string> PostRemoveUploadedFile(int genericPersonnelDocumentId, int userId)
        {
            var item = _genericPersonnelRepository.PostRemoveUploadedFile(genericPersonnelDocumentId, userId);
            return await item;
        }


        public async Task<string> SendDocuSign(int genericPersonnelDocumentId, int genericPersonnelDocumentNameId, int genericPersonnelId, int userId)
        {
            var item = _genericPersonnelRepository.SendDocuSign(genericPersonnelDocumentId, genericPersonnelDocumentNameId, genericPersonnelId, userId);
            return await item;
        }


    }
}
