/*
 * Declares a synchronous step that derives folio line items from one fee item, the existing line
 * items and the folio context.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;

namespace zenraLix.Folio.Core.Services.Fee.Interface
{
    internal interface IFeeCalculationStrategy
    {
        IEnumerable<FolioLineItem> CreateFeeLineItems(FeeItem feeItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext);
    }
}
