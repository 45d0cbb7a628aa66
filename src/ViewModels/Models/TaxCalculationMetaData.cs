using System.Collections.Generic;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// What the tax calculations of one build share: the context, the templates, the rate
    /// interval lengths and the charges split into room charges and all others.
    /// </summary>
    public class TaxCalculationMetaData
    {
        public FolioContext FolioContext { get; set; }

        public PropertyTaxItem PropertyTaxItem { get; set; }

        public Dictionary<int, int> RatesDictionary { get; set; }

        public List<FolioLineItem> RoomCharges { get; set; }

        public List<FolioLineItem> AllOtherCharges { get; set; }
    }
}
