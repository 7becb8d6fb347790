using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class HolidayDataService
    {
        private static HolidayRepository _repository = new HolidayRepository();

        public async Task<List<Holiday>> GetAllHoliday(int page, int pageSize, int facilityId)
        {
            var list = await _repository.GetAllHoliday(page, pageSize, facilityId);
            return list;

        }

        public async Task<Holiday> GetById(int holidayId)
        {
            Holiday f = await _repository.GetById(holidayId);
            return f;
        }

        public async Task<string> Delete(int holidayId, int updatedById)
        {
            string s = await _repository.Delete(holidayId, updatedById);
            return s;
        }

        public async Task<string> Save(Holiday f)
        {
            string s = await _repository.Save(f);
            return s; 
        }
    }
}
