/*
 * Validates tax item criteria. Account, property and ledger account ids must be present, and the
 * entity type must be a defined value other than Unknown. Room class, rate plan and source ids are
 * checked only for current reservations.
 */
namespace zenraLix.Folio.Core.Validations
{
    using FluentValidation;
    using zenraLix.Folio.ViewModels.Enums;
    using zenraLix.Folio.ViewModels.Models;

    /// <summary>
    /// Represents validator rules for tax item calculate parameter.
    /// </summary>
    internal class TaxItemCriteriaValidator : AbstractValidator<TaxItemCriteria>
    {
        #region Constructors

        public TaxItemCriteriaValidator()
        {
            // NotNull together with GreaterThanOrEqualTo(-1) means an id must be present and at
            // least -1: -1 passes, and -2 fails.
            this.RuleFor(criteria => criteria.AccountId)
                .NotNull()
                .GreaterThanOrEqualTo(-1);

            this.RuleFor(criteria => criteria.PropertyId)
                .NotNull()
                .GreaterThan(0);

            this.RuleFor(criteria => criteria.FolioEntityType).IsInEnum();
            this.RuleFor(criteria => criteria.FolioEntityType).NotEqual(FolioEntityType.Unknown);
            this.RuleFor(criteria => criteria.LedgerAccountId).NotNull();

            // For other entity types these three ids may be left null without failing validation.
            this.When(
                criteria => criteria.FolioEntityType == FolioEntityType.ReservationCurrent,
                () =>
                    {
                        this.RuleFor(criteria => criteria.RoomClassId).NotNull().GreaterThan(0);
                        // A rate plan id of -1 is accepted here, matching the fee and folio
                        // context rules.
                        this.RuleFor(criteria => criteria.RatePlanId).NotNull().GreaterThan(-2);
                        this.RuleFor(criteria => criteria.SourceId).NotNull().GreaterThan(0);
                    });
        }

        #endregion
    }
}
