/*
 * Picks a fee calculation strategy from a calculation method combined with a rate interval type.
 */
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Fee.Interface
{
    internal interface IFeeCalculationStrategyResolver
    {
        IFeeCalculationStrategy Resolve(CalculationMethod calculationMethod, RateIntervalType rateIntervalType);
    }
}
