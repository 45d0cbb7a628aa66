using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    /// <summary>
    /// Exempts taxes on reservation and account settings (exempt from sales tax, occupancy tax...etc)
    /// Exempts taxes allocated for corporate account users
    /// </summary>
    public class GeneralTaxExempt : ITaxExempt
    {
        /// <summary>
        /// The line is exempt only when the tax item allows exemption and the folio's reservation
        /// or account exemption applies; entity types other than these two are exempted whenever
        /// the tax item allows it.
        /// </summary>
        public bool Exempt(FolioContext folioContext, FolioLineItem folioLineItem, TaxItem taxItem, LongStaySettings longStaySettings = null)
        {
            if(!taxItem.TaxExempt)
            {
                return false;
            }
            if (folioContext.FolioEntityType == FolioEntityType.Reservation && !folioContext.Reservation.TaxExemptionOptions.ReservationTaxExemption.IsApplicable)
            {
                return false;
            }

            if (folioContext.FolioEntityType == FolioEntityType.Account && !folioContext.Account.TaxExemptionOptions.TaxExemption.IsApplicable)
            {
                return false;
            }

            // This is a side effect on the tax line; the processor compares it with the earlier
            // value to detect a change.
            folioLineItem.IsTaxable = false;
            return true;
        }
    }
}
