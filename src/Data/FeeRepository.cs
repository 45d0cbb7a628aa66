/*
 * Loads fee template items for a property, rate plan, room class and source by running a stored
 * procedure and turning each result row into a FeeItem. GetFeesAsync builds the command, passes
 * the criteria and reads every row. For each row it calls ReadFeeItem, which maps the columns and
 * replaces database nulls with defaults. The command runs on the connection and transaction
 * supplied by the service settings.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using System.Data.SqlClient;

namespace zenraLix.Folio.Core.Data
{
    internal class FeeRepository : IFeeRepository
    {
        /// <summary>
        /// Taken from the shared service settings, so commands run inside whatever transaction the
        /// caller holds; the later "as" casts give null when these are not SqlClient types.
        /// </summary>
        private readonly IDbConnection _dbConnection;
        private readonly IDbTransaction _dbTransaction;

        public FeeRepository(IServiceSetting serviceSetting)
        {
            _dbConnection = serviceSetting.Connection;
            _dbTransaction = serviceSetting.Transaction;
        }

        public async Task<List<FeeItem>> GetFeesAsync(FeeItemCriteria feeItemCriteria)
        {
            var feeItems = new List<FeeItem>();
            using(var dbCommand = new SqlCommand("dbo.Get_TemplateItems_Fee", _dbConnection as SqlConnection,_dbTransaction as SqlTransaction))
            {
                // The four criteria values go in as named parameters; an empty result set gives an
                // empty list rather than null.
                dbCommand.Parameters.Add(new SqlParameter("propertyID", feeItemCriteria.PropertyId));
                dbCommand.Parameters.Add(new SqlParameter("ratePlanId", feeItemCriteria.RatePlanId));
                dbCommand.Parameters.Add(new SqlParameter("roomClassId", feeItemCriteria.RoomClassId));
                dbCommand.Parameters.Add(new SqlParameter("sourceId", feeItemCriteria.SourceId));
                dbCommand.CommandType = CommandType.StoredProcedure;
                using (var reader = await dbCommand.ExecuteReaderAsync())
                {
                    while (reader.Read())
                    {
                        feeItems.Add(ReadFeeItem(reader));
                    }

                    reader.Close();
                }
            }
            
            return feeItems;
        }

        /// <summary>
        /// Each column is read by name: a DBNull becomes zero, false, CalculationMethod.None or an
        /// empty string, and any other value is cast directly, so the stored column types must
        /// match decimal, bool, int and string exactly or the cast throws.
        /// </summary>
        private FeeItem ReadFeeItem(SqlDataReader reader)
        {
            return new FeeItem{
                FeeItemValue = reader["FeeItemValue"] is System.DBNull ? decimal.Zero : (decimal)reader["FeeItemValue"],
                IsPercent = reader["IsPercent"] is System.DBNull ? false : (bool)reader["IsPercent"],
                FeeCalculationMethod = reader["FeeCalculationMethod"] is System.DBNull ? CalculationMethod.None : (CalculationMethod)reader["FeeCalculationMethod"],
                LedgerAccountName =reader["LedgerAccountName"] is System.DBNull ? string.Empty : (string)reader["LedgerAccountName"],
                LedgerAccountId = reader["LedgerAccountId"] is System.DBNull ? 0 : (int)reader["LedgerAccountId"],
                FeeItemName = reader["FeeItemName"] is System.DBNull ? string.Empty : (string)reader["FeeItemName"],
                FeeItemId = reader["FeeItemId"] is System.DBNull ? 0 : (int)reader["FeeItemId"]
            };
        }
    }
}
