/*
 * Decides whether a reservation qualifies for a long-stay tax exemption and from which day it
 * starts, using the settings' night threshold and the reservation's arrival, departure and
 * effective exemption dates.
 */
using System;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Extensions
{
    public static class LongStaySettingsExtensions
    {
        public static bool IsEligibleForExemption(this LongStaySettings longStaySettings, FolioContext folioContext)
        {
            // Settings count only when exactly one of IsApplicableAfterLimit and
            // IsApplicableToAllNights is set; both or neither gives false.
            if(!IsValid(longStaySettings))
                return false;

            var arrivalDate = folioContext.Reservation.ArrivalDate;
            // Nights are counted on date parts and must strictly exceed the threshold: with
            // LongStayNights 30, a 30-night stay fails and 31 passes.
            return (folioContext.Reservation.DepartureDate.Date - arrivalDate.Date).Days > longStaySettings.LongStayNights;
        }

        public static DateTime GetExemptFromDate(this LongStaySettings longStaySettings, FolioContext folioContext)
        {
            DateTime? fromDate = folioContext.Reservation.TaxExemptionOptions.LongStayTaxExemption.FromDateEffective;
            var arrivalDate = folioContext.Reservation.ArrivalDate;
            var nights = longStaySettings.ApplicableAfterXNights();

            // Without an effective date, all-nights exemption returns DateTime.MinValue, otherwise
            // arrival plus LongStayNights.
            if (!fromDate.HasValue)
            {
                return nights == 0
                    ? DateTime.MinValue
                    : arrivalDate.AddDays(nights);
            }

            // Takes the later of the effective date and the threshold: effective 2 days after
            // arrival with a threshold of 7 gives arrival plus 7 days.
            var exemptionLength = Math.Max((fromDate.Value.Date - arrivalDate.Date).Days, nights);
            return arrivalDate.AddDays(exemptionLength);
        }

        private static int ApplicableAfterXNights(this LongStaySettings longStaySettings)
        {
            return longStaySettings.IsApplicableToAllNights
                ? 0
                : longStaySettings.LongStayNights;
        }

        private static bool IsValid(this LongStaySettings longStaySettings)
        {
            return longStaySettings.IsApplicableAfterLimit ^ longStaySettings.IsApplicableToAllNights;
        }
    }
}
