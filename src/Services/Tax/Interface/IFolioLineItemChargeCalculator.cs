/*
 * Declares an async step that takes a property's tax data, folio line items and a context, and
 * returns the resulting line items.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    public interface IFolioLineItemChargeCalculator
    {
        Task<IEnumerable<FolioLineItem>> ApplyAsync(PropertyTaxItem propertyTaxItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext);
    }
}
