/*
 * Shared helpers for the fee strategies: filtering room-charge lines by their dirty flag and
 * working out fee amounts. The filters return deferred Where queries, so they are evaluated only
 * when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraLix.Extensions;
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee
{
	public class FeeHelper : IFeeHelper
	{
		public IEnumerable<FolioLineItem> FilterRoomChargeItems(IEnumerable<FolioLineItem> folioLineItems)
		{
			if (folioLineItems == null ||
				folioLineItems.Any() == false)

			{
				return Enumerable.Empty<FolioLineItem>();
			}

			// Keeps only dirty room-charge lines; null or empty input gives an empty sequence
			// instead of throwing.
			return folioLineItems.Where(x => x.LedgerAccountType == (int)LedgerAccountType.RoomCharge
											 && x.DirtyFlag == DirtyFlag.Dirty);
		}

        public IEnumerable<FolioLineItem> FilterExistingRoomChargeItems(IEnumerable<FolioLineItem> folioLineItems)
        {
            if (folioLineItems.IsNullOrEmpty() == false)
            {
                // Counterpart of FilterRoomChargeItems that keeps the clean room-charge lines
                // instead.
                return folioLineItems.Where(x => x.LedgerAccountType == (int)LedgerAccountType.RoomCharge
                                                 && x.DirtyFlag == DirtyFlag.Clean);
            }

            return Enumerable.Empty<FolioLineItem>();
        }

        public decimal GetFeeAmount(decimal roomChargeAmount, decimal feeItemValue, bool isPercent)
		{
            if (isPercent)
            {
                // A percent fee is a share of the room charge, e.g. 200.00 at 15 gives 30.00
                // before GetRoundValue; a flat fee ignores roomChargeAmount.
                return (roomChargeAmount * feeItemValue / 100).GetRoundValue();
            }

		    return feeItemValue.GetRoundValue();
		}

		public decimal GetPerNightRoomChargeAmount(decimal totalRoomCharge, int numberOfNights)
		{
			// Guards the division below: 450.00 over 3 gives 150.00 before rounding, while 0 or a
			// negative count throws.
			if (numberOfNights <= 0)
			{
				throw new InvalidOperationException($"Invalid numberOfNights: {numberOfNights}");
			}

			return (totalRoomCharge / numberOfNights).GetRoundValue();
		}
	}
}
