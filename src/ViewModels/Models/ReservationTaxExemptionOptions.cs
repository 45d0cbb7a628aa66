namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The tax exemptions a reservation can carry.
    /// </summary>
    public class ReservationTaxExemptionOptions
    {
        public ReservationTaxExemption ReservationTaxExemption { get; set; }

        public AccountTaxExemption AccountTaxExemption { get; set; }

        public LongStayTaxExemption LongStayTaxExemption { get; set; }
    }
}
