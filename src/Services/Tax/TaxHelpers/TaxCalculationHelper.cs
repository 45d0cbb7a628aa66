using System;
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.Core.Services.Tax.TaxCalculations;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxHelpers
{
    public static class TaxCalculationHelper
    {
        /// <summary>
        /// Turns a gross amount that includes VAT into its net amount by dividing out the sum of
        /// all percentage VAT rates. For example, 120 with 10% and 10% VAT gives 120 / 1.2 = 100.
        /// </summary>
        public static void CalculateTotalPercentageVat(IEnumerable<TaxItem> taxItems, FolioLineItem folioLineItem, decimal amount)
        {
            var percentageTotal = 0.0m;
            // Flat VAT items are left out, so only percentage VAT is removed from the gross
            // amount.
            var percentageTaxItems = taxItems.Where(x => x.IsPercent && x.IsVat);
            foreach (var percentageTaxItem in percentageTaxItems)
            {
                percentageTotal = percentageTotal + (percentageTaxItem.TaxItemValue / 100);
            }

            folioLineItem.Amount = amount / (1 + percentageTotal);
        }

        /// <summary>
        ///     Locates the applicable tax tier dependent on the charge amount of the incoming tax item
        /// </summary>
        public static decimal? DetermineTaxTierPercentage(FolioLineItem folioLineItem, TaxItem taxItem)
        {
            // Both tier bounds are inclusive and a tier with no maximum has no upper limit. If
            // tiers overlap, the first match in list order wins, and null means no tier fits.
            return taxItem.TaxTiers.Where(x => folioLineItem.Amount >= x.MinimumCharge &&
                                            (!x.MaximumCharge.HasValue || folioLineItem.Amount <= x.MaximumCharge)).ToList().FirstOrDefault()?.Percentage;
        }

        /// <summary>
        ///     Calculates the amount of nights that the flat per person per night tax should be applied to.
        /// </summary>
        /// <param name="folioItemStartDate">EffectiveDate of a RoomCharge</param>
        /// <param name="folioItemEndDate">EffectiveDate of a RoomCharge or the end of a stay</param>
        public static int NightlyDateCalculator(DateTime folioItemStartDate, DateTime folioItemEndDate)
        {
            var numberOfDays = 0;
            // Counts whole days stepped from the start date while it is still before the end date,
            // so the end day itself is never counted. For example, the 1st to the 4th gives 3
            // nights, and an end on or before the start gives 0.
            while (folioItemEndDate > folioItemStartDate) // Do not calculate on departure day
            {
                numberOfDays++;
                folioItemStartDate = folioItemStartDate.AddDays(1);
            }

            return numberOfDays;
        }

        /// <summary>
        ///     Find the EffectiveDate of the next Automatic Room Charge line item.
        /// </summary>
        public static DateTime GetNextRoomChargeDate(IList<FolioLineItem> roomCharges, FolioLineItem currentFolioLineItem)
        {
            // If this is the last room charge, the index wraps to 0, which the next line treats as
            // "no next charge". An item missing from the list gives IndexOf -1 and so index 0,
            // unless the list is empty.
            var index = roomCharges.IndexOf(currentFolioLineItem) + 1 >= roomCharges.Count ? 0 : roomCharges.IndexOf(currentFolioLineItem) + 1;
            // default(DateTime) is the sentinel for "no next automatic charge", and callers check
            // for it.
            return index == 0 ? default : roomCharges[index].EffectiveDate.Date;
        }

        /// <summary>
        ///     Calculates the applicable end date for the given folio line item. This is the date that can be based on a given rate's interval type.
        /// </summary>
        public static DateTime CalculateIntervalEndDate(FlatPerPersonPerNightTax tax, TaxCalculationMetaData taxCalculationMetaData, FolioLineItem currentFolioLineItem)
        {
            // The default end is one rate interval after the charge date, for example 7 days for a
            // weekly rate.
            var intervalEndDate = currentFolioLineItem.EffectiveDate.Date.AddDays(tax.RateMetaData.RateIntervalLength);

            if (currentFolioLineItem.IsAutomatic)
            {
                // Found the next Automatic Room Charge
                var nextRoomChargeDate = GetNextRoomChargeDate(taxCalculationMetaData.RoomCharges, currentFolioLineItem);
                if (nextRoomChargeDate != default && nextRoomChargeDate < intervalEndDate)
                {
                    intervalEndDate = nextRoomChargeDate;
                }

                // When the Reservation is RecalculateOption.Nights and MRA changes,
                // We want to stop the interval at the beginning of the CurrentStay start instead of the arrival date.
                if (taxCalculationMetaData.FolioContext.Reservation.RecalculateOption == RecalculateOption.Nights &&
                    taxCalculationMetaData.FolioContext.Reservation.CurrentStay is not null &&
                    intervalEndDate > taxCalculationMetaData.FolioContext.Reservation.CurrentStay.Start &&
                    currentFolioLineItem.EffectiveDate < taxCalculationMetaData.FolioContext.Reservation.CurrentStay.Start)
                {
                    intervalEndDate = taxCalculationMetaData.FolioContext.Reservation.CurrentStay.Start;
                }
            }

            // Close the interval at departure date
            var departureDate = taxCalculationMetaData.FolioContext.Reservation.DepartureDate;
            // Departure is the last cap, so no interval reaches past the stay whatever the earlier
            // steps chose.
            if (departureDate < intervalEndDate)
            {
                intervalEndDate = departureDate;
            }

            return intervalEndDate;
        }
    }
}
