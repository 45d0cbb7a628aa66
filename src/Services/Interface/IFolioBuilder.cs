/*
 * Declares an async build over a folio context and existing line items that yields the resulting
 * sequence of line items.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Interface
{
    public interface IFolioBuilder
    {
        Task<IEnumerable<FolioLineItem>> BuildFolioAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);
    }
}
