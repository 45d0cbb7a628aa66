/*
 * Helpers on folio line items. Inflate copies a tax item's name, value, percent, VAT and exemption
 * flags onto a line item and marks it as a tax ledger entry referencing the taxes setup.
 * GetLedgerAccountIds gathers the distinct ledger account ids of line items and their non-tax
 * sub-transactions.
 */
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Extensions
{
    public static class FolioLineItemExtensions
    {
        /// <summary>
        /// Integer form of FolioLedgerType.Tax, used both to stamp inflated items and to skip tax
        /// sub-transactions.
        /// </summary>
        private const int TaxLedgerAccountType = (int)FolioLedgerType.Tax;

        public static void Inflate(this FolioLineItem folioLineItem,TaxItem taxItem)
        {
            folioLineItem.ItemName = taxItem.TaxItemName;
            folioLineItem.IsPercent = taxItem.IsPercent;
            folioLineItem.ItemValue = taxItem.TaxItemValue;
            folioLineItem.IsVat = taxItem.IsVat;
            folioLineItem.LedgerAccountType = TaxLedgerAccountType;
            folioLineItem.TaxExempt = taxItem.TaxExempt;
            folioLineItem.ReferenceId = taxItem.TaxItemId;
            folioLineItem.ReferenceTypeId = FolioItemReferenceType.TaxesSetup;
        }

        /// <summary>
        /// Top-level items count whatever their ledger type; only sub-transactions are filtered.
        /// Example: an item on account 10 with sub-transactions on 20 (non-tax) and 30 (tax) gives
        /// ids 10 and 20, in the order the HashSet yields them.
        /// </summary>
        public static List<int> GetLedgerAccountIds(this IEnumerable<FolioLineItem> folioLineItems)
        {
            var ledgerAccountIds =  new HashSet<int>();

            foreach (var folioLineItem in folioLineItems)
            {
                if (!ledgerAccountIds.Contains(folioLineItem.LedgerAccountId))
                {
                    ledgerAccountIds.Add(folioLineItem.LedgerAccountId);
                }

                // Items without sub-transactions add only their own id.
                if (folioLineItem.SubTransactions == null) continue;

                foreach (var subFolioLineItem in folioLineItem.SubTransactions.Where(x => x.LedgerAccountType != TaxLedgerAccountType))
                {
                    if (!ledgerAccountIds.Contains(subFolioLineItem.LedgerAccountId))
                    {
                        ledgerAccountIds.Add(subFolioLineItem.LedgerAccountId);
                    }
                }

            }

            return ledgerAccountIds.ToList();
        }
    }
}
