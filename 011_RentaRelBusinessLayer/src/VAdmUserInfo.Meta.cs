/*******************************************************************************
 * VAdmUserInfo.Meta.cs
 *
 * This is a generated file. It contains a table adapter class,
 * representing an SQL table, or a view.
 ******************************************************************************/
using System;
using System.Data;
using System.Configuration;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	/// <summary>
    /// Represents table VAdmUserInfo.
    /// </summary>
	[Serializable()]
    public sealed class VAdmUserInfoMeta : SealedDbTable
	{
		/// <summary>
		/// These three arrays are indexed by column position 0 to 8.
		/// CreateImmutableColumnProperties and the column properties below use the same positions,
		/// so adding or reordering a column means changing all of them together.
		/// </summary>
		private static readonly string[] SequenceNameOverrides = new string[9];
		/// <summary>
		/// An entry is null when no sequence is configured for the column and true when one is.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides = new bool?[9];
		private static readonly string[] ColumnNames = new string[9];
		/// <summary>
		/// Built once in the static constructor and shared by every instance; instances differ only
		/// in alias and prefix setting.
		/// </summary>
		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
		private static readonly DbTableConfiguration ImmutableTableProperties;

		/// <summary>
		/// The field initializers allocate the arrays before this body runs. The order of the calls
		/// matters: the column configurations read the sequence overrides and the column names, and
		/// the table configuration embeds ImmutableColumnProperties. Running any step earlier would
		/// pass unfilled arrays or null.
		/// </summary>
		static VAdmUserInfoMeta()
		{
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableColumnProperties = CreateImmutableColumnProperties();
			ImmutableTableProperties = CreateImmutableTableProperties();
		}

		private static void ReadSequenceOverrideFromConfig()
		{
			// Keys follow "RentaRel.BusinessLayer.VAdmUserInfo.<Column>.SequenceName"; any
			// non-null value sets that column's AutoIncrementOverrides entry to true.
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.UserId.SequenceName"];
			// The (bool?) cast lets the conditional expression combine null and true.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? null : (bool?)true;

			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.Username.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? null : (bool?)true;

			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.FullName.SequenceName"];
			AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? null : (bool?)true;

			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.OrganizationId.SequenceName"];
			AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null ? null : (bool?)true;

			SequenceNameOverrides[4] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.OrganizationName.SequenceName"];
			AutoIncrementOverrides[4] = SequenceNameOverrides[4] == null ? null : (bool?)true;

			SequenceNameOverrides[5] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.BusinessUnitId.SequenceName"];
			AutoIncrementOverrides[5] = SequenceNameOverrides[5] == null ? null : (bool?)true;

			SequenceNameOverrides[6] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.BusinessUnitName.SequenceName"];
			AutoIncrementOverrides[6] = SequenceNameOverrides[6] == null ? null : (bool?)true;

			SequenceNameOverrides[7] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.LanguageCode.SequenceName"];
			AutoIncrementOverrides[7] = SequenceNameOverrides[7] == null ? null : (bool?)true;

			SequenceNameOverrides[8] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserInfo.CultureCode.SequenceName"];
			AutoIncrementOverrides[8] = SequenceNameOverrides[8] == null ? null : (bool?)true;
		}

		private static void ReadColumnNamesFromConfig()
		{
			// Each name falls back to the property name when the override lookup returns null, so
			// with no configuration the database column names equal the property names.
			ColumnNames[0] = Catalog.GetColumnNameOverride("VAdmUserInfo", "UserId") ?? "UserId";
			ColumnNames[1] = Catalog.GetColumnNameOverride("VAdmUserInfo", "Username") ?? "Username";
			ColumnNames[2] = Catalog.GetColumnNameOverride("VAdmUserInfo", "FullName") ?? "FullName";
			ColumnNames[3] = Catalog.GetColumnNameOverride("VAdmUserInfo", "OrganizationId") ?? "OrganizationId";
			ColumnNames[4] = Catalog.GetColumnNameOverride("VAdmUserInfo", "OrganizationName") ?? "OrganizationName";
			ColumnNames[5] = Catalog.GetColumnNameOverride("VAdmUserInfo", "BusinessUnitId") ?? "BusinessUnitId";
			ColumnNames[6] = Catalog.GetColumnNameOverride("VAdmUserInfo", "BusinessUnitName") ?? "BusinessUnitName";
			ColumnNames[7] = Catalog.GetColumnNameOverride("VAdmUserInfo", "LanguageCode") ?? "LanguageCode";
			ColumnNames[8] = Catalog.GetColumnNameOverride("VAdmUserInfo", "CultureCode") ?? "CultureCode";
		}

		private static DbColumnConfiguration[] CreateImmutableColumnProperties()
		{
			DbColumnConfiguration[] columns = new DbColumnConfiguration[9];

			// The first argument is the database column name, which configuration may override,
			// while the propertyName literal stays fixed, so renaming a column in configuration
			// keeps its property mapping. The fifth argument matches the array index. Integer
			// columns get int.MinValue and int.MaxValue as bounds, where string columns pass null.
			columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Int32, typeof(int), false, 0, true, null /*defaultValue*/, 0 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "UserId" /*propertyName*/, int.MinValue, int.MaxValue, false /*isAutoGenerated*/, SequenceNameOverrides[0]);
			// For this and the following columns, the sixth argument is the configured override,
			// or false when no sequence name is set.
			columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.AnsiString, typeof(string), false, 1, AutoIncrementOverrides[1] ?? false, null /*defaultValue*/, 128 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "Username" /*propertyName*/, null, null, false, SequenceNameOverrides[1]);
			columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.String, typeof(string), false, 2, AutoIncrementOverrides[2] ?? false, null /*defaultValue*/, 256 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "FullName" /*propertyName*/, null, null, false, SequenceNameOverrides[2]);
			columns[3] = new DbColumnConfiguration(ColumnNames[3], DbType.Int32, typeof(int), false, 3, AutoIncrementOverrides[3] ?? false, null /*defaultValue*/, 0 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "OrganizationId" /*propertyName*/, int.MinValue, int.MaxValue, false, SequenceNameOverrides[3]);
			columns[4] = new DbColumnConfiguration(ColumnNames[4], DbType.String, typeof(string), false, 4, AutoIncrementOverrides[4] ?? false, null /*defaultValue*/, 256 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "OrganizationName" /*propertyName*/, null, null, false, SequenceNameOverrides[4]);
			columns[5] = new DbColumnConfiguration(ColumnNames[5], DbType.Int32, typeof(int), false, 5, AutoIncrementOverrides[5] ?? false, null /*defaultValue*/, 0 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "BusinessUnitId" /*propertyName*/, int.MinValue, int.MaxValue, false, SequenceNameOverrides[5]);
			columns[6] = new DbColumnConfiguration(ColumnNames[6], DbType.String, typeof(string), false, 6, AutoIncrementOverrides[6] ?? false, null /*defaultValue*/, 256 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "BusinessUnitName" /*propertyName*/, null, null, false, SequenceNameOverrides[6]);
			// DbType.StringFixedLength with size 2 makes LanguageCode the only fixed-length
			// column; the other string columns use variable-length Ansi or Unicode types.
			columns[7] = new DbColumnConfiguration(ColumnNames[7], DbType.StringFixedLength, typeof(string), false, 7, AutoIncrementOverrides[7] ?? false, null /*defaultValue*/, 2 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "LanguageCode" /*propertyName*/, null, null, false, SequenceNameOverrides[7]);
			columns[8] = new DbColumnConfiguration(ColumnNames[8], DbType.AnsiString, typeof(string), false, 8, AutoIncrementOverrides[8] ?? false, null /*defaultValue*/, 64 /*size*/, false /*isPrimaryKeyPart*/, false /*isForeignKeyPart*/, false /*isUniqueConstraintPart*/, "CultureCode" /*propertyName*/, null, null, false, SequenceNameOverrides[8]);

			return columns;
		}

		private static DbTableConfiguration CreateImmutableTableProperties()
		{
			// The table name can also be overridden in configuration. The empty primary key and
			// unique key arrays declare no key columns for this table.
			return new DbTableConfiguration(
				Catalog.GetTableNameOverride("VAdmUserInfo") ?? "VAdmUserInfo", /*tableName*/
				new Catalog(), /*catalog*/
				ImmutableColumnProperties, /*columnProperties*/
				new int[0], /*primaryKeyColumns*/
				new string[0], /*uniqueKeys*/
                true /*prefixAliasWithTableName*/);
		}

		#region Constructor
		/// <summary>
		/// All four constructors share the static table configuration. They differ only in the
		/// alias, which is null when not given, and in whether column aliases are prefixed, which
		/// is false when not given.
		/// </summary>
		public VAdmUserInfoMeta() : base(ImmutableTableProperties, null, false)
		{
		}

		public VAdmUserInfoMeta(string alias) : base(ImmutableTableProperties, alias, false)
		{
		}

		public VAdmUserInfoMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}

		public VAdmUserInfoMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}
		#endregion

		protected override DbRelation[] CreateForeignKeys()
		{
			// There are no foreign keys; a fresh empty array is returned on each call.
			DbRelation[] foreignKeys = new DbRelation[0];
			return foreignKeys;
		}

		public override IEntity NewEntity()
		{
			// This table object is passed to each new entity.
			return new VAdmUserInfoEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			// The reader creates its entities through the VAdmUserInfoEntity.NewEntity delegate
			// rather than through this table's NewEntity.
			return new EntityReader<VAdmUserInfoEntity>(new EntityInitializer<VAdmUserInfoEntity>(VAdmUserInfoEntity.NewEntity));
		}

		public override IDbTable Clone(string cloneAlias)
		{
			// The one-argument Clone passes false for prefixed aliases, whatever setting this
			// instance was built with.
			return new VAdmUserInfoMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			// The two-argument Clone carries both the new alias and the chosen prefix setting into
			// the copy.
			return new VAdmUserInfoMeta(cloneAlias, setPrefixedAliases);
		}

		public IDbColumn UserId
		{
			// Each property returns the inherited Columns entry at its configured position, so
			// UserId is position 0 and CultureCode is position 8.
			get { return this.Columns[0]; }
		}
		public IDbColumn Username
		{
			get { return this.Columns[1]; }
		}
		public IDbColumn FullName
		{
			get { return this.Columns[2]; }
		}
		public IDbColumn OrganizationId
		{
			get { return this.Columns[3]; }
		}
		public IDbColumn OrganizationName
		{
			get { return this.Columns[4]; }
		}
		public IDbColumn BusinessUnitId
		{
			get { return this.Columns[5]; }
		}
		public IDbColumn BusinessUnitName
		{
			get { return this.Columns[6]; }
		}
		public IDbColumn LanguageCode
		{
			get { return this.Columns[7]; }
		}
		public IDbColumn CultureCode
		{
			get { return this.Columns[8]; }
		}

		public override IDbTable[] GetChildTables()
		{
			// No child tables or relations are declared; both methods return new empty arrays.
			return new IDbTable[0];
		}

		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[0];
		}
	}
}
