/*
 * Carries one tax template; its fourteen scalar properties match the columns of the stub's tax
 * result set by name, ignoring case, and each TaxTier carries a TaxItemId that ties it to its
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A tax template, charged on lines of its parent ledger account.
    /// </summary>
    public class TaxItem
    {
        public int TaxItemId { get; set; }

        public string TaxItemName { get; set; }

        public decimal TaxItemValue { get; set; }

        public bool IsPercent { get; set; }

        public bool IsTaxable { get; set; }

        public bool IsVat { get; set; }

        public bool TaxExempt { get; set; }

        public int AccountId { get; set; }

        public int LedgerAccountId { get; set; }

        public int ParentFolioLedgerAccountId { get; set; }

        public int MetricTypeId { get; set; }

        public int IntervalTypeId { get; set; }

        public DateTime? EffectiveStartDate { get; set; }

        public DateTime? EffectiveEndDate { get; set; }

        /// <summary>
        /// Starts as an empty sequence, not null, so a template without tiers can be enumerated
        /// directly.
        /// </summary>
        public IEnumerable<TaxTier> TaxTiers { get; set; } = Enumerable.Empty<TaxTier>();
    }
}
