using zenraLix.Folio.ViewModels.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace zenraLix.Folio.Core.Services.Fee.Interface
{
    /// <summary>
    /// Works out which fee lines a folio needs, given the lines it already has.
    /// </summary>
    public interface IFeeApplier
    {
        /// <summary>
        /// Gets the fee line items to add/remove.
        /// </summary>
        /// <param name="folioContext">The folio context.</param>
        /// <param name="folioLineItems">The folio line items.</param>
        Task<IEnumerable<FolioLineItem>> GetFeeLineItemsAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems);
    }
}
