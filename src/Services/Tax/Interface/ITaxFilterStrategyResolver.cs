/*
 * Chooses the tax item filter to use from the folio context.
 */
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Tax.Interface
{
    internal interface ITaxFilterStrategyResolver
    {
        ITaxFilterStrategy Resolve(FolioContext folioContext);
    }
}
