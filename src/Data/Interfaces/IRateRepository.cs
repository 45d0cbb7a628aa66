/*
 * Declares two async lookups over a set of rate ids: one returns rate metadata, the other an
 * int-to-int dictionary.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Data.Interfaces
{
    public interface IRateRepository
    {
        Task<RateMetaData> GetRateIntervalType(IEnumerable<int> rateIds);

        Task<Dictionary<int, int>> GetRateIntervalLengthsAsync(IEnumerable<int> rateIds);
    }
}
