/*
 * Constructing an instance stores the given token and RestClient's API URL in BaseRepository's
 * static fields, overwriting any earlier values.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Repository;

namespace JaldaRix.Core.Service
{
    public class Initialize
    {
        public Initialize(string token)
        {
            BaseRepository._token = token;
            BaseRepository._baseUrl = RestClient._apiUrl;
        }

    }
}
