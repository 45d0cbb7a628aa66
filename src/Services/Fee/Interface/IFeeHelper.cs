/*
 * Declares fee helpers: two filters that narrow a sequence of folio line items, a fee amount
 * worked out from a charge, a value and a percent flag, and a split of a total charge by night
 * count.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;

namespace zenraLix.Folio.Core.Services.Fee.Interface
{
    public interface IFeeHelper
    {
        IEnumerable<FolioLineItem> FilterRoomChargeItems(IEnumerable<FolioLineItem> folioLineItems);

        IEnumerable<FolioLineItem> FilterExistingRoomChargeItems(IEnumerable<FolioLineItem> folioLineItems);

        decimal GetFeeAmount(decimal roomChargeAmount, decimal feeItemValue, bool isPercent);

        decimal GetPerNightRoomChargeAmount(decimal totalRoomCharge, int numberOfNights);
    }
}
