using System.Collections.Generic;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// The tax templates of a property and its long-stay settings.
    /// </summary>
    public class PropertyTaxItem
    {
        public IEnumerable<TaxItem> TaxItems { get; set; }

        public LongStaySettings LongStaySettings { get; set; } = new LongStaySettings();
    }
}
