/*
 * Declares one async lookup that returns the list of fee items matching some fee criteria.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Data.Interfaces
{
    internal interface IFeeRepository
    {
        Task<List<FeeItem>> GetFeesAsync(FeeItemCriteria feeItemCriteria);
    }
}
