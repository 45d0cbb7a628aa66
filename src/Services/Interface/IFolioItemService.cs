/*
 * Declares an internal async step that takes a folio context and line items and returns a sequence
 * of line items.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Interface
{
    internal interface IFolioItemService
    {
        Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);
    }
}
