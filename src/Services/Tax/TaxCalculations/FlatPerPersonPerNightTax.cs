/*
 * Computes a flat tax as the tax value × guests (adults plus children) × nights. Nights is 1
 * unless the rate is weekly. For weekly rates, nights are counted from the line item's date, or
 * the later tax start, up to IntervalEndDate, which the caller must set before Calculate.
 */
using System;
using zenraLix.Folio.Core.Extensions;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.Core.Services.Tax.TaxHelpers;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxCalculations
{
    public class FlatPerPersonPerNightTax : ITaxCalculation
    {
        private readonly RateMetaData _rateMetaData;
        public FlatPerPersonPerNightTax(RateMetaData rateMetaData)
        {
            _rateMetaData = rateMetaData;
        }

        public RateMetaData RateMetaData => _rateMetaData;

        /// <summary>
        /// Set before Calculate for weekly rates; Calculate may shorten it to the day after the
        /// tax's end date.
        /// </summary>
        public DateTime IntervalEndDate { get; set; }

        public void Calculate(FolioContext folioContext, TaxItem taxItem, FolioLineItem folioLineItem, FolioLineItem responseFolioLineItem, decimal totalVatAmount)
        {
            var numberOfIntervalNights = 1;

            if (_rateMetaData.RateIntervalType == ViewModels.Enums.RateIntervalType.Weekly)
            {
                var effectiveDate = folioLineItem.EffectiveDate.Date;
                if (taxItem.EffectiveStartDate > effectiveDate)
                {
                    effectiveDate = taxItem.EffectiveStartDate.GetValueOrDefault();
                }

                if (taxItem.EffectiveEndDate != null && IntervalEndDate > taxItem.EffectiveEndDate)
                {
                    // One day is added because the night count excludes its end date, so the tax's
                    // last day still counts as a night.
                    IntervalEndDate = taxItem.EffectiveEndDate.GetValueOrDefault().AddDays(1);
                }

                numberOfIntervalNights = TaxCalculationHelper.NightlyDateCalculator(effectiveDate, IntervalEndDate);
            }

            var numberOfGuests = folioContext.Reservation.NumberOfAdults + folioContext.Reservation.NumberOfChildren;
            // Example: value 2, two adults and one child, tax start 3 Jan on a 1 Jan item with
            // interval end 8 Jan gives 5 nights and 2 × 3 × 5 = 30.
            var totalRate = taxItem.TaxItemValue * numberOfGuests * numberOfIntervalNights;
            responseFolioLineItem.Amount = totalRate.GetRoundValue();        
        }
    }
}
