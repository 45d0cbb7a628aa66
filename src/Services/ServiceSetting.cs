/*
 * Holds the database connection, and optionally a transaction, behind IServiceSetting. Both values
 * are set only in the constructors and are read-only afterwards.
 */
namespace zenraLix.Folio.Core.Services
{
    using System.Data;
    using zenraLix.Folio.Core.Services.Interface;

    public class ServiceSetting : IServiceSetting
    {
        #region Constructors

        /// <summary>
        /// With this overload, Transaction stays null.
        /// </summary>
        public ServiceSetting(IDbConnection connection)
        {
            this.Connection = connection;
        }

        public ServiceSetting(IDbConnection connection, IDbTransaction transaction)
        {
            this.Connection = connection;
            this.Transaction = transaction;
        }

        #endregion

        #region Properties

        public IDbConnection Connection { get; }

        public IDbTransaction Transaction { get; }

        #endregion
    }
}
