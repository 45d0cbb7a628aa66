namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The account (block) a folio belongs to.
    /// </summary>
    public class AccountContext
    {
        public bool IsBlockFolioIncidental { get; set; }

        public AccountTaxExemptionOptions TaxExemptionOptions { get; set; }
    }
}
