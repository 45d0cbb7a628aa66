/*
 * Carries one folio line, as input to FolioBuilder and as its output; nested lines sit in
 * SubTransactions.
 */
using System;
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A line of a folio: a charge, a fee or a tax. Tax lines stand in the SubTransactions of the
    /// charge they tax.
    /// </summary>
    public class FolioLineItem
    {
        public Guid ItemId { get; set; }

        public Guid SubItemId { get; set; }

        public string ItemName { get; set; }

        public decimal ItemValue { get; set; }

        public decimal Amount { get; set; }

        public decimal AmountBeforeVat { get; set; }

        public DateTime EffectiveDate { get; set; }

        public int LedgerAccountId { get; set; }

        public string LedgerAccountName { get; set; }

        /// <summary>
        /// An int, not an enum; the example casts it to LedgerAccountType, and RoomCharge 1 and Tax
        /// 4 have the same numbers in FolioLedgerType.
        /// </summary>
        public int LedgerAccountType { get; set; }

        public int ParentLedgerAccountId { get; set; }

        public int ReferenceId { get; set; }

        public FolioItemReferenceType ReferenceTypeId { get; set; }

        public DirtyFlag DirtyFlag { get; set; }

        public bool IsMaster { get; set; }

        public bool IsAutomatic { get; set; }

        public bool IsPercent { get; set; }

        public bool IsVat { get; set; }

        public bool TaxExempt { get; set; }

        /// <summary>
        /// Defaults to true, so a line deserialized without this key counts as taxable.
        /// </summary>
        public bool IsTaxable { get; set; } = true;

        public bool IsNewlyExempted { get; set; }

        public string Note { get; set; }

        public List<FolioLineItem> SubTransactions { get; set; }
    }
}
