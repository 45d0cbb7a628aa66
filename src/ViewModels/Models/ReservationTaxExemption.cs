namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The general tax exemption of a reservation.
    /// </summary>
    public class ReservationTaxExemption : TaxExemption
    {
    }
}
