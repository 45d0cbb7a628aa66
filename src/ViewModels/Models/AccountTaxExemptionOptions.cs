namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The tax exemption an account can carry.
    /// </summary>
    public class AccountTaxExemptionOptions
    {
        public TaxExemption TaxExemption { get; set; }
    }
}
