/*
 * Turns byte flags 0 and 1 into localized display texts. Each culture-taking method builds a new
 * text source from MessageHelper, sets its culture only when one is given, and reads the
 * _DbBool_True or _DbBool_False resource. The culture overload of GetCodeList feeds both texts to
 * the string overload, which pairs them with the byte codes in a CodeList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using System.Resources;
using RentaRel.BusinessLayer;

namespace Northwind.BL
{
	public static class DbBool
	{
		public const Byte False = 0;
		public const Byte True = 1;
		
		public static ICodeList GetCodeList(CultureInfo messageSourceCulture)
		{
			ITextSource messageSource = MessageHelper.CreateDefaultSource();
			// A null culture leaves the source on its own default culture.
			if (messageSourceCulture != null) messageSource.CurrentCulture = messageSourceCulture;

			String falseText = messageSource.GetString("_DbBool_False");
			String trueText = messageSource.GetString("_DbBool_True");

			return GetCodeList(falseText,trueText);
		}

		public static ICodeList GetCodeList(String falseText, String trueText)
		{
			List<Pair<Byte,String>> falseAndTrue = new List<Pair<byte,string>>();

			// False is added before True, so the list holds code 0 first and code 1 second.
			falseAndTrue.Add(new Pair<byte,string>(DbBool.False, falseText));
			falseAndTrue.Add(new Pair<byte,string>(DbBool.True, trueText));
			return new CodeList(falseAndTrue, "First", "Second");
		}

		public static String GetTrueString(CultureInfo messageSourceCulture)
		{
			ITextSource messageSource = MessageHelper.CreateDefaultSource();
			if (messageSourceCulture != null) messageSource.CurrentCulture = messageSourceCulture;
			return messageSource.GetString("_DbBool_True");
		}

		public static String GetFalseString(CultureInfo messageSourceCulture)
		{
			ITextSource messageSource = MessageHelper.CreateDefaultSource();
			if (messageSourceCulture != null) messageSource.CurrentCulture = messageSourceCulture;
			return messageSource.GetString("_DbBool_False");
		}
	}
}
