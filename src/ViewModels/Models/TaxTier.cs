namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The percentage a tiered tax takes on charges from MinimumCharge up to MaximumCharge.
    /// </summary>
    public class TaxTier
    {
        public int TaxItemId { get; set; }

        public decimal MinimumCharge { get; set; }

        public decimal? MaximumCharge { get; set; }

        public decimal Percentage { get; set; }
    }
}
