/*
 * Creates per-night fee lines for interval-based rates: one line per room assigned to the
 * reservation's room class, each dated by that room's DateEffective. A flat fee puts FeeItemValue
 * on every line. A percent fee first spreads the summed amount of all given line items over the
 * matching rooms, then takes the percent of that share. Every line is a new dirty master item with
 * a fresh ItemId and the Fee ledger type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee.Strategy
{
    internal class PerNightFeeWithIntervalRateStrategy : IFeeCalculationStrategy
    {
        private readonly IFeeHelper _feeHelper;

        public PerNightFeeWithIntervalRateStrategy(IFeeHelper feeHelper)
        {
            _feeHelper = feeHelper;
        }

        public IEnumerable<FolioLineItem> CreateFeeLineItems(FeeItem feeItem, IEnumerable<FolioLineItem> folioLineItems, FolioContext folioContext)
        {
	        var feeLineItems = new List<FolioLineItem>();

	        // Nothing means no recalculation, so no fee lines are produced.
	        if (folioContext.Reservation.RecalculateOption == RecalculateOption.Nothing)
	        {
		        return feeLineItems;
	        }

	        var roomClassId = folioContext.Reservation.RoomClassId;

	        // A deferred query, evaluated again by Any, Count and the loop; rooms of other room
	        // classes are never charged.
	        var assignedRooms = folioContext.Reservation.AssignedRooms.Where(x => x.RoomClassId == roomClassId);

	        var feeItemAmount = feeItem.FeeItemValue;

	        // For a percent fee, the total charge is split per room first. For example, 300.00
	        // over 3 rooms at 10% gives 10.00 on each line. With no matching rooms there is nothing
	        // to split and no fee line.
	        if (feeItem.IsPercent && assignedRooms.Any())
	        {
				// Every passed line item is summed, with no filtering by ledger type or dirty
				// flag.
				var totalFolioLineItemAmount = folioLineItems.Sum(x => x.Amount);
		        var perNightRoomChargeAmount = _feeHelper.GetPerNightRoomChargeAmount(totalFolioLineItemAmount, assignedRooms.Count());
		        feeItemAmount = _feeHelper.GetFeeAmount(perNightRoomChargeAmount, feeItem.FeeItemValue, feeItem.IsPercent);
	        }

	        // With no matching rooms the loop does not run, and an empty list is returned.
	        foreach (var assignedRoom in assignedRooms)
	        {
				var folioLineItem = new FolioLineItem()
				{
					Amount = feeItemAmount,
					AmountBeforeVat = 0,
					DirtyFlag = DirtyFlag.Dirty,
					EffectiveDate = assignedRoom.DateEffective,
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
	        }

	        return feeLineItems;
        }
    }
}
