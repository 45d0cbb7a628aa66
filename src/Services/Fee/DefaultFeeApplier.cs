/*
 * Builds fee line items only from the room charges among the folio's items. It returns an empty
 * result when the helper finds no room charges or the repository finds no matching fees. Otherwise
 * it resolves a calculation strategy for each fee from its calculation method and the rate
 * interval type, and concatenates the line items each strategy creates, in fee order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Extensions;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee
{
    internal class DefaultFeeApplier : IFeeApplier
    {
        private readonly IFeeCalculationStrategyResolver _feeCalculationStrategyResolver;
        private readonly IFeeHelper _feeHelper;
        private readonly IFeeRepository _feeRepository;
        private readonly IRateRepository _rateRepository;

        public DefaultFeeApplier(IFeeCalculationStrategyResolver feeCalculationStrategyResolver, IFeeHelper feeHelper, IFeeRepository feeRepository, IRateRepository rateRepository)
        {
            _feeCalculationStrategyResolver = feeCalculationStrategyResolver;
            _feeHelper = feeHelper;
            _feeRepository = feeRepository;
            _rateRepository = rateRepository;
        }

        public async Task<IEnumerable<FolioLineItem>> GetFeeLineItemsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            var roomChargeItems = _feeHelper.FilterRoomChargeItems(folioLineItems);
            // Checking room charges first means no fee lookup happens when there is nothing to
            // charge.
            if (roomChargeItems.IsNullOrEmpty())
            {
                return Enumerable.Empty<FolioLineItem>();
            }

            var feeItems = await _feeRepository.GetFeesAsync(folioContext.ToFeeItemCriteria());
            if (feeItems.IsNullOrEmpty())
            {
                return Enumerable.Empty<FolioLineItem>();
            }

            // The interval type comes from the distinct ReferenceIds of all line items, not only
            // the room charges.
            var rateMetaData  = await _rateRepository.GetRateIntervalType(folioLineItems.Select(x => x.ReferenceId).Distinct());

            var lineItems = new List<FolioLineItem>();
            foreach (var feeItem in feeItems)
            {
                var feeCalculationStrategy = _feeCalculationStrategyResolver.Resolve(feeItem.FeeCalculationMethod, rateMetaData.RateIntervalType);

                // Every fee is calculated over the same roomChargeItems list.
                lineItems.AddRange(feeCalculationStrategy.CreateFeeLineItems(feeItem, roomChargeItems, folioContext));
            }

            return lineItems;
        }
    }
}
