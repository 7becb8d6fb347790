/*
 * Passes progress-note requests straight to one ProgressNoteRepository, forwarding each argument
 * unchanged and returning that repository's task without awaiting it. Results, nulls and
 * exceptions are therefore whatever the repository produces.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JaldaRix.Core.Repository;
using JaldaRix.Core.Model;

namespace JaldaRix.Core.Service
{
    public class ProgressNoteDataService
    {
        /// <summary>
        /// Static, so every ProgressNoteDataService instance shares one repository, created once
        /// for the type.
        /// </summary>
        private static ProgressNoteRepository _progressNoteRepository = new ProgressNoteRepository();
        public Task<List<ProgressNote>> GetAllProgressNoteByResidentId(int residentId)
        {
            return _progressNoteRepository.GetAllProgressNoteByResidentId(residentId);
        }
        /// <summary>
        /// The date range travels as strings and is not parsed or checked here.
        /// </summary>
        public Task<List<ProgressNote>> GetAllProgressNoteByDate(int residentId, string dateFrom, string dateTo, int categoryId, int personnelId)
        {
            return _progressNoteRepository.GetAllProgressNoteByDate(residentId, dateFrom, dateTo, categoryId, personnelId);
        }
        public Task<List<ProgressNote>> AddProgressNoteByResidentId(int userId, int residentId, string date, int categoryId, int enteredById, string note)
        {
            return _progressNoteRepository.AddProgressNoteByResidentId(userId, residentId, date, categoryId, enteredById, note);
        }
        public Task<List<ProgressNote>> GetAllProgressNotePreText()
        {
            return _progressNoteRepository.GetAllProgressNotePreText();
        }
        public Task<object> AddProgressNote(int residentId, int userId, int preTextId, int personnelId, string description, int facilityResidentProgressNoteId)
        {
            return _progressNoteRepository.AddProgressNote(residentId, userId, preTextId, personnelId, description, facilityResidentProgressNoteId);
        }
        /// <summary>
        /// Takes the same six arguments as AddProgressNote, in the same order, and passes all of
        /// them through.
        /// </summary>
        public Task<object> DeleteProgressNote(int residentId, int userId, int preTextId, int personnelId, string description, int facilityResidentProgressNoteId)
        {
            return _progressNoteRepository.DeleteProgressNote(residentId, userId, preTextId, personnelId, description, facilityResidentProgressNoteId);
        }
    }
}
