/*
 * Describes the reservation a folio is built for: the rate plan, room class and source ids that
 * FeeItemCriteria and TaxItemCriteria also carry, the stay dates and guest counts, and its tax
 * exemption options.
 */
using System;
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The reservation a folio belongs to.
    /// </summary>
    public class ReservationContext
    {
        public int RatePlanId { get; set; }

        public int RoomClassId { get; set; }

        public int SourceId { get; set; }

        public DateTime ArrivalDate { get; set; }

        public DateTime DepartureDate { get; set; }

        public int NumberOfAdults { get; set; }

        public int NumberOfChildren { get; set; }

        public bool IsFromGroupBlock { get; set; }

        public RecalculateOption RecalculateOption { get; set; }

        public CurrentStay CurrentStay { get; set; }

        public IEnumerable<AssignedRoom> AssignedRooms { get; set; }

        public ReservationTaxExemptionOptions TaxExemptionOptions { get; set; }
    }
}
