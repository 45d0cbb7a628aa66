/*
 * Builds folio items by asking the factory for a service matching the context's ledger account
 * type and handing the whole build to it; the builder keeps no state besides the factory.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Builder
{
    internal class SubFolioItemBuilder: IFolioItemBuilder
    {
        private readonly IFolioItemServiceFactory _folioItemServiceFactory;

        internal SubFolioItemBuilder(IFolioItemServiceFactory folioItemServiceFactory)
        {
            _folioItemServiceFactory = folioItemServiceFactory;
        }

        public async Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            // The result is whatever the chosen service returns, unchanged.
            return await _folioItemServiceFactory.GetFolioItemService(folioContext.LedgerAccountType)
                .BuildFolioItemAsync(folioContext,folioLineItems);
        }
    }
}
