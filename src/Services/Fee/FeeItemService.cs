/*
 * Adapts the fee service to the folio item service interface, returning its fee lines as a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Validations;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee
{
	internal class FeeItemService : IFolioItemService
	{
		private readonly IFeeService _feeService;

		public FeeItemService(IFeeService feeService)
		{
		    _feeService = feeService;
		}

		public async Task<IEnumerable<FolioLineItem>> BuildFolioItemAsync(
			FolioContext folioContext,
			IEnumerable<FolioLineItem> folioLineItems)			
		{
            // ToList materializes the result once, so a caller that enumerates it more than once,
            // such as the master-and-sub builder calling Any before passing it on, does not rerun
            // the query.
            return (await this._feeService.GetFeeLineItemsAsync(folioContext, folioLineItems)).ToList();
		}
	}
}
