/*
 * Tax filter that returns the tax items unchanged, so no tax is excluded.
 */
using System.Collections.Generic;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxFilter
{
    internal class DefaultTaxFilterStrategy : ITaxFilterStrategy
    {
        public IEnumerable<TaxItem> Filter(IEnumerable<TaxItem> taxItems)
        {
            return taxItems;
        }
    }
}
