/*
 * Builds only master items by passing the context and line items straight to the folio item
 * service the factory returns for the context's ledger type, returning that service's result
 * without changing it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Builder
{
    internal class MasterFolioItemBuilder : IFolioItemBuilder
    {
        private readonly IFolioItemServiceFactory _folioItemServiceFactory;

        internal MasterFolioItemBuilder(IFolioItemServiceFactory folioItemServiceFactory)
        {
            _folioItemServiceFactory = folioItemServiceFactory;
        }

        public async Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            return await _folioItemServiceFactory.GetFolioItemService(folioContext.LedgerAccountType).BuildFolioItemAsync(folioContext, folioLineItems);
        }
    }
}
