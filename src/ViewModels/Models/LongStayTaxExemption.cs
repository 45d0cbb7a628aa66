using System;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The long-stay tax exemption of a reservation, optionally effective from a date.
    /// </summary>
    public class LongStayTaxExemption : TaxExemption
    {
        public DateTime? FromDateEffective { get; set; }
    }
}
