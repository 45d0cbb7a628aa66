/*
 * Applies taxes to folio line items. It builds tax criteria from the folio context and the items'
 * ledger account ids, and loads the matching property tax items. When there are none, it only
 * guarantees non-null SubTransactions. Otherwise it filters the taxes with a strategy resolved
 * from the context, has the charge calculator produce the taxed items, and then applies exemptions
 * to them. ApplyTaxExemptionsAsync reloads the tax items and runs only the exemption step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Extensions;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.Core.Services.Tax.TaxHelpers;
using zenraLix.Folio.Core.Services.Tax.TaxCalculations;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    internal class TaxService : ITaxService
    {
        private readonly ITaxRepository _taxRepository;
        private readonly IFolioLineItemChargeCalculator _folioLineItemChargeCalculator;
        private readonly ITaxExemptionService _taxExemptionService;
        private readonly ITaxFilterStrategyResolver _taxFilterStrategyResolver;

        internal TaxService(ITaxRepository taxRepository, IFolioLineItemChargeCalculator folioLineItemChargeCalculator, ITaxExemptionService taxExemptionService, ITaxFilterStrategyResolver taxFilterStrategyResolver)
        {
            _taxRepository = taxRepository;
            _folioLineItemChargeCalculator = folioLineItemChargeCalculator;
            _taxExemptionService = taxExemptionService;
            _taxFilterStrategyResolver = taxFilterStrategyResolver;
        }

        public async Task<IEnumerable<FolioLineItem>> ApplyTaxesAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            var taxItemCriteria = folioContext.ToTaxItemCriteria(folioLineItems.GetLedgerAccountIds());
            var propertyTaxItem = await _taxRepository.GetTaxItemsAsync(taxItemCriteria);
            if (propertyTaxItem.TaxItems == null || !propertyTaxItem.TaxItems.Any())
            {
                // Items with null SubTransactions get an empty list so that callers can enumerate
                // them; existing lists are left as they are.
                foreach (var folioLineItem in folioLineItems.Where(x => x.SubTransactions is null))
                {
                    folioLineItem.SubTransactions = new List<FolioLineItem>();
                }
                // The new list holds the same item objects, not copies of them.
                return new List<FolioLineItem>(folioLineItems);
            }

            var filterStrategy = _taxFilterStrategyResolver.Resolve(folioContext);
            // The filtered set replaces TaxItems on the loaded object, so both the calculator and
            // the exemption step see only the taxes that passed the filter.
            propertyTaxItem.TaxItems = filterStrategy.Filter(propertyTaxItem.TaxItems);

            var ledgerAccountItems =
                await _folioLineItemChargeCalculator.ApplyAsync(propertyTaxItem, folioLineItems, folioContext);

            // Exemptions run after calculation on the calculated items; their return value is not
            // used here, so the method returns ledgerAccountItems itself.
            _taxExemptionService.ApplyTaxExemptions(folioContext, ledgerAccountItems, propertyTaxItem);

            return ledgerAccountItems;
        }

        public async Task<IEnumerable<FolioLineItem>> ApplyTaxExemptionsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            var taxItemCriteria = folioContext.ToTaxItemCriteria(folioLineItems.GetLedgerAccountIds());
            var propertyTaxItem = await _taxRepository.GetTaxItemsAsync(taxItemCriteria);

            // Here no filter strategy is applied and there is no empty check, and the exemption
            // service's result is returned directly.
            return _taxExemptionService.ApplyTaxExemptions(folioContext, folioLineItems, propertyTaxItem);
        }
    }
}
