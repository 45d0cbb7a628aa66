/*
 * Selects a tax calculation from the calculation metadata, the line item and the tax item taken
 * together.
 */
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    public interface ITaxCalculationResolver
    {
        ITaxCalculation Resolve(TaxCalculationMetaData taxCalculationMetaData, FolioLineItem folioLineItem, TaxItem taxItem);
    }
}
