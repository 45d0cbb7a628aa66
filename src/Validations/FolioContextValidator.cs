/*
 * Validates a folio context in layers. Top-level fields are checked first, and conditional groups
 * then add rules by ledger account type and folio entity type. A guest ledger must belong to a
 * current reservation. A current reservation must be present with valid room class, rate plan and
 * source ids, and guest reservations also need a recalculate option and an arrival before
 * departure. An account folio only needs its account.
 */
namespace zenraLix.Folio.Core.Validations
{
    using FluentValidation;
    using zenraLix.Folio.ViewModels.Enums;
    using zenraLix.Folio.ViewModels.Models;

    /// <summary>
    /// Represents validator rules for folio context parameter.
    /// </summary>
    internal class FolioContextValidator : AbstractValidator<FolioContext>
    {
        #region Constructors

        public FolioContextValidator()
        {
            this.RuleFor(context => context).NotNull();
            this.RuleFor(context => context.PropertyId).GreaterThan(0);
            this.RuleFor(context => context.FolioEntityType).IsInEnum();
            // IsInEnum alone would accept Unknown, because it is a defined member, so Unknown is
            // excluded separately here.
            this.RuleFor(context => context.FolioEntityType).NotEqual(FolioEntityType.Unknown);
            this.RuleFor(context => context.LedgerAccountType).IsInEnum();
            this.RuleFor(context => context.LedgerAccountType).NotEqual(LedgerAccountType.Undefined);
            this.RuleFor(context => context.FolioItemBuildType).IsInEnum();

            // A guest ledger paired with any entity type other than a current reservation fails
            // this rule.
            this.When(
                context => context.LedgerAccountType == LedgerAccountType.Guest,
                () =>
                {
                    this.RuleFor(context => context.FolioEntityType).Equal(FolioEntityType.ReservationCurrent);
                });

            this.When(
                context => context.FolioEntityType == FolioEntityType.ReservationCurrent,
                () =>
                {
                    this.RuleFor(context => context.Reservation).NotNull();
                    // This guard keeps the nested rules from reading Reservation properties when
                    // Reservation is null; the NotNull rule above already reports that case.
                    this.When(
                        context => context.Reservation != null,
                        () =>
                        {
                            this.RuleFor(context => context.Reservation.RoomClassId).GreaterThan(0);
                            // As with fee criteria, -1 is accepted for the rate plan id, and -2 is
                            // rejected.
                            this.RuleFor(context => context.Reservation.RatePlanId).GreaterThan(-2);
                            this.RuleFor(context => context.Reservation.SourceId).GreaterThan(0);
                            this.When(
                                context => context.LedgerAccountType == LedgerAccountType.Guest,
                                () =>
                                {
                                    this.RuleFor(context => context.Reservation.RecalculateOption).NotEqual(RecalculateOption.Undefined);
                                    // CompareTo is negative only when arrival is earlier than
                                    // departure, so equal dates fail too, and the custom message
                                    // replaces the default one for the comparison result.
                                    this.RuleFor(context => context.Reservation.ArrivalDate.CompareTo(context.Reservation.DepartureDate)).LessThan(0).WithMessage("ArrivalDate must be less than DepartureDate.");
                                });
                        });
                });

            // For an account folio, only the presence of Account is required; none of the
            // reservation rules above apply.
            this.When(
                context => context.FolioEntityType == FolioEntityType.Account,
                () =>
               {
                   this.RuleFor(context => context.Account).NotNull();
               });
        }

        #endregion
    }
}
