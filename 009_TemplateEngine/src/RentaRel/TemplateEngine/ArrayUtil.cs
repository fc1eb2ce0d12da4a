/*
 * Tells whether any array element satisfies the predicate, through Array.Exists.
 */
using System;

namespace RentaRel.TemplateEngine
{
	internal static class ArrayUtil
	{
		public static bool Exists<T>( T[] array, Predicate<T> match )
		{
			return Array.Exists( array, match );
		}
	}
}
