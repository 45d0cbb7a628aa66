/*
 * Picks the tax calculation strategy for one tax on one line item. Per-person-per-night taxes get
 * a FlatPerPersonPerNightTax configured with the line's rate interval; other percentage taxes get
 * PercentageTax, and everything else gets FlatTax.
 */
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.Core.Services.Tax.TaxCalculations;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax
{
    public class TaxCalculationResolver : ITaxCalculationResolver
    {
        public ITaxCalculation Resolve(TaxCalculationMetaData taxCalculationMetaData, FolioLineItem folioLineItem, TaxItem taxItem)
        {
            //If the metric type and interval are for PerPersonPerNight
            if (taxItem.MetricTypeId == (int) TaxMetricType.PerPerson && taxItem.IntervalTypeId == (int) TaxIntervalType.Night)
            {
                //Lookup the rates dictionary, Rates created from Rates module is not present in the Rates service so it will be 1 by default.
                if (taxCalculationMetaData.RatesDictionary.ContainsKey(folioLineItem.ReferenceId))
                {
                    return new FlatPerPersonPerNightTax(new RateMetaData
                           {
                               RateIntervalLength = taxCalculationMetaData.RatesDictionary[folioLineItem.ReferenceId],
                               RateIntervalType = taxCalculationMetaData.RatesDictionary[folioLineItem.ReferenceId] > 1? RateIntervalType.AverageRate : RateIntervalType.NightlyRate
                           });
                    
                }

                // When no length is found, a single-night nightly rate is used.
                return new FlatPerPersonPerNightTax(new RateMetaData
                       {
                           RateIntervalLength = 1,
                           RateIntervalType = RateIntervalType.NightlyRate
                       });
            }

            // This is reached only when the tax is not per-person-per-night.
            if (taxItem.IsPercent)
               return new PercentageTax();

            return new FlatTax();
        }
    }
}
