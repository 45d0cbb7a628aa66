/*
 * Front end for fetching fee and tax template items. It asks a factory for the metadata service
 * that matches a ledger account type, casts it to the concrete service, and forwards the criteria
 * to it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services.Factory;
using zenraLix.Folio.Core.Services.Fee;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Services.Tax;
using zenraLix.Folio.Core.Services.Tax.TaxFilter;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Metadata
{
    public class FolioMetadata: IFolioMetadata
    {
        private readonly IFolioMetadataServiceFactory _folioMetadataServiceFactory;

        /// <summary>
        /// The public constructor builds its factory from service settings; the internal one
        /// accepts any factory.
        /// </summary>
        public FolioMetadata(IServiceSetting serviceSetting) 
            : this(new FolioMetadataServiceFactory(serviceSetting))
        {
            
        }

        internal FolioMetadata(IFolioMetadataServiceFactory folioMetadataServiceFactory)
        {
            _folioMetadataServiceFactory = folioMetadataServiceFactory;
        }

        public async Task<IEnumerable<FeeItem>> GetFeeTemplateItemsAsync(FeeItemCriteria feeItemCriteria)
        {
            // The factory must return a FeeItemMetaDataService for LedgerAccountType.Fee; any
            // other type makes the as-cast null and the following call throws.
            var feeMetadataService = _folioMetadataServiceFactory.GetFolioMetadataService(LedgerAccountType.Fee) as FeeItemMetaDataService;
            return await feeMetadataService.GetFeeItemsAsync(feeItemCriteria);
        }

        public async Task<IEnumerable<TaxItem>> GetTaxTemplateItemsAsync(TaxItemCriteria taxItemCriteria)
        {
            // Likewise, LedgerAccountType.Tax must yield a TaxItemMetadataService.
            var taxMetadataService = _folioMetadataServiceFactory.GetFolioMetadataService(LedgerAccountType.Tax) as TaxItemMetadataService;
            return await taxMetadataService.GetTaxItemsAsync(taxItemCriteria);
        }
    }
}
