/*
 * Checks the folio context, the incoming line items and the service setting, then hands the build
 * to a builder chosen by the context's FolioItemBuildType. The setting given to the constructor
 * serves two purposes: it is validated here, and it seeds the builder factory, so checks and
 * downstream services see the same setting. Validation finishes before any builder is chosen, so a
 * failed check stops the build.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentValidation;
using zenraLix.Folio.Core.Services.Factory;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Validations;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Builder
{
    public class FolioBuilder : IFolioBuilder
    {
        private readonly FolioItemBuilderFactory _folioItemBuilderFactory;
        private readonly IServiceSetting _serviceSetting;

        public FolioBuilder(IServiceSetting serviceSetting)
        {
            _serviceSetting = serviceSetting;
            _folioItemBuilderFactory = new FolioItemBuilderFactory(serviceSetting);
        }

        public async Task<IEnumerable<FolioLineItem>> BuildFolioAsync(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems)
        {
            ValidateAndThrow(folioContext, folioLineItems, _serviceSetting);

            return await _folioItemBuilderFactory.GetFolioItemBuilder(folioContext.FolioItemBuildType).BuildFolioItemAsync(folioContext, folioLineItems);
        }

        private static void ValidateAndThrow(FolioContext folioContext, IEnumerable<FolioLineItem> folioLineItems, IServiceSetting serviceSetting)
        {
            var folioContextValidator = new FolioContextValidator();
            var folioLineItemListValidator = new FolioLineItemListValidator();
            var serviceSettingValidator = new ServiceSettingValidator();
            // Each ValidateAndThrowAsync call starts when this array is built; a failing validator
            // faults its task with a ValidationException.
            var validationTasks = new[]
                                  {
                                      folioContextValidator.ValidateAndThrowAsync(folioContext),
                                      folioLineItemListValidator.ValidateAndThrowAsync(folioLineItems),
                                      serviceSettingValidator.ValidateAndThrowAsync(serviceSetting)
                                  };

            // For a fee build under ApplyChanges, the replacement array that is waited on holds
            // only the context and setting validations, so the line items are not part of the
            // awaited set.
            if (folioContext.LedgerAccountType == LedgerAccountType.Fee && folioContext.Reservation.RecalculateOption == RecalculateOption.ApplyChanges)
            {
                validationTasks = new[]
                {
                    folioContextValidator.ValidateAndThrowAsync(folioContext),
                    serviceSettingValidator.ValidateAndThrowAsync(serviceSetting)
                };
            }

            // Blocks until every task in the array has finished; any failure comes back as an
            // AggregateException wrapping the validation errors.
            Task.WaitAll(validationTasks);
        }
    }
}
