/*
 * Declares an empty service class with no fields or methods.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;

namespace JaldaRix.Core.Service
{
    public class FacilityResidentAppraisalDataService
    {
    }
}
