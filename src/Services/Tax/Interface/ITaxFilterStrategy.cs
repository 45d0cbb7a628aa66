/*
 * Declares a filter that takes a sequence of tax items and returns another.
 */
using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    internal interface ITaxFilterStrategy
    {
        IEnumerable<TaxItem> Filter(IEnumerable<TaxItem> taxItems);
    }
}
