/*
 * Runs FolioBuilder through BuildAsync with reservation contexts of ledger type Fee and checks
 * which fee lines come out, with their amounts and effective dates. The cases cover a full
 * rebuild, RecalculateOption.Nothing and ApplyChanges, clean against dirty charges, interval-rate
 * charges matched to assigned rooms by room class, and build type Both, which puts tax lines under
 * each fee.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using static zenraLix.Folio.Core.Tests.TestFolio;

namespace zenraLix.Folio.Core.Tests
{
    /// <summary>
    /// Fee lines built through FolioBuilder: rate plan 10 has a 10% per-night resort fee, a flat
    /// 40.00 per-stay cleaning fee and a 5% per-stay (dynamic) service charge.
    /// </summary>
    public class FeeTests
    {
        [Fact]
        public async Task FullRebuild_GivesPerNightFeesForEachDirtyChargeAndPerStayFeesOnArrival()
        {
            // Three charges of 100.00 on nights 0, 1 and 2, left at Charge's default dirty flag; a
            // Clean flag would give no fees at all.
            var charges = Enumerable.Range(0, 3).Select(night => Charge(1001, 100m, night)).ToList();

            var lines = await BuildAsync(Reservation(LedgerAccountType.Fee), charges);

            var resortFees = lines.Where(x => x.ItemName == "Resort fee").ToList();
            // One resort fee line per dirty charge, 10% of each 100.00, dated like its charge.
            Assert.Equal(new[] { 10.00m, 10.00m, 10.00m }, resortFees.Select(x => x.Amount));
            Assert.Equal(charges.Select(x => x.EffectiveDate), resortFees.Select(x => x.EffectiveDate));
            Assert.Equal(40.00m, lines.Named("Cleaning fee").Amount);
            Assert.Equal(Arrival, lines.Named("Cleaning fee").EffectiveDate);
            // The 5% service charge is taken once on the stay's 300.00, giving 15.00; three resort
            // fees, one cleaning fee and one service charge make five lines.
            Assert.Equal(15.00m, lines.Named("Service charge").Amount);
            Assert.Equal(5, lines.Count);
            Assert.All(lines, x => Assert.Equal((int)LedgerAccountType.Fee, x.LedgerAccountType));
        }

        [Fact]
        public async Task PerNightFeeOnIntervalRate_GivesOneLinePerAssignedRoomOfTheRoomClass()
        {
            var context = Reservation(LedgerAccountType.Fee, nights: 7);
            context.Reservation.AssignedRooms = new[]
            {
                new AssignedRoom { RoomClassId = 100, DateEffective = Arrival },
                new AssignedRoom { RoomClassId = 200, DateEffective = Arrival.AddDays(2) },
                new AssignedRoom { RoomClassId = 100, DateEffective = Arrival.AddDays(4) }
            };

            // One 700.00 charge on rate 503 covers all seven nights; the resort fee goes to the
            // class-100 assignments from arrival and from day 4, not to the class-200 one from day
            // 2.
            var lines = await BuildAsync(context, new[] { Charge(1001, 700m, rateId: 503) });

            var resortFees = lines.Where(x => x.ItemName == "Resort fee").ToList();
            Assert.Equal(new[] { Arrival, Arrival.AddDays(4) }, resortFees.Select(x => x.EffectiveDate));
            // Each line carries 35.00, half of the 70.00 that the same 700.00 gives as one nightly
            // line.
            Assert.All(resortFees, x => Assert.Equal(35.00m, x.Amount));
        }

        [Fact]
        public async Task PercentPerNightFeeOnIntervalRate_WithNoRoomOfTheRoomClass_GivesNoLines()
        {
            var context = Reservation(LedgerAccountType.Fee, nights: 7);
            // With the only assigned room of class 200, no resort fee line is made, yet the build
            // still succeeds.
            context.Reservation.AssignedRooms = new[] { new AssignedRoom { RoomClassId = 200, DateEffective = Arrival } };

            var lines = await BuildAsync(context, new[] { Charge(1001, 700m, rateId: 503) });

            Assert.DoesNotContain(lines, x => x.ItemName == "Resort fee");
        }

        [Fact]
        public async Task NegativeOrUnknownRateIds_AreTakenAsNightlyRates()
        {
            foreach (var rateId in new[] { -1, 999 })
            {
                // Both -1 and 999 give a single resort fee of 70.00, 10% of the whole 700.00, as
                // for a nightly charge.
                var lines = await BuildAsync(Reservation(LedgerAccountType.Fee, nights: 7), new[] { Charge(1001, 700m, rateId: rateId) });

                Assert.Equal(70.00m, lines.Named("Resort fee").Amount);
            }
        }

        [Fact]
        public async Task NothingToRecalculateOrNoDirtyCharge_GivesNoFeeLines()
        {
            // Nothing gives no lines even for a dirty charge, and under the default option a Clean
            // charge gives none either, not even the flat cleaning fee.
            Assert.Empty(await BuildAsync(Reservation(LedgerAccountType.Fee, recalculateOption: RecalculateOption.Nothing), new[] { Charge(1001, 100m) }));
            Assert.Empty(await BuildAsync(Reservation(LedgerAccountType.Fee), new[] { Charge(1001, 100m, dirtyFlag: DirtyFlag.Clean) }));
        }

        [Fact]
        public async Task ApplyChanges_GivesNewChargesToEveryFeeAndExistingOnesOnlyToDynamicFees()
        {
            var charges = new[]
            {
                Charge(1001, 100m, 0, dirtyFlag: DirtyFlag.Clean), Charge(1001, 100m, 1, dirtyFlag: DirtyFlag.Clean),
                Charge(1001, 100m, 2), Charge(1001, 100m, 3)
            };

            var lines = await BuildAsync(Reservation(LedgerAccountType.Fee, nights: 4, recalculateOption: RecalculateOption.ApplyChanges), charges);

            // Nights 0 and 1 are Clean, nights 2 and 3 dirty: the resort fee follows only the
            // dirty nights, while the dynamic service charge takes all four charges, 5% of 400.00
            // giving 20.00.
            Assert.Equal(new[] { Arrival.AddDays(2), Arrival.AddDays(3) }, lines.Where(x => x.ItemName == "Resort fee").Select(x => x.EffectiveDate));
            Assert.Equal(20.00m, lines.Named("Service charge").Amount);
            Assert.Equal(40.00m, lines.Named("Cleaning fee").Amount);
        }

        [Fact]
        public async Task ApplyChangesWithoutNewCharges_KeepsOnlyDynamicFees_AndWithoutChargesOnlyFlatOnes()
        {
            var context = Reservation(LedgerAccountType.Fee, recalculateOption: RecalculateOption.ApplyChanges);

            // With only a Clean charge the resort fee is dropped, the service charge still takes
            // that 100.00 at 5%, and the cleaning fee is listed first.
            var lines = await BuildAsync(context, new[] { Charge(1001, 100m, dirtyFlag: DirtyFlag.Clean) });
            Assert.Equal(new[] { "Cleaning fee", "Service charge" }, lines.Select(x => x.ItemName));
            Assert.Equal(5.00m, lines.Named("Service charge").Amount);

            // With no lines at all, only the flat cleaning fee remains.
            lines = await BuildAsync(context, new FolioLineItem[0]);
            Assert.Equal("Cleaning fee", Assert.Single(lines).ItemName);
        }

        [Fact]
        public async Task FeesWithTaxes_GivesEachFeeLineItsTaxLines()
        {
            // Build type Both returns fee lines with their taxes in SubTransactions; only the
            // resort and cleaning fees carry one.
            var lines = await BuildAsync(Reservation(LedgerAccountType.Fee, buildType: FolioItemBuildType.Both), new[] { Charge(1001, 100m) });

            Assert.Equal(0.80m, lines.Named("Resort fee").Tax("Fee tax").Amount);
            Assert.Equal(1.50m, lines.Named("Cleaning fee").Tax("Cleaning levy").Amount);
            Assert.Empty(lines.Named("Service charge").SubTransactions);
            Assert.All(lines.SelectMany(x => x.SubTransactions), x => Assert.Equal((int)LedgerAccountType.Tax, x.LedgerAccountType));
        }
    }
}
