// ReSharper disable once CheckNamespace
namespace zenraLix.Folio.Core.Services.Tax
{
    using zenraLix.Folio.Core.Services.Tax.Interface;
    using zenraLix.Folio.ViewModels.Enums;
    using zenraLix.Folio.ViewModels.Models;

    /// <summary>
    /// Represents corporate account tax exemption.
    /// </summary>
    public class CorporateAccountTaxExempt : ITaxExempt
    {
        /// <summary>
        /// Check if tax should be exempt.
        /// </summary>
        /// <param name="folioContext">The <see cref="FolioContext"/>.</param>
        /// <param name="folioLineItem">The <see cref="FolioLineItem"/>.</param>
        /// <param name="taxItem">The <see cref="TaxItem"/></param>
        /// <param name="longStaySettings">The <see cref="LongStaySettings"/>.</param>
        /// <returns>
        /// if tax should be exempt return true otherwise false.
        /// </returns>
        public bool Exempt(
            FolioContext folioContext,
            FolioLineItem folioLineItem,
            TaxItem taxItem,
            LongStaySettings longStaySettings = null)
        {
            // Only the current reservation carries account exemption options; other entity types
            // are never exempt here.
            if (folioContext.FolioEntityType != FolioEntityType.ReservationCurrent)
            {
                return false;
            }

            // Reservation, TaxExemptionOptions and AccountTaxExemption are read without null
            // checks, so each must be set for a current reservation.
            var accountTaxExemption = folioContext.Reservation.TaxExemptionOptions.AccountTaxExemption;

            if (!accountTaxExemption.IsApplicable)
            {
                return false;
            }

            // Tax items with AccountId zero or -1 are not linked to an account and cannot match an
            // exemption.
            if (taxItem.AccountId <= 0)
            {
                return false;
            }

            // The exemption applies only to the same account, for example exemption account 42 and
            // tax item account 42.
            if (accountTaxExemption.AccountId != taxItem.AccountId)
            {
                return false;
            }

            // This mutates the line item passed in, so the not-taxed flag and note remain on it
            // after returning true.
            folioLineItem.IsTaxable = false;
            folioLineItem.Note = TaxConstants.Note.TaxNotCollectedAtHotel;

            return true;
        }
    }
}
