/*
 * Routes folio items either to tax exemption or to tax application, depending on the context's
 * action.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxFilter
{
    class TaxItemService : IFolioItemService
    {
        private readonly ITaxService _taxService;

        public TaxItemService(ITaxService taxService)
        {
            _taxService = taxService;
        }
        public async Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
           
            // The match uses ordinary string equality, so only the exact text Exemption applies
            // exemptions. Any other value, including null, applies taxes.
            if (folioContext.ActionDescriptor == "Exemption")
            {
                return await _taxService.ApplyTaxExemptionsAsync(folioContext, folioLineItems);
            }
            
            return await _taxService.ApplyTaxesAsync(folioContext, folioLineItems);
        }
    }
}
