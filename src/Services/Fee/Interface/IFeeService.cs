/*
 * Declares the async entry point that takes a folio context and line items and returns fee line
 * items.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Fee.Interface
{
    public interface IFeeService
    {
        Task<IEnumerable<FolioLineItem>> GetFeeLineItemsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);
    }
}
