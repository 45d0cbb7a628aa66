using System;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A room assigned to a reservation from a date on.
    /// </summary>
    public class AssignedRoom
    {
        public int RoomClassId { get; set; }

        public DateTime DateEffective { get; set; }
    }
}
