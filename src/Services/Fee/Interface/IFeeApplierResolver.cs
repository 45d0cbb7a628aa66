using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Fee.Interface
{
    /// <summary>
    /// Each recalculate option maps to its own fee applier.
    /// </summary>
    public interface IFeeApplierResolver
    {
        /// <summary>
        /// Resolves the fee applier based on provided RecalculateOption.
        /// </summary>
        /// <param name="recalculateOption">The recalculate option.</param>
        IFeeApplier Resolve(RecalculateOption recalculateOption);
    }
}
