using System.Data;
using System.Data.SQLite;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SQLite
{
	/// <summary>
	/// Wraps commands built by <see cref="SQLiteCommandBuilder"/> in SQLite data adapters.
	/// </summary>
	internal sealed class SQLiteDataAdapterBuilder : IDataAdapterBuilder
	{
		#region IDataAdapterBuilder impl

		public IDataAdapter BuildAdapter(IDbCommand cmd)
		{
			return new SQLiteDataAdapter((SQLiteCommand)cmd);
		}

		#endregion
	}
}
