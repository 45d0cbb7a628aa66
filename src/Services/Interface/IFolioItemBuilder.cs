/*
 * Declares an internal async build of the same shape: a folio context and line items go in, and a
 * sequence of line items comes out.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Interface
{
    internal interface IFolioItemBuilder
    {
        Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);
    }
}
