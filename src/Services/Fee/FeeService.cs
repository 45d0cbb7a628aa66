/*
 * Produces fee lines by choosing an applier from the reservation's RecalculateOption on each call
 * and delegating to it. The resolver is built once in the constructor from the four dependencies,
 * which are not otherwise kept.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Data.Interfaces;
using zenraLix.Folio.Core.Services.Fee.Interface;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Fee
{
	internal class FeeService : IFeeService
	{
		private readonly IFeeApplierResolver _feeApplierResolver;

		public FeeService(IFeeCalculationStrategyResolver feeCalculationStrategyResolver,
						  IFeeHelper feeHelper,
						  IFeeRepository feeRepository,
						  IRateRepository rateRepository)
		{
			_feeApplierResolver = new FeeApplierResolver(feeCalculationStrategyResolver, feeHelper, feeRepository, rateRepository);
		}

		public async Task<IEnumerable<FolioLineItem>> GetFeeLineItemsAsync(FolioContext folioContext,
																		   IEnumerable<FolioLineItem> folioLineItems)
		{
			// Reservation must be set on the context; because the applier is resolved per call,
			// one FeeService handles every recalculate option.
			return await _feeApplierResolver.Resolve(folioContext.Reservation.RecalculateOption).GetFeeLineItemsAsync(folioContext, folioLineItems);
		}
	}
}
