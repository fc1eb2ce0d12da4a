/*******************************************************************************
 * CodeList.cs
 *
 * Code list that integrates directly with the WEB UI.
 ******************************************************************************/
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	#region CodeList
	/// <summary>
	/// Translates key values into display values over a list of items, reading both through
	/// DataBinder.Eval with the value and display member names. Items come either from an IList
	/// held directly or from an IListSource. The IListSource's list is fetched on first use and
	/// cached in a non-serialized field, so a deserialized instance fetches it again. Lookups scan
	/// the list unless CreateIndex has built a hashtable.
	/// </summary>
	[Serializable()]
    public sealed class CodeList : ICodeList, IListSource
	{
		private string valueMember;
		private string displayMember;
		private IList list = null;
		private IListSource listSource = null;
		[NonSerialized()]
		private IList cachedNonserializableList = null;
		private Hashtable index = null;

		public CodeList(IList dataSource, string valueMember, string displayMember)
		{
			this.list = dataSource;
			this.valueMember = valueMember;
			this.displayMember = displayMember;
		}
		
		public CodeList(IListSource dataSource, string valueMember, string displayMember)
		{
			this.listSource = dataSource;
			this.valueMember = valueMember;
			this.displayMember = displayMember;
		}

		public void CreateIndex()
		{
			if (DataSource.Count == 0 || index != null) return;
			index = new Hashtable(DataSource.Count);
			foreach (object item in DataSource)
			{
				// Keys are stored as strings, so integer 5 and string "5" map to the same entry. A
				// repeated value member makes Hashtable.Add throw ArgumentException. The index is
				// built once and does not follow later changes to the list.
				string key = System.Convert.ToString(DataBinder.Eval(item, valueMember, null));
				object value = DataBinder.Eval(item, displayMember);
				index.Add(key, value);
			}
		}

		public object GetDisplayValue(object key)
		{
			if (DataSource.Count == 0) return null;
			if (index != null) return index[System.Convert.ToString(key)];
			string keyString = System.Convert.ToString(key);
			foreach (object item in DataSource)
			{
				// The scan compares formatted strings, as the indexed path does, and returns the
				// display value of the first matching item.
				string thisKeyString = DataBinder.Eval(item, valueMember, null);
				if (thisKeyString == keyString)
				{
					object result = DataBinder.Eval(item, displayMember);
					return result;
				}
			}

			return null;
		}

		public string ValueMember
		{
			get { return valueMember; }
		}
		
		public string DisplayMember
		{
			get { return displayMember; }
		}

		public IList DataSource
		{
			get
			{
				if (listSource != null)
				{
					if (cachedNonserializableList == null) cachedNonserializableList = listSource.GetList();
					return cachedNonserializableList;
				}
				else
				{
					return list;
				}
			}
		}

		public bool ContainsListCollection
		{
			get { return false; }
		}

		public IList GetList()
		{
			return DataSource;
		}
	}
	#endregion
}
