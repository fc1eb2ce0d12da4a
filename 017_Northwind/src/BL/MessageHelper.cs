/*
 * Builds text sources over the Northwind.BL.Messages resources of this assembly, and lazily fills
 * a caller-held source and culture-name pair.
 */
using System;
using System.Globalization;
using System.Resources;
using RentaRel.BusinessLayer;
using System.Reflection;

namespace Northwind.BL
{
	internal static class MessageHelper
	{
		public static ITextSource CreateDefaultSource()
		{
			ResourceManager manager = new ResourceManager(@"Northwind.BL.Messages", Assembly.GetAssembly(typeof(MessageHelper)));

			return new TextResource(manager);
		}

		public static void EnsureInstance(
			ref ITextSource messageSource,
			ref String messageSourceCultureName)
		{
			if (messageSource == null)
			{
				messageSource = MessageHelper.CreateDefaultSource();
				// A given culture name is applied to the new source; with none, the source's
				// current culture name is written back to the caller. An existing source is left
				// untouched.
				if (messageSourceCultureName != null)
					messageSource.CurrentCulture = new CultureInfo(messageSourceCultureName);
				else if (messageSource.CurrentCulture != null)
					messageSourceCultureName = messageSource.CurrentCulture.Name;
			}
		}
	}
}
