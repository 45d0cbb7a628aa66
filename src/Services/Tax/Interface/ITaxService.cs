/*
 * Declares two async passes over folio line items within a folio context: one for taxes and one
 * for tax exemptions. Each pass returns the resulting sequence.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    internal interface ITaxService
    {
        Task<IEnumerable<FolioLineItem>> ApplyTaxesAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);

        Task<IEnumerable<FolioLineItem>> ApplyTaxExemptionsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);
    }
}
