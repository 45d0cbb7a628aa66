/*
 * Chooses how tax items are filtered for a folio.
 */
using zenraLix.Folio.Core.Data.Constant;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxFilter
{
    class TaxFilterStrategyResolver : ITaxFilterStrategyResolver
    {
        public ITaxFilterStrategy Resolve(FolioContext folioContext)
        {
            var defaultTaxFilterStrategy = new DefaultTaxFilterStrategy();

            switch (folioContext.FolioEntityType)
            {
                case FolioEntityType.None:
                case FolioEntityType.Account:
                    return defaultTaxFilterStrategy;
                case FolioEntityType.Reservation:

                    var sourceID = folioContext.Reservation.SourceId;

                    // Only reservations whose source is AirBnb or HomeAway get the VAT-excluding
                    // strategy. Every other entity type and source falls back to the default
                    // strategy.
                    if (sourceID == Source.AirBnb || sourceID == Source.HomeAway)
                    {
                        return new ExcludeVatFilterStrategy();
                    }

                    return defaultTaxFilterStrategy;

                default:
                    return defaultTaxFilterStrategy;
            }
        }
    }
}
