/*
 * Declares two async lookups, each returning a sequence: tax template items by tax criteria, and
 * fee template items by fee criteria.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Interface
{
    public interface IFolioMetadata
    {
        Task<IEnumerable<TaxItem>> GetTaxTemplateItemsAsync(TaxItemCriteria taxItemCriteria);

        Task<IEnumerable<FeeItem>> GetFeeTemplateItemsAsync(FeeItemCriteria feeItemCriteria);
    }
}
