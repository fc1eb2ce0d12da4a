/*
 * Wraps a command in a Firebird FbDataAdapter; the command must be an FbCommand, such as
 * FirebirdCommandBuilder creates, or the cast throws.
 */
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace RentaRel.Core.Firebird
{
	#region FirebirdDataAdapterBuilder

	internal sealed class FirebirdDataAdapterBuilder : ProviderComponents.IDataAdapterBuilder
	{
		#region IDataAdapterBuilder Members

		public IDataAdapter BuildAdapter(IDbCommand cmd)
		{
			return new FirebirdSql.Data.FirebirdClient.FbDataAdapter((FbCommand)cmd);
		}

		#endregion
	}

	#endregion // FirebirdDataAdapterBuilder
}
