/*
 * Runs a two-stage build. First, the folio item service for the context's own ledger type produces
 * the master items. Then, for fee ledgers only, the tax service runs over those master items to
 * produce the sub items. The tax stage gets the master output rather than the original line items,
 * so it works from the fee lines just built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Builder
{
    internal class MasterAndSubFolioItemBuilder : IFolioItemBuilder
    {
        private readonly IFolioItemServiceFactory _folioItemServiceFactory;

        internal MasterAndSubFolioItemBuilder(IFolioItemServiceFactory folioItemServiceFactory)
        {
            _folioItemServiceFactory = folioItemServiceFactory;
        }

        public async Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            var result = await BuildMasterFolioItemsAsync(folioContext, folioLineItems);

            // An empty master result is returned without calling the second stage.
            return result.Any() ? await BuildSubFolioItemsAsync(folioContext, result) : result;
        }

        private async Task<IEnumerable<FolioLineItem>> BuildMasterFolioItemsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            return await _folioItemServiceFactory.GetFolioItemService(folioContext.LedgerAccountType).BuildFolioItemAsync(folioContext, folioLineItems);
        }

        private async Task<IEnumerable<FolioLineItem>> BuildSubFolioItemsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            IFolioItemService folioItemService;
            switch (folioContext.LedgerAccountType)
            {
                case LedgerAccountType.Fee:
                    folioItemService = _folioItemServiceFactory.GetFolioItemService(LedgerAccountType.Tax);
                    break;

                // Any ledger type other than Fee has no sub stage, so the master items pass
                // through unchanged.
                default:
                    return folioLineItems;
            }

            return await folioItemService.BuildFolioItemAsync(folioContext, folioLineItems);
        }
    }
}
