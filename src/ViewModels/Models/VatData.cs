namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The VAT taken out of a VAT-inclusive charge.
    /// </summary>
    public class VatData
    {
        public decimal TotalVatAmount { get; set; }
    }
}
