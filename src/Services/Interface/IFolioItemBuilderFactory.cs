/*
 * Returns the folio item builder that matches a given build type.
 */
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Interface
{
    internal interface IFolioItemBuilderFactory
    {
        IFolioItemBuilder GetFolioItemBuilder(FolioItemBuildType folioItemBuildType);
    }
}
