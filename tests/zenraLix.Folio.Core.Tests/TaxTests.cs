/*
 * Builds tax lines through BuildAsync with contexts of ledger type Tax and checks the taxes placed
 * in each line's SubTransactions: amounts, order, IsTaxable, exemption notes and dirty flags. The
 * cases cover master and sub build types, per-stay, tiered, VAT, per-person-per-night and flat
 * taxes, the long-stay, corporate-account and reservation exemptions, and account folios; the
 * Exemption action is checked to re-mark existing tax lines without adding any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using static zenraLix.Folio.Core.Tests.TestFolio;

namespace zenraLix.Folio.Core.Tests
{
    /// <summary>
    /// Tax lines built through FolioBuilder. Room charges (ledger 1001) carry a 12% occupancy tax
    /// that exemptions may lift, a flat per-stay levy and a 1% tax of corporate account 42.
    /// </summary>
    public class TaxTests
    {
        [Fact]
        public async Task ReservationTaxes_GoUnderEachChargeAndBesideNewSubTransactions()
        {
            foreach (var buildType in new[] { FolioItemBuildType.Master, FolioItemBuildType.Sub })
            {
                var charges = new[] { Charge(1001, 150m), Charge(1001, 150m, 1) };
                // The second charge holds a new 20.00 sub-transaction on ledger 1006, which brings
                // its own Food tax.
                charges[1].SubTransactions = new List<FolioLineItem> { Charge(1006, 20m, 1, dirtyFlag: DirtyFlag.New, isMaster: false, ledgerAccountType: 2) };

                var lines = await BuildAsync(Reservation(LedgerAccountType.Tax, buildType: buildType), charges);

                // 12% of each 150.00 charge gives 18.00 occupancy tax on both lines.
                Assert.All(lines, x => Assert.Equal(18.00m, x.Tax("Occupancy tax").Amount));
                Assert.All(lines, x => Assert.True(x.Tax("Occupancy tax").IsTaxable));
                // The charge's own taxes come first, then the sub-transaction, named Charge, and
                // then its Food tax placed beside it rather than under it.
                Assert.Equal(new[] { "Occupancy tax", "Corporate tax", "Charge", "Food tax" }, lines[1].SubTransactions.Select(x => x.ItemName));
                Assert.Equal(1.20m, lines[1].Tax("Food tax").Amount);
            }
        }

        [Fact]
        public async Task PerStayTax_IsChargedOnlyOnTheArrivalDayLine()
        {
            var lines = await BuildAsync(Reservation(LedgerAccountType.Tax), new[] { Charge(1001, 150m), Charge(1001, 150m, 1), Charge(1001, 150m, 2) });

            // Of three nights, only the arrival-day line gets the flat 2.00 stay levy.
            Assert.Equal(new[] { 1, 0, 0 }, lines.Select(x => x.SubTransactions.Count(t => t.ItemName == "Stay levy")));
            Assert.Equal(2.00m, lines[0].Tax("Stay levy").Amount);
        }

        [Fact]
        public async Task Vat_IsTakenOutOfTheCharge_AndOtherPercentageTaxesCompoundOnIt()
        {
            // The 110.00 charge includes VAT: 10.00 is taken out, leaving 100.00 as the line
            // amount and AmountBeforeVat; the 5.50 service tax is 5% of 110.00, the net plus the
            // VAT.
            var line = Assert.Single(await BuildAsync(Reservation(LedgerAccountType.Tax), new[] { Charge(1005, 110m, ledgerAccountType: 2) }));

            Assert.Equal(100.00m, line.Amount);
            Assert.Equal(10.00m, line.Tax("VAT").Amount);
            Assert.Equal(100.00m, line.Tax("VAT").AmountBeforeVat);
            Assert.Equal(5.50m, line.Tax("Service tax").Amount);
        }

        [Fact]
        public async Task Vat_IsDroppedForBookingSource4023()
        {
            // With booking source 4023 no VAT line is made, so the charge keeps its full 110.00.
            var line = Assert.Single(await BuildAsync(Reservation(LedgerAccountType.Tax, sourceId: 4023), new[] { Charge(1005, 110m, ledgerAccountType: 2) }));

            Assert.Equal(110.00m, line.Amount);
            Assert.Equal(new[] { "Service tax" }, line.SubTransactions.Select(x => x.ItemName));
        }

        [Fact]
        public async Task TieredTax_TakesThePercentageOfTheTierHoldingTheCharge()
        {
            // The amounts fit tiers of 5% up to 100 and 10% up to 500: 80.00 gives 4.00, 200.00
            // gives 20.00, and 600.00 lies above every tier, so it gets no minibar tax.
            var lines = await BuildAsync(Reservation(LedgerAccountType.Tax), new[]
            {
                Charge(1002, 80m, ledgerAccountType: 2), Charge(1002, 200m, ledgerAccountType: 2), Charge(1002, 600m, ledgerAccountType: 2)
            });

            Assert.Equal(4.00m, lines[0].Tax("Minibar tax").Amount);
            Assert.Equal(20.00m, lines[1].Tax("Minibar tax").Amount);
            Assert.DoesNotContain(lines[2].SubTransactions, x => x.ItemName == "Minibar tax");
        }

        [Fact]
        public async Task PerPersonPerNightTax_CountsTheNightsOfTheRateIntervalUpToDeparture()
        {
            // Rate 502 bills the five nights as one 500.00 charge, so the guest tax counts five
            // nights up to departure, while the nightly 100.00 charge counts one.
            var weekly = Assert.Single(await BuildAsync(Reservation(LedgerAccountType.Tax, nights: 5), new[] { Charge(1003, 500m, rateId: 502) }));
            var nightly = Assert.Single(await BuildAsync(Reservation(LedgerAccountType.Tax, nights: 5), new[] { Charge(1003, 100m) }));

            // 2.50 for each of three guests, over five nights and over one.
            Assert.Equal(37.50m, weekly.Tax("Guest tax").Amount);
            Assert.Equal(7.50m, nightly.Tax("Guest tax").Amount);
        }

        /// <summary>
        /// Seven nights without a start date leave nights 5 and 6 exempt; a start on day 6 narrows
        /// that to night 6; five nights is not over the limit, so none is exempt.
        /// </summary>
        [Theory]
        [InlineData(7, null, 2)]
        [InlineData(7, 6, 1)]
        [InlineData(5, null, 0)]
        public async Task LongStay_ExemptsTheNightsFromItsStartOnlyForStaysLongerThanTheLimit(int nights, int? fromDay, int exemptNights)
        {
            var context = Reservation(LedgerAccountType.Tax, nights: nights);
            context.Reservation.TaxExemptionOptions.LongStayTaxExemption = new LongStayTaxExemption
            {
                IsApplicable = true,
                FromDateEffective = fromDay.HasValue ? Arrival.AddDays(fromDay.Value) : (DateTime?)null
            };

            var lines = await BuildAsync(context, Enumerable.Range(0, nights).Select(night => Charge(1001, 100m, night)).ToList());

            var occupancyTaxes = lines.Select(x => x.Tax("Occupancy tax")).ToList();
            // A night is taxable when its index is below nights minus exemptNights; for 7 and 2,
            // nights 0 to 4.
            Assert.Equal(Enumerable.Range(0, nights).Select(night => night < nights - exemptNights), occupancyTaxes.Select(x => x.IsTaxable));
            Assert.All(occupancyTaxes.Where(x => !x.IsTaxable), x => Assert.Equal(TaxConstants.Note.LongStay, x.Note));
            Assert.All(occupancyTaxes, x => Assert.Equal(!x.IsTaxable, x.IsNewlyExempted));
            // Long stay lifts only the occupancy tax; the corporate tax stays due every night.
            Assert.All(lines, x => Assert.True(x.Tax("Corporate tax").IsTaxable));
        }

        [Fact]
        public async Task CorporateAccountExemption_LiftsOnlyTheTaxesOfThatAccount()
        {
            // Account 42 owns the corporate tax, so only exempting 42 lifts it; exempting 43
            // changes nothing.
            foreach (var accountId in new[] { 42, 43 })
            {
                var context = Reservation(LedgerAccountType.Tax);
                context.Reservation.TaxExemptionOptions.AccountTaxExemption = new AccountTaxExemption { IsApplicable = true, AccountId = accountId };

                var line = Assert.Single(await BuildAsync(context, new[] { Charge(1001, 100m, 1) }));

                Assert.Equal(accountId != 42, line.Tax("Corporate tax").IsTaxable);
                // A null Note counts as empty, so for account 43 Note may stay unset.
                Assert.Equal(accountId == 42 ? TaxConstants.Note.TaxNotCollectedAtHotel : string.Empty, line.Tax("Corporate tax").Note ?? string.Empty);
                Assert.True(line.Tax("Occupancy tax").IsTaxable);
            }
        }

        [Fact]
        public async Task FlatTaxes_AreLeftOffAdjustments_UnlessTheirMasterIsBeingAdded()
        {
            // A non-master -50.00 adjustment on ledger 1007 keeps Spa tax, at -5.00, but gets no
            // flat Spa levy.
            var adjustment = Charge(1007, -50m, isMaster: false, ledgerAccountType: 2);
            var line = Assert.Single(await BuildAsync(Reservation(LedgerAccountType.Tax), new[] { adjustment }));
            Assert.Equal(new[] { "Spa tax" }, line.SubTransactions.Select(x => x.ItemName));
            Assert.Equal(-5.00m, line.Tax("Spa tax").Amount);

            var master = Charge(1007, 100m, dirtyFlag: DirtyFlag.Add, ledgerAccountType: 2);
            adjustment = Charge(1007, -50m, isMaster: false, ledgerAccountType: 2);
            // Sharing ItemId ties the adjustment to a master being added, and then the flat Spa
            // levy is given to the adjustment too.
            adjustment.ItemId = master.ItemId;
            var lines = await BuildAsync(Reservation(LedgerAccountType.Tax), new[] { master, adjustment });
            Assert.Equal(new[] { "Spa tax", "Spa levy" }, lines[1].SubTransactions.Select(x => x.ItemName));
        }

        [Fact]
        public async Task ExemptionsOnly_MarkExistingTaxLinesAndFlagTheChanges()
        {
            // The Clean charge already holds both tax lines: occupancy taxable, corporate exempted
            // with the note old.
            var charge = Charge(1001, 100m, dirtyFlag: DirtyFlag.Clean);
            charge.SubTransactions = new List<FolioLineItem>
            {
                new FolioLineItem { ItemName = "Occupancy tax", LedgerAccountType = 4, ReferenceId = 102, ParentLedgerAccountId = 1001, Amount = 12m },
                new FolioLineItem { ItemName = "Corporate tax", LedgerAccountType = 4, ReferenceId = 105, ParentLedgerAccountId = 1001, Amount = 1m, IsTaxable = false, Note = "old" }
            };
            var context = Reservation(LedgerAccountType.Tax);
            context.ActionDescriptor = "Exemption";
            context.Reservation.TaxExemptionOptions.ReservationTaxExemption.IsApplicable = true;

            var line = Assert.Single(await BuildAsync(context, new[] { charge }));

            // With the reservation exemption, the Exemption action only re-marks these two lines:
            // occupancy becomes exempt, while corporate becomes taxable again with its note
            // cleared.
            Assert.Equal(2, line.SubTransactions.Count);
            Assert.False(line.Tax("Occupancy tax").IsTaxable);
            Assert.True(line.Tax("Corporate tax").IsTaxable);
            Assert.Equal(string.Empty, line.Tax("Corporate tax").Note);
            // Both changed lines get IsNewlyExempted and DirtyFlag.Update, the corporate one too,
            // though it went back to taxable.
            Assert.All(line.SubTransactions, x => Assert.True(x.IsNewlyExempted));
            Assert.All(line.SubTransactions, x => Assert.Equal(DirtyFlag.Update, x.DirtyFlag));
        }

        [Fact]
        public async Task AccountTaxes_TakeTheTemplatesOfTheAccountsFolioKind()
        {
            // An account folio carries no reservation; IsBlockFolioIncidental picks the incidental
            // templates, so the 100.00 charge on ledger 1004 gets only Incidental tax of 7.00.
            var context = new FolioContext
            {
                PropertyId = 1,
                FolioEntityType = FolioEntityType.Account,
                LedgerAccountType = LedgerAccountType.Tax,
                FolioItemBuildType = FolioItemBuildType.Master,
                Account = new AccountContext { IsBlockFolioIncidental = true }
            };

            var line = Assert.Single(await BuildAsync(context, new[] { Charge(1004, 100m, ledgerAccountType: 2) }));

            var tax = Assert.Single(line.SubTransactions);
            Assert.Equal("Incidental tax", tax.ItemName);
            Assert.Equal(7.00m, tax.Amount);
        }
    }
}
