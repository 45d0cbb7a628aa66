/*
 * Static checks that decide whether a tax item applies to a folio line item. Some checks mutate
 * their arguments. IsValidTieredTax rewrites the tax item's IsPercent and TaxItemValue, and
 * IsValidFlatPerPersonPerNightTax sets IntervalEndDate on a weekly flat-per-person tax, which that
 * tax's Calculate reads. These checks must therefore run before the calculation. Date checks
 * compare the line item's date with the tax item's effective start and end dates.
 */
using System;
using System.Linq;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.Core.Services.Tax.TaxCalculations;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxHelpers
{
    public static class TaxValidationHelper
    {
        public static bool IsValidTieredTax(FolioLineItem folioItem, TaxItem taxItem)
        {
            if (taxItem.TaxTiers is null || !taxItem.TaxTiers.Any())
            {
                //Applies to all tax items with no tiers
                return true;
            }

            // The first tier with MinimumCharge ≤ amount and an amount ≤ MaximumCharge (or no
            // maximum) wins. Example: tiers 0–100 at 5 and 100 upward at 8 give 5 for an amount of
            // 100 and 8 for 150. No matching tier makes the tax invalid.
            var tieredPercent = TaxCalculationHelper.DetermineTaxTierPercentage(folioItem, taxItem);
            if (tieredPercent is null)
            {
                return false;
            }

            // These changes persist on the tax item object, so later readers see the tier's
            // percentage as a percent value.
            taxItem.IsPercent = true;
            taxItem.TaxItemValue = tieredPercent.Value;
            return true;
        }

        public static bool IsValidFlatPerPersonPerNightTax(ITaxCalculation taxCalculation, TaxCalculationMetaData taxCalculationMetaData,TaxItem taxItem, FolioLineItem currentFolioLineItem)
        {
            if (taxCalculation is FlatPerPersonPerNightTax perPersonPerNightTax)
            {
                if (perPersonPerNightTax.RateMetaData.RateIntervalType == ViewModels.Enums.RateIntervalType.Weekly)
                {
                    // The weekly interval end is the item date plus RateIntervalLength, cut back
                    // to the next automatic room charge, to the current stay start under
                    // RecalculateOption.Nights, and to the departure date.
                    var intervalEndDate = TaxCalculationHelper.CalculateIntervalEndDate(perPersonPerNightTax, taxCalculationMetaData, currentFolioLineItem);
                    perPersonPerNightTax.IntervalEndDate = intervalEndDate;

                    if (IsOutsideStayRange(currentFolioLineItem, taxCalculationMetaData.FolioContext.Reservation) ||
                        IsOutsideTaxDateRange(taxItem, currentFolioLineItem.EffectiveDate, true, intervalEndDate))
                    {
                        return false;
                    }

                    return true;
                }
                else if (perPersonPerNightTax.RateMetaData.RateIntervalType == ViewModels.Enums.RateIntervalType.Nightly)
                {
                    // For nightly rates the interval is the single night ending the next day.
                    if (IsOutsideStayRange(currentFolioLineItem, taxCalculationMetaData.FolioContext.Reservation) ||
                        IsOutsideTaxDateRange(taxItem, currentFolioLineItem.EffectiveDate, true, currentFolioLineItem.EffectiveDate.AddDays(1))) 
                    {
                        return false;
                    }

                    return true;
                } 
            }

            // Other calculations, and flat-per-person taxes with any other interval type, only
            // need the item date to fall between the tax's start and end dates, inclusive.
            if (IsOutsideTaxDateRange(taxItem, currentFolioLineItem.EffectiveDate, false, currentFolioLineItem.EffectiveDate))
            {
                return false;
            }

            return true;
        }

        public static bool IsPerStayTax(TaxItem taxItem, FolioContext folioContext, FolioLineItem folioLineItem)
        {
            // True for items with IntervalTypeId 2 on any date other than the arrival date.
            return taxItem.IntervalTypeId == 2 &&
                        folioLineItem.EffectiveDate != folioContext.Reservation.ArrivalDate;
        }

        public static bool IsOutsideTaxDateRange(TaxItem taxItem, DateTime folioItemEffectiveDate, bool isFlatPerPersonTax = false, DateTime? intervalEndDate = null)
        {
            var effectiveDate = folioItemEffectiveDate.Date;
            // Without a start date, a tax is never outside its range, even when an end date is
            // set.
            if (!taxItem.EffectiveStartDate.HasValue)
            {
                return false;
            }

            if (isFlatPerPersonTax)
            {
                // For flat-per-person taxes, a partial overlap counts as inside. Example: item on
                // 1 Jan, interval end 8 Jan, and tax start 5 Jan is inside; with tax start 8 Jan
                // it is outside. A null intervalEndDate makes the first clause false.
                return taxItem.EffectiveStartDate > effectiveDate && intervalEndDate <= taxItem.EffectiveStartDate ||
                       taxItem.EffectiveEndDate.HasValue && effectiveDate > taxItem.EffectiveEndDate;
            }

            return taxItem.EffectiveStartDate > effectiveDate ||
                   taxItem.EffectiveEndDate.HasValue && taxItem.EffectiveEndDate < effectiveDate;
        }

        public static bool IsPackageComponent(ITaxCalculation taxCalculation, FolioLineItem folioLineItem)
        {
            // True for a flat-per-person-per-night tax on a line item whose IsMaster is false.
            return taxCalculation is FlatPerPersonPerNightTax && !folioLineItem.IsMaster;
        }

        public static bool IsOutsideStayRange(FolioLineItem folioLineItem, ReservationContext reservationContext)
        {
            // Group-block reservations, automatic items and a null context are never outside.
            // Otherwise an item is outside when dated before arrival or on or after departure.
            return reservationContext != null && !reservationContext.IsFromGroupBlock &&
                   !folioLineItem.IsAutomatic && 
                 (folioLineItem.EffectiveDate < reservationContext.ArrivalDate ||
                 folioLineItem.EffectiveDate >= reservationContext.DepartureDate);
        }
    }
}
