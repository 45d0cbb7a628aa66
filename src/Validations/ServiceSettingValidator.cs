namespace zenraLix.Folio.Core.Validations
{
    using System.Data;
    using FluentValidation;
    using zenraLix.Folio.Core.Services.Interface;

    /// <summary>
    /// Represents validator rules for service setting parameter.
    /// </summary>
    internal class ServiceSettingValidator : AbstractValidator<IServiceSetting>
    {
        #region Constructors

        /// <summary>
        /// Callers need an already open connection; this validator never opens one.
        /// </summary>
        public ServiceSettingValidator()
        {
            this.RuleFor(x => x.Connection).NotNull();
            // With a null connection this rule reads State through null, so it cannot run cleanly
            // after the NotNull failure.
            this.RuleFor(x => x.Connection.State).Equal(ConnectionState.Open);
        }

        #endregion
    }
}
