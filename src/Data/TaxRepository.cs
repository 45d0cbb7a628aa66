/*
 * Loads tax template data from SQL Server stored procedures and assembles it into a
 * PropertyTaxItem. GetTaxItemsAsync picks the reservation or account procedure by entity type.
 * Each procedure runs on the connection and transaction taken from IServiceSetting, and its result
 * sets are read in a fixed order. Tax item rows come first, then tier rows are attached to items
 * with the same tax item id; the reservation path also reads long-stay settings between those two
 * sets. Database nulls in most columns become zeros, false or empty strings.
 */
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Data
{
    internal class TaxRepository : ITaxRepository
    {
        /// <summary>
        /// Every command uses this connection and transaction. Nothing here opens, commits or
        /// disposes them, so the caller owns them and the connection must already be open.
        /// </summary>
        private readonly IDbConnection _dbConnection;
        private readonly IDbTransaction _dbTransaction;
        public TaxRepository(IServiceSetting serviceSetting)
        {
            _dbConnection = serviceSetting.Connection;
            _dbTransaction = serviceSetting.Transaction;
        }

        public async Task<PropertyTaxItem> GetTaxItemsAsync(TaxItemCriteria taxItemCriteria)
        {
            // Only Reservation and Account are handled; any other entity type throws
            // InvalidOperationException before the database is touched.
            switch (taxItemCriteria.FolioEntityType)
            {
                case ViewModels.Enums.FolioEntityType.Reservation:
                    return await GetReservationTaxItemsAsync(taxItemCriteria);
                case ViewModels.Enums.FolioEntityType.Account:
                    return await GetAccountTaxItemsAsync(taxItemCriteria);
                default:
                    throw new InvalidOperationException($"Invalid FolioEntityType: {taxItemCriteria.FolioEntityType}");
            }
        }

        public async Task<PropertyTaxItem> GetReservationTaxItemsAsync(TaxItemCriteria criteria)
        {
            var propertyTaxItems = new PropertyTaxItem();

            using (SqlCommand dbCommand = new SqlCommand("Get_TemplateItems_Tax_Reservation", _dbConnection as SqlConnection, _dbTransaction as SqlTransaction))
            {
                dbCommand.Parameters.Add(new SqlParameter("propertyID", criteria.PropertyId));
                // All ledger account ids travel as one table-valued parameter.
                dbCommand.Parameters.Add(GetLedgerAccountIdsParam(criteria.LedgerAccountId));
                dbCommand.Parameters.Add(new SqlParameter("ratePlanId", criteria.RatePlanId));
                dbCommand.Parameters.Add(new SqlParameter("roomClassId", criteria.RoomClassId));
                dbCommand.Parameters.Add(new SqlParameter("accountID", criteria.AccountId));
                dbCommand.Parameters.Add(new SqlParameter("sourceId", criteria.SourceId));
                dbCommand.CommandType = CommandType.StoredProcedure;

                // Result sets arrive in this order: tax items, long-stay settings, tax tiers. The
                // reader calls below must follow the same order.
                using (SqlDataReader reader = await dbCommand.ExecuteReaderAsync())
                {
                    GetTaxItems(reader, propertyTaxItems);

                    GetLongStaySettings(reader, propertyTaxItems);

                    // GetLongStaySettings leaves the reader on its own set. Without this advance,
                    // GetTaxTiers would find no rows and every item would get no tiers.
                    reader.NextResult();

                    GetTaxTiers(reader, propertyTaxItems);

                    reader.Close();
                }
            }

            return propertyTaxItems;
        }


        public async Task<PropertyTaxItem> GetAccountTaxItemsAsync(TaxItemCriteria criteria)
        {
            var propertyTaxItems = new PropertyTaxItem();

            using (SqlCommand dbCommand = new SqlCommand("Get_TemplateItems_Tax_Accounts", _dbConnection as SqlConnection, _dbTransaction as SqlTransaction))
            {
                dbCommand.Parameters.Add(new SqlParameter("propertyID", criteria.PropertyId));
                dbCommand.Parameters.Add(GetLedgerAccountIdsParam(criteria.LedgerAccountId));
                dbCommand.Parameters.Add(new SqlParameter("isBlockFolioIncidental ", criteria.IsBlockFolioIncidental));
                dbCommand.CommandType = CommandType.StoredProcedure;

                // This procedure yields only two sets, tax items then tiers, so LongStaySettings
                // keeps whatever value a new PropertyTaxItem gives it.
                using (SqlDataReader reader = await dbCommand.ExecuteReaderAsync())
                {
                    GetTaxItems(reader, propertyTaxItems);

                    GetTaxTiers(reader, propertyTaxItems);

                    reader.Close();
                }
            }
            
            return propertyTaxItems;
        }

        /// <summary>
        /// Builds a one-column int table with one row per id, in input order, keeping duplicates.
        /// An empty sequence gives an empty table, and a null sequence throws when enumerated.
        /// </summary>
        private SqlParameter GetLedgerAccountIdsParam(IEnumerable<int> ledgerAccountIds)
        {
            DataTable ledgerAccountIdsTable = new DataTable();
            ledgerAccountIdsTable.Columns.Add("Id", typeof(int));

            foreach (var id in ledgerAccountIds)
            {
                ledgerAccountIdsTable.Rows.Add(id);
            }
            
            return new SqlParameter("ledgerAccountIDs", SqlDbType.Structured) { Value = ledgerAccountIdsTable };
        }

        /// <summary>
        /// Each column is checked for DBNull and then unboxed by a direct cast. The column must
        /// therefore hold exactly int, bool, DateTime, decimal or string, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private TaxItem ReadTaxItem(SqlDataReader reader)
        {
            return new TaxItem
            {
                AccountId = reader["AccountId"] is DBNull ? 0 : (int)reader["AccountId"],
                EffectiveEndDate = reader["effectiveEndDate"] is DBNull ? (DateTime?)null : (DateTime)reader["effectiveEndDate"],
                EffectiveStartDate = reader["effectiveStartDate"] is DBNull ? (DateTime?)null : (DateTime)reader["effectiveStartDate"],
                IntervalTypeId = reader["intervalTypeID"] is DBNull ? 0 : (int)reader["intervalTypeID"],
                IsPercent = !(reader["IsPercent"] is DBNull) && (bool)reader["IsPercent"],
                IsTaxable = !(reader["IsTaxable"] is DBNull) && (bool)reader["IsTaxable"],
                IsVat = !(reader["IsVat"] is DBNull) && (bool)reader["IsVat"],
                LedgerAccountId = reader["LedgerAccountId"] is DBNull ? 0 : (int)reader["LedgerAccountId"],
                MetricTypeId = reader["metricTypeID"] is DBNull ? 0 : (int)reader["metricTypeID"],
                ParentFolioLedgerAccountId = reader["parentFolioLedgerAccountID"] is DBNull ? 0 : (int)reader["parentFolioLedgerAccountID"],
                TaxExempt = !(reader["TaxExempt"] is DBNull) && (bool)reader["TaxExempt"],
                TaxItemId = reader["TaxItemID"] is DBNull ? 0 : (int)reader["TaxItemID"],
                TaxItemName = reader["TaxItemName"] is DBNull ? string.Empty : (string)reader["TaxItemName"],
                TaxItemValue = reader["TaxItemValue"] is DBNull ? 0m : (decimal)reader["TaxItemValue"]
            };
        }

        private LongStaySettings ReadLongStaySettings(SqlDataReader reader)
        {
            return new LongStaySettings
            {
                LongStayNights = reader["LongStayNights"] == DBNull.Value ? 0 : (int)reader["LongStayNights"],
                IsApplicableToAllNights = !(reader["IsApplicableToAllNights"] is DBNull) && (bool)reader["IsApplicableToAllNights"],
                IsApplicableAfterLimit = !(reader["IsApplicableAfterLimit"] is DBNull) && (bool)reader["IsApplicableAfterLimit"],
            };
        }

        /// <summary>
        /// Only maxCharge may be null. A null minCharge, taxItemId or percentageApplied throws
        /// InvalidCastException when unboxed.
        /// </summary>
        private TaxTier ReadTaxTier(SqlDataReader reader)
        {
            return new TaxTier
            {
                MaximumCharge = reader["maxCharge"] is DBNull ? (decimal?)null : ((decimal?)reader["maxCharge"]),
                MinimumCharge = (decimal)reader["minCharge"],
                TaxItemId = (int)reader["taxItemId"],
                Percentage = (decimal)reader["percentageApplied"]
            };
        }

        /// <summary>
        /// Replaces TaxItems with a fresh list built from the current set's rows, then advances the
        /// reader so the next read starts on the following set.
        /// </summary>
        private void GetTaxItems(SqlDataReader reader, PropertyTaxItem propertyTaxItem)
        {
            var taxItems = new List<TaxItem>();

            while (reader.Read())
            {
                taxItems.Add(ReadTaxItem(reader));
            }

            propertyTaxItem.TaxItems = taxItems;

            reader.NextResult();
        }

        /// <summary>
        /// Must run after GetTaxItems. Each tier goes to every item with its TaxItemId, and tiers
        /// with no match are dropped. Example: items 5, 5 and 9 with tiers for 5 and 7 give both
        /// id-5 items the same tier instance, give item 9 none, and discard tier 7.
        /// </summary>
        private void GetTaxTiers(SqlDataReader reader, PropertyTaxItem propertyTaxItems)
        {
            while (reader.Read())
            {
                var taxTier = ReadTaxTier(reader);

                var taxItems = propertyTaxItems.TaxItems.Where(x => x.TaxItemId == taxTier.TaxItemId);

                foreach(var taxItem in taxItems)
                {
                    // Append returns a new sequence, so the result is stored back. TaxTiers must
                    // be non-null here, or Append throws ArgumentNullException.
                    taxItem.TaxTiers = taxItem.TaxTiers.Append(taxTier);
                }
            }
        }

        private void GetLongStaySettings(SqlDataReader reader, PropertyTaxItem propertyTaxItems)
        {
            // Each row overwrites the previous one, so the last row wins. With no rows, the
            // property keeps its prior value.
            while (reader.Read())
            {
                propertyTaxItems.LongStaySettings = ReadLongStaySettings(reader);
            }
        }
    }
}
