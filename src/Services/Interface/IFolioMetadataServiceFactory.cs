/*
 * Returns the metadata service chosen for a given ledger account type.
 */
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Interface
{
    internal interface IFolioMetadataServiceFactory
    {
        IFolioMetadataService GetFolioMetadataService(LedgerAccountType ledgerAccountType);
    }
}
