using System;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The part of a reservation's stay that is current.
    /// </summary>
    public class CurrentStay
    {
        public DateTime Start { get; set; }
    }
}
