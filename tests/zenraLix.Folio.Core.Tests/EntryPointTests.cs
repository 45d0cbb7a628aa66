/*
 * Exercises the two entry points over a connection from OpenConnection: FolioMetadata's fee and
 * tax template look-ups, both what valid criteria select and what they refuse, and the input that
 * FolioBuilder.BuildFolioAsync refuses. The look-ups throw ValidationException themselves, while
 * BuildFolioAsync surfaces every refusal here as an AggregateException, whose inner exception is
 * checked only for the invalid context and the missing connection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Xunit;
using zenraLix.Folio.Core.Services;
using zenraLix.Folio.Core.Services.Builder;
using zenraLix.Folio.Core.Services.Metadata;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using static zenraLix.Folio.Core.Tests.TestFolio;

namespace zenraLix.Folio.Core.Tests
{
    /// <summary>
    /// The template look-ups of FolioMetadata and the input that the entry points refuse.
    /// </summary>
    public class EntryPointTests
    {
        [Fact]
        public async Task TemplateLookUps_ReturnTheTemplatesTheCriteriaSelect()
        {
            using var connection = OpenConnection();
            var metadata = new FolioMetadata(new ServiceSetting(connection));

            // Property 1, rate plan 10, room class 100 and source 1 select three fee templates;
            // the asserts compare sequences in order, so the order the look-up returns is part of
            // what is tested.
            var fees = (await metadata.GetFeeTemplateItemsAsync(new FeeItemCriteria { PropertyId = 1, RatePlanId = 10, RoomClassId = 100, SourceId = 1 })).ToList();
            var taxes = (await metadata.GetTaxTemplateItemsAsync(new TaxItemCriteria
            {
                PropertyId = 1, AccountId = -1, FolioEntityType = FolioEntityType.Reservation,
                RatePlanId = 10, RoomClassId = 100, SourceId = 1, LedgerAccountId = new[] { 1002 }
            })).ToList();

            Assert.Equal(new[] { "Resort fee", "Cleaning fee", "Service charge" }, fees.Select(x => x.FeeItemName));
            Assert.Equal(new[] { CalculationMethod.PerNight, CalculationMethod.PerStay, CalculationMethod.PerStay }, fees.Select(x => x.FeeCalculationMethod));
            Assert.Equal(new[] { 201, 202 }, taxes.Select(x => x.TaxItemId));
            // The first tax has two tiers, 5% up to a maximum charge of 100 and 10% up to 500.
            Assert.Equal(new[] { 5m, 10m }, taxes[0].TaxTiers.Select(x => x.Percentage));
            Assert.Equal(new decimal?[] { 100m, 500m }, taxes[0].TaxTiers.Select(x => x.MaximumCharge));
        }

        [Fact]
        public async Task TemplateLookUps_RefuseBadCriteria()
        {
            using var connection = OpenConnection();
            var metadata = new FolioMetadata(new ServiceSetting(connection));

            // Only PropertyId differs from the valid criteria above, so a zero property alone is
            // refused.
            await Assert.ThrowsAsync<ValidationException>(() => metadata.GetFeeTemplateItemsAsync(new FeeItemCriteria { PropertyId = 0, RatePlanId = 10, RoomClassId = 100, SourceId = 1 }));
            // RoomClassId is left at its default, and that alone makes the tax look-up refuse the
            // criteria.
            await Assert.ThrowsAsync<ValidationException>(() => metadata.GetTaxTemplateItemsAsync(new TaxItemCriteria
            {
                PropertyId = 1, AccountId = -1, FolioEntityType = FolioEntityType.Reservation, RatePlanId = 10, SourceId = 1, LedgerAccountId = new[] { 1002 }
            }));
        }

        [Fact]
        public async Task BuildFolio_RefusesAnInvalidContextAnEmptyLineListOrAClosedOrMissingConnection()
        {
            using var connection = OpenConnection();
            var builder = new FolioBuilder(new ServiceSetting(connection));
            var invalidContext = Reservation(LedgerAccountType.Tax);
            // A zero SourceId makes the context invalid; its ValidationException arrives wrapped
            // in the AggregateException.
            invalidContext.Reservation.SourceId = 0;

            var refused = await Assert.ThrowsAsync<AggregateException>(() => builder.BuildFolioAsync(invalidContext, new[] { Charge(1001, 100m) }));
            Assert.IsType<ValidationException>(refused.InnerException);
            await Assert.ThrowsAsync<AggregateException>(() => builder.BuildFolioAsync(Reservation(LedgerAccountType.Tax), new FolioLineItem[0]));
            // Once the connection is closed, the same builder refuses an otherwise valid context
            // and line list.
            connection.Close();
            await Assert.ThrowsAsync<AggregateException>(() => builder.BuildFolioAsync(Reservation(LedgerAccountType.Tax), new[] { Charge(1001, 100m) }));
            // A null connection is refused through validation, so the inner exception is again a
            // ValidationException.
            var noConnection = await Assert.ThrowsAsync<AggregateException>(() => new FolioBuilder(new ServiceSetting(null)).BuildFolioAsync(Reservation(LedgerAccountType.Tax), new[] { Charge(1001, 100m) }));
            Assert.IsType<ValidationException>(noConnection.InnerException);
        }
    }
}
