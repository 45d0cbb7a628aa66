/*
 * Creates a single fee line for the whole stay, dated at the reservation's arrival date. A percent
 * fee is taken from the summed Amount of all given line items: 100.00, 150.00 and 250.00 sum to
 * 500.00, and 4 percent of that gives 20.00 before rounding. A flat fee is just FeeItemValue
 * passed through GetRoundValue. Unless the option is Nothing, a line is made even when no line
 * items are passed, and a percent fee then has amount 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee.Strategy
{
    internal class PerStayFeeCalculationStrategy : IFeeCalculationStrategy
    {
        private readonly IFeeHelper _feeHelper;

        public PerStayFeeCalculationStrategy(IFeeHelper feeHelper)
        {
            _feeHelper = feeHelper;
        }

        public IEnumerable<FolioLineItem> CreateFeeLineItems(FeeItem feeItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext)
        {
	        var feeLineItems = new List<FolioLineItem>();

	        if (folioContext.Reservation.RecalculateOption == RecalculateOption.Nothing)
	        {
		        return feeLineItems;
	        }

	        // A flat fee does not need the total, because GetFeeAmount ignores the room charge in
	        // that case, so 0.00 is passed instead of summing.
	        var totalFolioLineItemAmount = feeItem.IsPercent ? folioLineItems.Sum(x => x.Amount) : 0.00m;

            var folioLineItem = new FolioLineItem()
            {
	            Amount = _feeHelper.GetFeeAmount(totalFolioLineItemAmount, feeItem.FeeItemValue, feeItem.IsPercent),
	            AmountBeforeVat = 0,
                DirtyFlag = DirtyFlag.Dirty,
                EffectiveDate = folioContext.Reservation.ArrivalDate,
                IsMaster = true,
                IsNewlyExempted = false,
                IsPercent = feeItem.IsPercent,
                IsVat = false,
                ItemId = Guid.NewGuid(),
                LedgerAccountId = feeItem.LedgerAccountId,
                LedgerAccountName = feeItem.LedgerAccountName,
                LedgerAccountType = (int)LedgerAccountType.Fee,
                Note = string.Empty,
                ReferenceId = feeItem.FeeItemId,
                ReferenceTypeId = FolioItemReferenceType.Fee,
                SubTransactions = null,
                ItemName = feeItem.FeeItemName,
                ItemValue = feeItem.FeeItemValue
	        };

	        feeLineItems.Add(folioLineItem);

	        return feeLineItems;
        }        
    }
}
