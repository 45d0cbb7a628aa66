/*
 * Builds fee line items for a folio. It loads the fees that match the folio context, splits the
 * incoming items into room charges and existing room charges, and passes each fee to a calculation
 * strategy. The strategy is chosen by the fee's calculation method and the rate interval type.
 * When there are no room charges, only dynamic fees survive, and percent fees are also dropped
 * unless existing room charges are present. Dynamic fees are calculated over both kinds of room
 * charge, while other fees see only the new ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Extensions;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Extensions;

namespace zenraLix.Folio.Core.Services.Fee
{
    internal class ApplyDeltaFeeApplier : IFeeApplier
    {
        private readonly IFeeCalculationStrategyResolver _feeCalculationStrategyResolver;
        private readonly IFeeHelper _feeHelper;
        private readonly IFeeRepository _feeRepository;
        private readonly IRateRepository _rateRepository;

        public ApplyDeltaFeeApplier(IFeeCalculationStrategyResolver feeCalculationStrategyResolver, IFeeHelper feeHelper, IFeeRepository feeRepository, IRateRepository rateRepository)
        {
            _feeCalculationStrategyResolver = feeCalculationStrategyResolver;
            _feeHelper = feeHelper;
            _feeRepository = feeRepository;
            _rateRepository = rateRepository;
        }

        public async Task<IEnumerable<FolioLineItem>> GetFeeLineItemsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            var feeItems = await _feeRepository.GetFeesAsync(folioContext.ToFeeItemCriteria());
            if (feeItems.IsNullOrEmpty())
            {
                // With no matching fees, the result is empty without inspecting the line items at
                // all.
                return Enumerable.Empty<FolioLineItem>();
            }

            var roomChargeItems = _feeHelper.FilterRoomChargeItems(folioLineItems);
            var existingRoomCharges = _feeHelper.FilterExistingRoomChargeItems(folioLineItems);

            // The rate metadata is fetched once, from the distinct ReferenceIds of all incoming
            // items, and is shared by every fee's strategy lookup.
            var rateMetaData  = await _rateRepository.GetRateIntervalType(folioLineItems.Select(x => x.ReferenceId).Distinct());

            if (roomChargeItems.IsNullOrEmpty())
            {
                // Example: no room charges but two existing ones keeps every dynamic fee; no room
                // charges and no existing ones keeps only dynamic fees whose IsPercent is false.
                feeItems = existingRoomCharges.IsNotNullOrEmpty()
                    ? feeItems.Where(x => x.FeeCalculationMethod == CalculationMethod.Dynamic).ToList()
                    : feeItems.Where(x => x.FeeCalculationMethod == CalculationMethod.Dynamic && !x.IsPercent).ToList();
            }

            var lineItems = new List<FolioLineItem>();
            foreach (var feeItem in feeItems)
            {
                // A fresh copy per fee keeps the existing charges added for a dynamic fee from
                // leaking into the list used by the next fee.
                var feeRoomCharges = new List<FolioLineItem>(roomChargeItems);

                if (feeItem.FeeCalculationMethod == CalculationMethod.Dynamic)
                {
                    feeRoomCharges.AddRange(existingRoomCharges);
                }

                var feeCalculationStrategy = _feeCalculationStrategyResolver.Resolve(feeItem.FeeCalculationMethod, rateMetaData.RateIntervalType);
                lineItems.AddRange(feeCalculationStrategy.CreateFeeLineItems(feeItem, feeRoomCharges, folioContext));
            }

            return lineItems;
        }
    }
}
