/*
 * Declares a synchronous pass that takes a context, a sequence of folio line items and a
 * property's tax data, and returns a line-item sequence.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    public interface ITaxExemptionService
    {
        IEnumerable<FolioLineItem> ApplyTaxExemptions(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems, PropertyTaxItem propertyTaxItem);
    }
}
