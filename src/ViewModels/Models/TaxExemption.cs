namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A tax exemption option; IsApplicable switches it on.
    /// </summary>
    public class TaxExemption
    {
        public bool IsApplicable { get; set; }
    }
}
