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
            // A null connection is reported by the rule above, so State is read only when there is one.
            this.RuleFor(x => x.Connection.State).Equal(ConnectionState.Open).When(x => x.Connection != null);
        }

        #endregion
    }
}
