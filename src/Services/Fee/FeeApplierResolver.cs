/*
 * Chooses how fee lines are applied, based on the reservation's recalculate option. Both possible
 * appliers get the same four dependencies held since construction, and a new applier is made on
 * every Resolve call.
 */
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Fee
{
    internal class FeeApplierResolver : IFeeApplierResolver
    {
        private readonly IFeeCalculationStrategyResolver _feeCalculationStrategyResolver;
        private readonly IFeeHelper _feeHelper;
        private readonly IFeeRepository _feeRepository;
        private readonly IRateRepository _rateRepository;

        public FeeApplierResolver(IFeeCalculationStrategyResolver feeCalculationStrategyResolver,
                                 IFeeHelper feeHelper,
                                 IFeeRepository feeRepository,
                                 IRateRepository rateRepository)
        {
            _feeCalculationStrategyResolver = feeCalculationStrategyResolver;
            _feeHelper = feeHelper;
            _feeRepository = feeRepository;
            _rateRepository = rateRepository;
        }

        public IFeeApplier Resolve(RecalculateOption recalculateOption)
        {
            // Only ApplyChanges selects the delta applier; every other option, including Nothing,
            // gets DefaultFeeApplier.
            return recalculateOption == RecalculateOption.ApplyChanges
                       ? new ApplyDeltaFeeApplier(_feeCalculationStrategyResolver, _feeHelper, _feeRepository, _rateRepository)
                       : new DefaultFeeApplier(_feeCalculationStrategyResolver, _feeHelper, _feeRepository, _rateRepository);
        }
    }
}
