/*******************************************************************************
 * MessageContainer.cs
 *
 * Contains classes that enable message localization.
 ******************************************************************************/
using System;
using System.Collections;
using System.Text.RegularExpressions;

using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	#region FormattedMessage
	/// <summary>
	/// Keeps a composite format string and a list of argument values. It renders them by formatting
	/// each value through an IMessageFormatter before String.Format fills the placeholders.
	/// Constructors and setters replace a null format with an empty one and a null formatter with a
	/// MessageFormatter. Operator + and Append join messages by renumbering the right-hand
	/// placeholders past the left-hand values, keeping the left-hand formatter.
	/// </summary>
	[Serializable]
    public sealed class FormattedMessage
	{
		private IMessageFormatter formatter;
		private string messageFormat;
		private ArrayList values = new ArrayList();

		public FormattedMessage(string messageFormat)
		{
			this.messageFormat = messageFormat != null ? messageFormat : "";
			this.formatter = new MessageFormatter();
		}

		public FormattedMessage(string messageFormat, params object[] values)
		{
			this.messageFormat = messageFormat != null ? messageFormat : "";
			this.formatter = new MessageFormatter();
			if (values != null) foreach (object value in values) this.values.Add(value);
		}

		public FormattedMessage(string messageFormat, IMessageFormatter formatter, params object[] values)
		{
			this.messageFormat = messageFormat != null ? messageFormat : "";
			this.formatter = formatter != null ? formatter : new MessageFormatter();
			if (values != null) foreach (object value in values) this.values.Add(value);
		}

		public override string ToString()
		{
			return ToString(formatter);
		}

		public string ToString(IMessageFormatter formatter)
		{
			// The formatter argument is used for this call only. String.Format throws
			// FormatException when the format refers to an index beyond the values, such as "{1}"
			// with a single value.
			string[] values = new string[this.values.Count];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = formatter.Format(this.values[i]);
			}
			
			return String.Format(messageFormat, values);
		}

		///<summary>Appends a message, maintaining the formatter from the first message.</summary>
		public void Append(FormattedMessage message)
		{
			if (message == null) return;
			// The combined result's fields are copied into this instance, so Values now returns a
			// new list, and references taken from Values earlier stop tracking this message.
			FormattedMessage result = this + message;
			messageFormat = result.messageFormat;
			formatter = result.formatter;
			values = result.values;
		}

		public void Append(string message)
		{
			if (message == null) return;
			// Plain text is appended without renumbering, so a "{0}" in it refers to this
			// message's first value.
			messageFormat += message;
		}

		public void Append(string messageFormat, params object[] values)
		{
			if (messageFormat == null) return;
			Append(new FormattedMessage(messageFormat, values));
		}


		///<summary>
		///Concatenates the lhs FormattedMessage with the rhs FormattedMessage, 
		///including parameter values and message format from both. The message
		///formatter from the lhs is used in the concatenation.
		///</summary>
		public static FormattedMessage operator +(FormattedMessage lhs, FormattedMessage rhs)
		{
			FormattedMessage result = null;
			// When one side is null, the other is returned as the same object, not as a copy.
			if (lhs == null && rhs == null) result = null;
			else if (lhs == null) result = rhs;
			else if (rhs == null) result = lhs;
			else
			{
				string rhsMsgFormat = rhs.messageFormat;
				// Example: "A {0}" with one value plus "B {0} {1}" with two values gives "A {0}B
				// {1} {2}" with three values. No shift happens when either side has no values.
				if (lhs.values.Count > 0 && rhs.values.Count > 0) rhsMsgFormat = IncreaseParameterIndices(rhsMsgFormat, lhs.values.Count);
				string resultMsgFormat = lhs.messageFormat + rhsMsgFormat;
				result = new FormattedMessage(resultMsgFormat);
				result.formatter = lhs.formatter;
				foreach (object value in lhs.values) result.values.Add(value);
				foreach (object value in rhs.values) result.values.Add(value);
			}

			return result;
		}

		private static string IncreaseParameterIndices(string msgFormat, int increaseBy)
		{
			int[] numbers = GetNumbersInCurlyBraces(msgFormat);
			Array.Sort(numbers);
			string msgFormatNew = msgFormat;
			// Replacing from the highest number down keeps a number from being shifted twice. With
			// increaseBy 1, turning {0} into {1} first would let the later {1} step turn it into
			// {2}.
			for (int i = numbers.Length - 1; i >= 0; i--)
			{
				int thisNumber = numbers[i];
				int thisNumberNew = thisNumber + increaseBy;
				msgFormatNew = msgFormatNew.Replace("{" + thisNumber.ToString() + "}", "{" + thisNumberNew + "}");
			}

			return msgFormatNew;
		}

		private static int[] GetNumbersInCurlyBraces(string msgFormat)
		{
			// Only braces holding nothing but digits, such as {12}, match.
			Regex regex = new Regex(@"\{\d{1,}\}");

			MatchCollection matches = regex.Matches(msgFormat);
			
			// remove the curly brackets and obtain the numbers in them
			int[] result = new int[matches.Count];

			for (int i = 0; i < result.Length; i++)
			{
				string strNumber = matches[i].Value.Substring(1, matches[i].Value.Length - 2);
				result[i] = int.Parse(strNumber); 
			}

			return result;
		}

		public static implicit operator string(FormattedMessage message)
		{
			// A null message makes this conversion throw NullReferenceException.
			return message.ToString();
		}

		public static implicit operator FormattedMessage(string str)
		{
			return new FormattedMessage(str);
		}

		// Properties

		public IMessageFormatter Formatter
		{
			get { return formatter; }
			set { formatter = value != null ? value : new MessageFormatter(); }
		}

		public string MessageFormat
		{
			get { return messageFormat; }
			set { messageFormat = value != null ? value : ""; }
		}

		/// <summary>
		/// The live list is returned, so adding to it changes what ToString renders.
		/// </summary>
		public ArrayList Values
		{
			get { return values; }
		}
	}
	#endregion
}
