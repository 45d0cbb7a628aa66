/*
 * Rejects a null or empty line item sequence and any null element within it.
 */
namespace zenraLix.Folio.Core.Validations
{
    using System.Collections.Generic;
    using FluentValidation;
    using zenraLix.Folio.ViewModels.Models;

    /// <summary>
    /// Represents validator rules for folio line items parameter.
    /// </summary>
    internal class FolioLineItemListValidator : AbstractValidator<IEnumerable<FolioLineItem>>
    {
        #region Constructors

        public FolioLineItemListValidator()
        {
            this.RuleFor(list => list).NotEmpty();
            // Each element is checked on its own, so every null item in the list produces its own
            // failure.
            this.RuleForEach(x => x).NotNull();
        }

        #endregion
    }
}
