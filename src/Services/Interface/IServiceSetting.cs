/*
 * Exposes one read-only connection and transaction pair for components to share.
 */
using System.Data;

namespace zenraLix.Folio.Core.Services.Interface
{
    public interface IServiceSetting
    {
        IDbConnection Connection { get; }

        IDbTransaction Transaction { get; }
    }
}
