/*
 * Declares one async lookup that builds a PropertyTaxItem from tax item criteria.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Data.Interfaces
{
    internal interface ITaxRepository
    {
        Task<PropertyTaxItem> GetTaxItemsAsync(TaxItemCriteria taxItemCriteria);
    }
}
