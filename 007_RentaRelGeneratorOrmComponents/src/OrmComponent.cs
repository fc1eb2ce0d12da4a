using System;
using System.Collections.Generic;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.OrmComponents {

	/// <summary>
	/// An object of a database project as templates see it: a table (fields, foreign keys and their
	/// columns, child tables and relations), all generated tables with the stored procedures, or a
	/// stored procedure with its parameters. Children are made when asked for, so a table reached
	/// again as a child table does not recurse.
	/// </summary>
	public sealed class OrmComponent : TemplateInputComponentBase {
		readonly Func<OrmComponent, IEnumerable<ITemplateInputComponent>> getChildren;

		OrmComponent(string name, object instance, ComponentType type, ITemplateInputComponent parent,
			Func<OrmComponent, IEnumerable<ITemplateInputComponent>> getChildren)
			: base(name, instance.GetType(), instance, type, parent) {
			this.getChildren = getChildren;
		}

		public override IEnumerable<ITemplateInputComponent> GetChildren() {
			return getChildren != null ? getChildren(this) : new ITemplateInputComponent[0];
		}

		/// <summary>
		/// A table (type DbComponentType.Table, or ChildTable under another table) named after the
		/// table, so a root table's FullName, the key of its component variables, is its name. Its
		/// children are its fields, its foreign keys (FK), the tables that reference it (ChildTable)
		/// and their keys to it (ChildRelation); GeneratedTables must be set for the last two.
		/// </summary>
		public static OrmComponent ForTable(Table table, ComponentType type, ITemplateInputComponent parent) {
			return new OrmComponent(table.TableName, table, type, parent, self => {
				List<ITemplateInputComponent> children = new List<ITemplateInputComponent>();
				foreach (TableField field in table.Fields)
					children.Add(new OrmComponent(field.ColumnName, field, DbComponentType.Field, self, null));
				foreach (ForeignKey fk in table.ForeignKeys)
					children.Add(ForForeignKey(fk, DbComponentType.FK, self));
				foreach (Table child in table.GetChildTables())
					children.Add(ForTable(child, DbComponentType.ChildTable, self));
				foreach (ForeignKey relation in table.GetChildRelations())
					children.Add(ForForeignKey(relation, DbComponentType.ChildRelation, self));
				return children;
			});
		}

		/// <summary>
		/// A foreign key, named as in the database; its children (FkColumnName) are the child
		/// table's fields of the key.
		/// </summary>
		static OrmComponent ForForeignKey(ForeignKey fk, ComponentType type, ITemplateInputComponent parent) {
			return new OrmComponent(fk.Name, fk, type, parent, self => {
				List<ITemplateInputComponent> children = new List<ITemplateInputComponent>();
				foreach (TableField field in fk.GetChildFkFields())
					children.Add(new OrmComponent(field.ColumnName, field, DbComponentType.FkColumnName, self, null));
				return children;
			});
		}

		/// <summary>
		/// All generated tables (TableArray), the input of the stored procedures and catalog
		/// template: its children are the tables and, when procedures are given, one SpArray
		/// whose children are the procedures (SP) with their parameters (SpParameter).
		/// </summary>
		public static OrmComponent ForTableArray(Table[] tables, StoredProcedureWrapperClass procedures) {
			return new OrmComponent("Tables", tables, DbComponentType.TableArray, null, self => {
				List<ITemplateInputComponent> children = new List<ITemplateInputComponent>();
				foreach (Table table in tables)
					children.Add(ForTable(table, DbComponentType.Table, self));
				if (procedures != null)
					children.Add(new OrmComponent("Procedures", procedures, SpComponentType.SpArray, self, spArray => {
						List<ITemplateInputComponent> sps = new List<ITemplateInputComponent>();
						foreach (StoredProcedure sp in procedures.Procedures)
							sps.Add(new OrmComponent(sp.ProcedureName, sp, SpComponentType.SP, spArray, spComponent => {
								List<ITemplateInputComponent> parameters = new List<ITemplateInputComponent>();
								foreach (IStoredProcedureParameter parameter in sp.Parameters)
									parameters.Add(new OrmComponent(parameter.ParameterName, parameter, SpComponentType.SpParameter, spComponent, null));
								return parameters;
							}));
						return sps;
					}));
				return children;
			});
		}
	}
}
