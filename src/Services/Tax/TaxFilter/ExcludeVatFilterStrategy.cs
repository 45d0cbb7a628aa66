/*
 * Tax filter that drops VAT items. Null input throws InvalidOperationException instead of yielding
 * empty, and the Where result is evaluated lazily when enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraLix.Folio.Core.Services.Tax.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.TaxFilter
{
    internal class ExcludeVatFilterStrategy : ITaxFilterStrategy
    {
        public IEnumerable<TaxItem> Filter(IEnumerable<TaxItem> taxItems)
        {
            if (taxItems is null)
            {
                throw new InvalidOperationException("TaxItem list is null");
            }
            return taxItems.Where(tax => !tax.IsVat);
        }

    }
}
