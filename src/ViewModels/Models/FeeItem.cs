/*
 * Carries one fee template; its seven properties share their names with the columns of the fee
 * result set that the SQL stub serves.
 */
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A fee template.
    /// </summary>
    public class FeeItem
    {
        public int FeeItemId { get; set; }

        public string FeeItemName { get; set; }

        public decimal FeeItemValue { get; set; }

        public bool IsPercent { get; set; }

        public CalculationMethod FeeCalculationMethod { get; set; }

        public int LedgerAccountId { get; set; }

        public string LedgerAccountName { get; set; }
    }
}
