using System;
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    /// <summary>
    /// Exempts reservation tax lines dated on or after the long-stay start date, once the stay
    /// qualifies.
    /// </summary>
    public class LongStayTaxExempt : ITaxExempt
    {
        public bool Exempt(FolioContext folioContext, FolioLineItem folioLineItem, TaxItem taxItem, LongStaySettings longStaySettings)
        {
            // If the folioContext is not of reservation then return
            if (folioContext.FolioEntityType != FolioEntityType.Reservation)
            {
                return false;
            }
            
            //if the taxItem is tax exempted is false then return
            if (!taxItem.TaxExempt)
            {
                return false;
            }
            
            //If the Tax Exemption options are not applicable then return 
            if (!folioContext.Reservation.TaxExemptionOptions.LongStayTaxExemption.IsApplicable)
            {
                return false;
            }

            // longStaySettings is dereferenced here, so callers must pass a non-null value for
            // reservations that reach this point.
            if (!longStaySettings.IsEligibleForExemption(folioContext))
            {
                return false;
            }

            DateTime exemptFromDate = longStaySettings.GetExemptFromDate(folioContext);

            //if the folioItem's effective date is before the exemptFromDate then return
            if ((folioLineItem.EffectiveDate.Date - exemptFromDate.Date).Days < 0)
            {
                return false;
            }
            
            folioLineItem.IsTaxable = false;
            folioLineItem.Note = TaxConstants.Note.LongStay;

            return true;
        }
    }
}
