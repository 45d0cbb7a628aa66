/*
 * Looks up rate metadata for a set of rate ids, using the connection and transaction from the
 * service settings. GetRateIntervalType sends the ids as a table-valued parameter to a stored
 * procedure and reduces the result to one interval type and length. It falls back to booking rates
 * with length 1 when every id is negative or the returned type is outside 0 to 2.
 * GetRateIntervalLengthsAsync instead queries rate_ref with an inline id list and returns a map
 * from rate id to interval, with id 0 set to 1.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Data
{
    public class RateRepository : IRateRepository
    {
        private readonly IDbConnection _dbConnection;
        private readonly IDbTransaction _dbTransaction;
        /// <summary>
        /// Column names expected in the stored procedure's result set.
        /// </summary>
        private const string RateIntervalTypeColumnName = "rateIntervalType";
        private const string RateIntervalLengthColumnName = "rateIntervalLength";
        /// <summary>
        /// Accepted range for the interval type; anything outside it, including the starting value
        /// -1 when no row is read, falls back to booking rates.
        /// </summary>
        private const int MinRateIntervalType = 0;
        private const int MaxRateIntervalType = 2;

        public RateRepository(IServiceSetting serviceSetting)
        {
            _dbConnection = serviceSetting.Connection;
            _dbTransaction = serviceSetting.Transaction;
        }

        public async Task<RateMetaData> GetRateIntervalType(IEnumerable<int> rateIds)
        {
            // All() is true on an empty sequence, so no ids at all also skips the database call;
            // for example ids {-3, -1} return booking rates with length 1 without a query.
            if (rateIds.All(rateId => rateId < 0))
            {
                return new RateMetaData
                {
                    RateIntervalType = RateIntervalType.BookingRates,
                    RateIntervalLength = 1
                };
            }

            // Each row overwrites both values, so only the last row counts; a null type column
            // reads as 0 and a null length as 1.
            var rateIntervalType = -1;
            var rateIntervalLength = 0;
            using(var dbCommand = new SqlCommand("dbo.Get_RateIntervalType_From_RateIds", _dbConnection as SqlConnection,_dbTransaction as SqlTransaction))
            {
                dbCommand.Parameters.Add(GetRateIdsParam(rateIds));
                dbCommand.CommandType = CommandType.StoredProcedure;
                using (var reader = await dbCommand.ExecuteReaderAsync())
                {
                    while (reader.Read())
                    {
                        rateIntervalType = reader[RateIntervalTypeColumnName] is System.DBNull ? 0 : (int)reader[RateIntervalTypeColumnName];
                        rateIntervalLength = reader[RateIntervalLengthColumnName] is System.DBNull ? 1 : (int)reader[RateIntervalLengthColumnName];
                    }

                    reader.Close();
                }
            }

            // Example: a returned type of 5 gives booking rates with length 1, while type 1 with
            // length 7 gives (RateIntervalType)1 with length 7.
            if(rateIntervalType < MinRateIntervalType || rateIntervalType > MaxRateIntervalType)
            {
                return new RateMetaData
                {
                    RateIntervalType = RateIntervalType.BookingRates,
                    RateIntervalLength = 1
                };
            }

            return new RateMetaData
                    {
                        RateIntervalLength = rateIntervalLength,
                        RateIntervalType = (RateIntervalType) rateIntervalType
                    };
        }

        public async Task<Dictionary<int, int>> GetRateIntervalLengthsAsync(IEnumerable<int> rateIds)
        {
            var ratesDictionary = new Dictionary<int,int>();
            // Duplicates are removed before the query; if the list is empty or holds only zeros,
            // the query is skipped and the map is just {0: 1}.
            var filteredRateIds = rateIds.Distinct().ToList();
            
            if (filteredRateIds.All(x => x == 0))
            {
                ratesDictionary.Add(0, 1);
                return ratesDictionary;
            }

            await ExecuteRatesQueryAsync(ratesDictionary, filteredRateIds);

            // Set after the query so it overrides any row for id 0; for ids {0, 12, 12} with rate
            // 12 at interval 7 the result is {12: 7, 0: 1}, and ids with no matching row are
            // absent.
            ratesDictionary[0] = 1;
            return ratesDictionary;
        }

        /// <summary>
        /// Joins the ids with commas into the IN list, so {5, 9} produces "... WHERE rateId in
        /// (5,9);".
        /// </summary>
        private string BuildRatesRefQuery(IEnumerable<int> rateIds)
        {
            const string query =
                "SELECT rateid, rateInterval FROM rate_ref WHERE rateId in (";
            var rateIdsString = string.Join(",", rateIds);
            return query + rateIdsString + ");";
        }

        private async Task ExecuteRatesQueryAsync(Dictionary<int, int> ratesDictionary, IEnumerable<int> rateIds)
        {
            var commandText = BuildRatesRefQuery(rateIds);
            using (SqlCommand dbCommand = new SqlCommand(commandText, _dbConnection as SqlConnection, _dbTransaction as SqlTransaction))
            {
                dbCommand.CommandType = CommandType.Text;
                using (var reader = await dbCommand.ExecuteReaderAsync())
                {
                    while (reader.Read())
                    {
                        var rateId = (int) reader["rateid"];
                        var rateInterval = (int) reader["rateInterval"];
                        // Indexer assignment lets a repeated rateid replace the earlier value
                        // instead of throwing.
                        ratesDictionary[rateId] = rateInterval;
                    }

                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Builds a one-column int table named "Id" with one row per id in input order, duplicates
        /// included, sent as the structured parameter rateIds; the column layout must match what
        /// the procedure expects.
        /// </summary>
        private  SqlParameter GetRateIdsParam(IEnumerable<int> rateIds)
        {
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));

            foreach (var id in rateIds)
            {
                dt.Rows.Add(new object[] { id });
            }
            return new SqlParameter("rateIds", SqlDbType.Structured) { Value = dt };
        }
    }
}
