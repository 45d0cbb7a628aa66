/*
 * Maps a FolioItemBuildType to a builder, creating a new builder on every call. All builders share
 * the single service factory made from the setting at construction. Both runs the master build and
 * then the sub build over its output.
 */
using System;
using zenraLix.Folio.Core.Services.Builder;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.Core.Services.Factory
{
	internal class FolioItemBuilderFactory : IFolioItemBuilderFactory
	{
		private readonly IFolioItemServiceFactory _folioItemServiceFactory;

        public FolioItemBuilderFactory(IServiceSetting serviceSetting)
		{
			_folioItemServiceFactory = new FolioItemServiceFactory(serviceSetting);
		}

		public IFolioItemBuilder GetFolioItemBuilder(FolioItemBuildType folioItemBuildType)
		{
			switch (folioItemBuildType)
			{
				case FolioItemBuildType.Master:
					return new MasterFolioItemBuilder(_folioItemServiceFactory);

				case FolioItemBuildType.Sub:
					return new SubFolioItemBuilder(_folioItemServiceFactory);

				case FolioItemBuildType.Both:
					return new MasterAndSubFolioItemBuilder(_folioItemServiceFactory);

				default:
					// Any other value, including an undefined cast enum value, throws here instead
					// of returning null.
					throw new InvalidOperationException($@"IFolioItemBuilder not found for type {folioItemBuildType}");
			}
		}
	}
}
