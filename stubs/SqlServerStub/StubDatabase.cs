// Stand-in for SQL Server (not the real server): the tables of a JSON data file and the stored
// procedures and query that the library calls, computed from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace SqlServerStub
{
    internal class StubDatabase
    {
        private static readonly Regex RateRefQuery = new Regex(@"^SELECT rateid, rateInterval FROM rate_ref WHERE rateId in \(([-0-9,]+)\);$");

        /// <summary>
        /// Filter columns of the fee and tax rows and the procedure parameters they are matched with.
        /// </summary>
        private static readonly (string Column, string Parameter)[] Filters =
        {
            ("PropertyId", "propertyID"), ("RatePlanId", "ratePlanId"), ("RoomClassId", "roomClassId"),
            ("SourceId", "sourceId"), ("IsBlockFolioIncidental", "isBlockFolioIncidental")
        };

        private static readonly StubColumn[] FeeColumns =
        {
            new StubColumn("FeeItemId", StubColumnType.Int), new StubColumn("FeeItemName", StubColumnType.NVarChar),
            new StubColumn("FeeItemValue", StubColumnType.Decimal), new StubColumn("IsPercent", StubColumnType.Bit),
            new StubColumn("FeeCalculationMethod", StubColumnType.Int), new StubColumn("LedgerAccountId", StubColumnType.Int),
            new StubColumn("LedgerAccountName", StubColumnType.NVarChar)
        };

        private static readonly StubColumn[] TaxColumns =
        {
            new StubColumn("TaxItemID", StubColumnType.Int), new StubColumn("TaxItemName", StubColumnType.NVarChar),
            new StubColumn("TaxItemValue", StubColumnType.Decimal), new StubColumn("IsPercent", StubColumnType.Bit),
            new StubColumn("IsTaxable", StubColumnType.Bit), new StubColumn("IsVat", StubColumnType.Bit),
            new StubColumn("TaxExempt", StubColumnType.Bit), new StubColumn("AccountId", StubColumnType.Int),
            new StubColumn("LedgerAccountId", StubColumnType.Int), new StubColumn("parentFolioLedgerAccountID", StubColumnType.Int),
            new StubColumn("metricTypeID", StubColumnType.Int), new StubColumn("intervalTypeID", StubColumnType.Int),
            new StubColumn("effectiveStartDate", StubColumnType.DateTime), new StubColumn("effectiveEndDate", StubColumnType.DateTime)
        };

        private static readonly StubColumn[] LongStayColumns =
        {
            new StubColumn("LongStayNights", StubColumnType.Int), new StubColumn("IsApplicableToAllNights", StubColumnType.Bit),
            new StubColumn("IsApplicableAfterLimit", StubColumnType.Bit)
        };

        private static readonly StubColumn[] TierColumns =
        {
            new StubColumn("taxItemId", StubColumnType.Int), new StubColumn("minCharge", StubColumnType.Decimal),
            new StubColumn("maxCharge", StubColumnType.Decimal), new StubColumn("percentageApplied", StubColumnType.Decimal)
        };

        private readonly Dictionary<string, List<JsonElement>> _tables = new Dictionary<string, List<JsonElement>>();

        public StubDatabase(string dataFile)
        {
            using (var document = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                foreach (var table in document.RootElement.EnumerateObject())
                {
                    _tables[table.Name] = table.Value.EnumerateArray().Select(row => row.Clone()).ToList();
                }
            }
        }

        public List<ResultSet> RunProcedure(string name, IDictionary<string, object> parameters)
        {
            // This stub strips only a leading "dbo." and compares the rest case-sensitively, so a
            // bracketed or database-qualified name gets error 2812 here, where SQL Server would
            // accept it.
            switch (name.StartsWith("dbo.") ? name.Substring(4) : name)
            {
                case "Get_TemplateItems_Fee":
                    return new List<ResultSet> { Select(FeeColumns, Rows("Fees").Where(row => MatchesFilters(row, parameters))) };

                case "Get_TemplateItems_Tax_Reservation":
                case "Get_TemplateItems_Tax_Accounts":
                    var ledgerAccountIds = (List<object>)parameters["ledgerAccountIDs"];
                    var taxes = Rows("Taxes").Where(row => MatchesFilters(row, parameters)
                                                          && ledgerAccountIds.Contains(Value(row, "parentFolioLedgerAccountID", StubColumnType.Int))).ToList();
                    var taxItemIds = taxes.Select(row => Value(row, "TaxItemID", StubColumnType.Int)).ToList();
                    var results = new List<ResultSet> { Select(TaxColumns, taxes) };
                    if (name.EndsWith("Reservation"))
                    {
                        results.Add(Select(LongStayColumns, Rows("LongStaySettings").Where(row => MatchesFilters(row, parameters))));
                    }

                    results.Add(Select(TierColumns, Rows("TaxTiers").Where(row => taxItemIds.Contains(Value(row, "taxItemId", StubColumnType.Int)))));
                    return results;

                case "Get_RateIntervalType_From_RateIds":
                    var rates = Rates((List<object>)parameters["rateIds"]);
                    return new List<ResultSet>
                    {
                        Select(new[] { new StubColumn("rateIntervalType", StubColumnType.Int), new StubColumn("rateIntervalLength", StubColumnType.Int) }, rates)
                    };

                default:
                    throw new StubSqlException(2812, $"Could not find stored procedure '{name}'.");
            }
        }

        public List<ResultSet> RunQuery(string sql)
        {
            // SQL Server runs any valid batch; this stub answers only the single rate_ref SELECT
            // written exactly in this form, and it returns error 40000 for any other text.
            var match = RateRefQuery.Match(sql);
            if (!match.Success)
            {
                throw new StubSqlException(40000, $"The stand-in does not run this query: {sql}");
            }

            var rateIds = match.Groups[1].Value.Split(',').Select(id => (object)int.Parse(id)).ToList();
            var result = new ResultSet(new StubColumn("rateid", StubColumnType.Int), new StubColumn("rateInterval", StubColumnType.Int));
            foreach (var row in Rates(rateIds))
            {
                result.Rows.Add(new[] { Value(row, "RateId", StubColumnType.Int), Value(row, "rateIntervalLength", StubColumnType.Int) });
            }

            return new List<ResultSet> { result };
        }

        private IEnumerable<JsonElement> Rates(List<object> rateIds)
        {
            return Rows("Rates").Where(row => rateIds.Contains(Value(row, "RateId", StubColumnType.Int)));
        }

        private IEnumerable<JsonElement> Rows(string table)
        {
            return _tables.TryGetValue(table, out var rows) ? rows : Enumerable.Empty<JsonElement>();
        }

        /// <summary>
        /// A row passes where each filter column is null or missing, its parameter is null or not
        /// sent, or the two are equal.
        /// </summary>
        private static bool MatchesFilters(JsonElement row, IDictionary<string, object> parameters)
        {
            foreach (var (column, parameter) in Filters)
            {
                if (!parameters.TryGetValue(parameter, out var wanted) || wanted == null)
                {
                    continue;
                }

                var stored = Value(row, column, wanted is bool ? StubColumnType.Bit : StubColumnType.Int);
                if (stored != null && !wanted.Equals(stored))
                {
                    return false;
                }
            }

            return true;
        }

        private static ResultSet Select(StubColumn[] columns, IEnumerable<JsonElement> rows)
        {
            var result = new ResultSet(columns);
            foreach (var row in rows)
            {
                result.Rows.Add(columns.Select(column => Value(row, column.Name, column.Type)).ToArray());
            }

            return result;
        }

        /// <summary>
        /// The row's value of a column (names compared without case) as the column's type; a JSON
        /// null or a missing key is SQL NULL.
        /// </summary>
        private static object Value(JsonElement row, string column, StubColumnType type)
        {
            var property = row.EnumerateObject().FirstOrDefault(p => string.Equals(p.Name, column, StringComparison.OrdinalIgnoreCase));
            var value = property.Value;
            if (value.ValueKind == JsonValueKind.Undefined || value.ValueKind == JsonValueKind.Null)
            {
                return null;
            }

            switch (type)
            {
                case StubColumnType.Int: return value.GetInt32();
                case StubColumnType.Bit: return value.ValueKind == JsonValueKind.Number ? value.GetInt32() != 0 : value.GetBoolean();
                case StubColumnType.Decimal: return value.GetDecimal();
                case StubColumnType.DateTime: return DateTime.Parse(value.GetString());
                default: return value.GetString();
            }
        }
    }
}
