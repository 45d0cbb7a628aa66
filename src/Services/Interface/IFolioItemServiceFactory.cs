/*
 * Returns the folio item service chosen for a ledger account type.
 */
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Interface
{
    internal interface IFolioItemServiceFactory
    {
        IFolioItemService GetFolioItemService(LedgerAccountType ledgerAccountType);
    }
}
