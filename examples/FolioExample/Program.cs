/*
 * Reads a folio context and its input lines from the JSON file named by the second argument, opens
 * a SQL Server connection from the first, and hands both to FolioBuilder through a ServiceSetting.
 * Each returned line is then printed, with its sub-transactions indented beneath it. The
 * connection is opened before the build and stays open until Main returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services;
using zenraLix.Folio.Core.Services.Builder;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace FolioExample
{
    /// <summary>
    /// Builds a folio as a caller does: opens the connection, reads a context and its lines from a
    /// JSON file, calls FolioBuilder and prints the lines it returns.
    /// </summary>
    internal static class Program
    {
        private static async Task<int> Main(string[] args)
        {
            // Exit code 2 marks wrong usage, and 0 marks a finished build.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: FolioExample CONNECTION_STRING INPUT_JSON");
                return 2;
            }

            // The string enum converter lets enum fields such as FolioEntityType be written by
            // name in the input file.
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            using var input = JsonDocument.Parse(File.ReadAllText(args[1]));
            var folioContext = input.RootElement.GetProperty("Context").Deserialize<FolioContext>(options);
            var folioLineItems = input.RootElement.GetProperty("Lines").Deserialize<List<FolioLineItem>>(options);

            using var connection = new SqlConnection(args[0]);
            connection.Open();
            var lines = await new FolioBuilder(new ServiceSetting(connection)).BuildFolioAsync(folioContext, folioLineItems);

            foreach (var line in lines)
            {
                Console.WriteLine($"{line.ItemName,-14} {(LedgerAccountType)line.LedgerAccountType,-5} {line.EffectiveDate:yyyy-MM-dd}  {line.Amount,8:0.00}");
                // A line whose SubTransactions is null prints only its own row.
                foreach (var subTransaction in line.SubTransactions ?? new List<FolioLineItem>())
                {
                    Console.WriteLine($"  {subTransaction.ItemName,-12} {(LedgerAccountType)subTransaction.LedgerAccountType,-5} {subTransaction.EffectiveDate:yyyy-MM-dd}  {subTransaction.Amount,8:0.00}  taxable {subTransaction.IsTaxable}  {subTransaction.Note}");
                }
            }

            return 0;
        }
    }
}
