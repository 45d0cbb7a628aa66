/*
 * Filters tax items, either by parent ledger account id or, for adjustments, by dropping flat
 * taxes unless a master item is involved.
 */
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Extensions
{
    public static class TaxItemExtensions
    {
        public static IEnumerable<TaxItem> GetEligibleTaxItemsByLedgerAccountId(this IEnumerable<TaxItem> taxItems,int ledgerAccountId)
        {
            return taxItems
                .Where(x=>x.ParentFolioLedgerAccountId.Equals(ledgerAccountId));
        }

        public static IEnumerable<TaxItem> ExcludeFlatTaxForAdjustments(this IEnumerable<TaxItem> taxItems, bool isMasterFolioItem, FolioLineItem folioItem, IEnumerable<FolioLineItem> folioItems)
        {
            // Flat taxes stay when the item is a master item or any master item in the set is
            // being added.
            if (isMasterFolioItem ||
                folioItems.Any(x=> x.IsMaster && x.DirtyFlag ==DirtyFlag.Add))
            {
                return taxItems;
            }

            // Otherwise only percentage taxes remain.
            return taxItems.Where(x => x.IsPercent);
        }
    }
}
