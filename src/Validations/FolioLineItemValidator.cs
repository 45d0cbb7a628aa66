namespace zenraLix.Folio.Core.Validations
{
    using FluentValidation;
    using zenraLix.Folio.ViewModels.Models;

    /// <summary>
    /// Represents validator rules for folio line item parameter.
    /// </summary>
    internal class FolioLineItemValidator : AbstractValidator<FolioLineItem>
    {
        #region Constructors

        /// <summary>
        /// FluentValidation throws on a null instance, so this rule does not report a null item as
        /// a failure.
        /// </summary>
        public FolioLineItemValidator()
        {
            this.RuleFor(folioItem => folioItem).NotNull();
        }

        #endregion
    }
}
