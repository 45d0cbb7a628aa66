using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SqlServerStub;
using zenraLix.Folio.Core.Services;
using zenraLix.Folio.Core.Services.Builder;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Tests
{
    /// <summary>
    /// The SQL Server stand-in on a free port with this folder's data.json, and folios to build
    /// through it as a caller does.
    /// </summary>
    internal static class TestFolio
    {
        /// <summary>
        /// Reservation and Charge place their dates relative to this day: night 0 of a charge falls
        /// on it, and a stay of 3 nights departs three days later.
        /// </summary>
        public static readonly DateTime Arrival = new DateTime(2026, 3, 1);

        /// <summary>
        /// Lazy starts the server only on the first OpenConnection, and every later connection
        /// reuses its port. Start gets port 0 by default, so the listener takes a free port.
        /// </summary>
        private static readonly Lazy<int> Port = new Lazy<int>(() => StubServer.Start(Path.Combine(AppContext.BaseDirectory, "data.json")));

        public static SqlConnection OpenConnection()
        {
            // The host,port form of Data Source is needed because the port is chosen at run time.
            var connection = new SqlConnection($"Data Source=127.0.0.1,{Port.Value};User ID=u;Password=p;Encrypt=False");
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Builds the folio on an open connection inside a transaction, which is rolled back.
        /// </summary>
        public static async Task<List<FolioLineItem>> BuildAsync(FolioContext context, IEnumerable<FolioLineItem> lines)
        {
            // Both usings dispose when the method returns after the await. The transaction is
            // disposed without a commit, which is how the build is rolled back.
            using var connection = OpenConnection();
            using var transaction = connection.BeginTransaction();
            // ToList materialises the result before the connection is disposed, so callers never
            // enumerate it against a closed connection.
            return (await new FolioBuilder(new ServiceSetting(connection, transaction)).BuildFolioAsync(context, lines)).ToList();
        }

        /// <summary>
        /// A reservation of rate plan 10 and room class 100 for two adults and a child, arriving on
        /// Arrival, with no exemption applicable.
        /// </summary>
        public static FolioContext Reservation(LedgerAccountType ledgerAccountType, int nights = 3, int sourceId = 1,
                                               RecalculateOption recalculateOption = RecalculateOption.Nights,
                                               FolioItemBuildType buildType = FolioItemBuildType.Master)
        {
            // The three exemption objects start with IsApplicable false, so taxes apply unless a
            // test switches one on. AssignedRooms is empty rather than null.
            return new FolioContext
            {
                PropertyId = 1,
                FolioEntityType = FolioEntityType.Reservation,
                LedgerAccountType = ledgerAccountType,
                FolioItemBuildType = buildType,
                Reservation = new ReservationContext
                {
                    RatePlanId = 10,
                    RoomClassId = 100,
                    SourceId = sourceId,
                    ArrivalDate = Arrival,
                    DepartureDate = Arrival.AddDays(nights),
                    NumberOfAdults = 2,
                    NumberOfChildren = 1,
                    RecalculateOption = recalculateOption,
                    AssignedRooms = new List<AssignedRoom>(),
                    TaxExemptionOptions = new ReservationTaxExemptionOptions
                    {
                        ReservationTaxExemption = new ReservationTaxExemption(),
                        AccountTaxExemption = new AccountTaxExemption(),
                        LongStayTaxExemption = new LongStayTaxExemption()
                    }
                }
            };
        }

        /// <summary>
        /// A master room charge by default; ledger account type 2 makes it an other charge.
        /// </summary>
        public static FolioLineItem Charge(int ledgerAccountId, decimal amount, int night = 0, int rateId = 501,
                                           DirtyFlag dirtyFlag = DirtyFlag.Dirty, bool isMaster = true, int ledgerAccountType = 1)
        {
            // Each call gets a new ItemId, so two charges with equal arguments are still distinct
            // lines. ReferenceId holds the rate id, so rateId 501 with night 2 gives a charge of
            // that rate dated two days after Arrival.
            return new FolioLineItem
            {
                ItemId = Guid.NewGuid(),
                ItemName = "Charge",
                Amount = amount,
                EffectiveDate = Arrival.AddDays(night),
                LedgerAccountId = ledgerAccountId,
                LedgerAccountType = ledgerAccountType,
                ReferenceId = rateId,
                DirtyFlag = dirtyFlag,
                IsMaster = isMaster
            };
        }

        public static FolioLineItem Named(this IEnumerable<FolioLineItem> lines, string itemName)
        {
            // Single throws when no line, or more than one line, has the name, so a test fails on
            // a missing or duplicated line instead of silently picking one.
            return lines.Single(x => x.ItemName == itemName);
        }

        public static FolioLineItem Tax(this FolioLineItem line, string itemName)
        {
            // Searches only the line's SubTransactions, with the same one-match rule as Named.
            return line.SubTransactions.Named(itemName);
        }
    }
}
