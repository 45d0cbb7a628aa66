/*
 * Builds the criteria used to look up tax and fee items from a folio context. Tax criteria depend
 * on the entity type: reservations carry rate plan, room class, source and exempt account, blocks
 * carry only the incidental flag, and any other type throws InvalidOperationException. Fee
 * criteria read from the reservation.
 */
using System;
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Extensions
{
    public static class FolioContextExtensions
    {
        public static TaxItemCriteria ToTaxItemCriteria(this FolioContext context, IEnumerable<int> ledgerAccountId)
        {
            if (context.FolioEntityType == FolioEntityType.Reservation)
            {
                // Null-conditional access means a missing reservation or missing exemption options
                // leaves those ids null instead of throwing.
                return new TaxItemCriteria {
                    AccountId = context.Reservation?.TaxExemptionOptions?.AccountTaxExemption?.AccountId,
                    FolioEntityType = context.FolioEntityType,
                    LedgerAccountId = ledgerAccountId,
                    PropertyId = context.PropertyId,
                    RatePlanId = context.Reservation?.RatePlanId,
                    RoomClassId = context.Reservation?.RoomClassId,
                    SourceId = context.Reservation?.SourceId
                };
            }

            if (context.FolioEntityType == FolioEntityType.Block)
            {
                // Block criteria omit rate plan, room class, source and account id; Account is
                // read without a null check.
                return new TaxItemCriteria {
                    FolioEntityType = context.FolioEntityType,
                    LedgerAccountId = ledgerAccountId,
                    PropertyId = context.PropertyId,
                    IsBlockFolioIncidental = context.Account.IsBlockFolioIncidental
                };
            }

            throw new InvalidOperationException($"Cannot create TaxItemCriteria for FolioEntityType: {context.FolioEntityType}");
        }

        public static FeeItemCriteria ToFeeItemCriteria(this FolioContext context)
        {
            // Unlike the tax path, Reservation is dereferenced directly, so a context without a
            // reservation throws NullReferenceException.
            return new FeeItemCriteria {
                PropertyId = context.PropertyId,
                RatePlanId = context.Reservation.RatePlanId,
                RoomClassId = context.Reservation.RoomClassId,
                SourceId = context.Reservation.SourceId
            };
        }
    }
}
