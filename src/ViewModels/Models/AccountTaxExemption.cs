namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// Exempts a reservation from the taxes of one corporate account.
    /// </summary>
    public class AccountTaxExemption : TaxExemption
    {
        public int AccountId { get; set; }
    }
}
