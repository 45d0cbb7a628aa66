/*
 * Carries the filters of a tax template query: the entity type, a sequence of parent ledger
 * account ids held in LedgerAccountId, optional nullable ids, and the block incidental flag.
 */
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// Selects tax templates for the given parent ledger accounts.
    /// </summary>
    public class TaxItemCriteria
    {
        public FolioEntityType FolioEntityType { get; set; }

        public IEnumerable<int> LedgerAccountId { get; set; }

        public int? PropertyId { get; set; }

        public int? RatePlanId { get; set; }

        public int? RoomClassId { get; set; }

        public int? SourceId { get; set; }

        public int? AccountId { get; set; }

        public bool IsBlockFolioIncidental { get; set; }
    }
}
