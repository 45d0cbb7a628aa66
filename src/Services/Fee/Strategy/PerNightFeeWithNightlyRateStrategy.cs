/*
 * Creates one fee line per incoming line item for nightly rates, copying each item's
 * EffectiveDate. Each amount comes from GetFeeAmount on that item's own Amount: 120.00 at 10
 * percent gives 12.00 before rounding, while a flat fee of 5.00 puts 5.00 on every line. An empty
 * input gives an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;


namespace zenraLix.Folio.Core.Services.Fee.Strategy
{
    internal class PerNightFeeWithNightlyRateStrategy : IFeeCalculationStrategy
    {
        private readonly IFeeHelper _feeHelper;

        public PerNightFeeWithNightlyRateStrategy(IFeeHelper feeHelper)
        {
            _feeHelper = feeHelper;
        }

        public IEnumerable<FolioLineItem> CreateFeeLineItems(FeeItem feeItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext)
        {
	        var feeLineItems = new List<FolioLineItem>();

	        // Nothing skips fee creation and returns the empty list.
	        if (folioContext.Reservation.RecalculateOption == RecalculateOption.Nothing)
	        {
		        return feeLineItems;
	        }

	        // Each line gets a fresh ItemId and the Dirty flag, so it reads as a new master fee
	        // item.
	        feeLineItems.AddRange(folioLineItems.Select(folioLineItem => new FolioLineItem()
	        {
                Amount = _feeHelper.GetFeeAmount(folioLineItem.Amount, feeItem.FeeItemValue, feeItem.IsPercent),
		        AmountBeforeVat = 0,
		        DirtyFlag = DirtyFlag.Dirty,
		        EffectiveDate = folioLineItem.EffectiveDate,
		        IsMaster = true,
		        IsNewlyExempted = false,
		        IsPercent = feeItem.IsPercent,
		        IsVat = false,
		        ItemId = Guid.NewGuid(),
		        LedgerAccountId = feeItem.LedgerAccountId,
		        LedgerAccountName = feeItem.LedgerAccountName,
		        LedgerAccountType = (int) LedgerAccountType.Fee,
		        Note = string.Empty,
		        ReferenceId = feeItem.FeeItemId,
				ReferenceTypeId = FolioItemReferenceType.Fee,
				SubTransactions = null,
				ItemName = feeItem.FeeItemName,
		        ItemValue = feeItem.FeeItemValue
	        }));

	        return feeLineItems;
        }
    }
}
