/*
 * Picks the fee calculation strategy from the fee's calculation method and, for per-night fees
 * only, the rate interval type. Each returned strategy gets its own new FeeHelper rather than a
 * shared one. An unsupported combination throws InvalidOperationException naming the value that
 * had no match.
 */
using System;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.Core.Services.Fee.Strategy;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Fee
{
    internal class FeeCalculationStrategyResolver : IFeeCalculationStrategyResolver
    {
        public IFeeCalculationStrategy Resolve(CalculationMethod calculationMethod, RateIntervalType rateIntervalType)
        {
            switch (calculationMethod)
            {
                case CalculationMethod.PerNight:
                    // A per-night fee with nightly rates makes one fee line per line item; with
                    // interval or no special rates it makes one line per assigned room.
                    switch (rateIntervalType)
                    {
                        case RateIntervalType.Nightly:
                            return new PerNightFeeWithNightlyRateStrategy(new FeeHelper());

                        case RateIntervalType.NoSpecialRates:
                        case RateIntervalType.SpecialRate:
                            return new PerNightFeeWithIntervalRateStrategy(new FeeHelper());

                        default:
                            throw new InvalidOperationException($@"Strategy for rate interval type {rateIntervalType} not found");
                    }

                case CalculationMethod.PerStay:
                    // Per-stay fees ignore rateIntervalType entirely.
                    return new PerStayFeeCalculationStrategy(new FeeHelper());

                default:
                    throw new InvalidOperationException($@"Strategy for Calculation method {calculationMethod} not found");
            }
        }
    }
}
