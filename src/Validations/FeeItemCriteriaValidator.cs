/*
 * Checks fee item criteria. The property, room class and source ids must be positive, while the
 * rate plan id may also be -1.
 */
namespace zenraLix.Folio.Core.Validations
{
    using FluentValidation;
    using zenraLix.Folio.ViewModels.Models;

    /// <summary>
    /// Represents validator rules for fee item parameter.
    /// </summary>
    internal class FeeItemCriteriaValidator : AbstractValidator<FeeItemCriteria>
    {
        #region Constructors

        public FeeItemCriteriaValidator()
        {
            this.RuleFor(criteria => criteria.PropertyId).GreaterThan(0);
            this.RuleFor(criteria => criteria.RoomClassId).GreaterThan(0);
            // GreaterThan(-2) admits -1: a rate plan id of -1 passes, but -2 fails.
            this.RuleFor(criteria => criteria.RatePlanId).GreaterThan(-2);
            this.RuleFor(criteria => criteria.SourceId).GreaterThan(0);
        }

        #endregion
    }
}
