/*
 * Stores HTML attribute values per data-bound column and writes them onto a DataGrid's table cells
 * as each row is created. Values sit in two nested maps keyed by lowercased binding name and
 * attribute name. One map applies to every row, the other only to rows of a given ListItemType.
 * When built with a grid, the collection handles the grid's ItemCreated event: on the first
 * created item it resolves each stored binding name to a column index once and caches that map,
 * then copies the matching attributes into each item's cells. CopyFrom merges another collection's
 * settings into this one.
 */
using System;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace RentaRel.Web
{
    public sealed class BoundColumnAttributesCollection
    {
        /// <summary>
        /// Grid whose items receive the attributes; it stays null when the parameterless
        /// constructor is used, and then no ItemCreated handler is attached and values are only
        /// stored.
        /// </summary>
        private DataGrid owner;

        /// <summary>
        /// Maps binding name to column index; built on the first ItemCreated and reused for every
        /// later item; a binding name that matches no column is absent from it, so its attributes
        /// are never applied.
        /// </summary>
        private Dictionary<string, int> cachedColumnIndexMap;

        /// <summary>
        /// Binding name, then attribute name, then value; applied to the cells of every row type;
        /// both keys are lowercased by the indexers.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> columnsAndAttributes = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Binding name, then attribute name, then row type, then value; an entry is applied only
        /// to items whose ItemType equals that row type.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<ListItemType, string>>> typedColumnsAndAttributes = new Dictionary<string, Dictionary<string, Dictionary<ListItemType, string>>>();

        internal BoundColumnAttributesCollection()
        {
        }

        internal BoundColumnAttributesCollection(DataGrid owner)
        {
            this.owner = owner;
            // Because of this subscription, attributes are applied to each item as the grid
            // creates it.
            this.owner.ItemCreated += new DataGridItemEventHandler(owner_ItemCreated);
        }

        /// <summary>
        /// Gets or sets an attribute for every row of one column. Both keys are lowercased, so
        /// this["Price", "Align"] and this["price", "ALIGN"] address the same entry. The getter
        /// returns null when nothing is stored; the setter creates the inner map on first use and
        /// overwrites an existing value. A null key throws on ToLower.
        /// </summary>
        public string this[string bindingName, string htmAttribute]
        {
            get
            {
                bindingName = bindingName.ToLower();
                htmAttribute = htmAttribute.ToLower();
                string result = null;
                if (this.columnsAndAttributes.ContainsKey(bindingName))
                {
                    Dictionary<string, string> dictionary = this.columnsAndAttributes[bindingName];
                    if (dictionary.ContainsKey(htmAttribute))
                    {
                        result = dictionary[htmAttribute];
                    }
                }
                return result;
            }
            set
            {
                bindingName = bindingName.ToLower();
                htmAttribute = htmAttribute.ToLower();

                Dictionary<string, string> dictionary;
                if (this.columnsAndAttributes.ContainsKey(bindingName))
                {
                    dictionary = this.columnsAndAttributes[bindingName];
                }
                else
                {
                    dictionary = new Dictionary<string, string>();
                    this.columnsAndAttributes.Add(bindingName, dictionary);
                }

                if (dictionary.ContainsKey(htmAttribute))
                {
                    dictionary[htmAttribute] = value;
                }
                else
                {
                    dictionary.Add(htmAttribute, value);
                }
            }
        }

        /// <summary>
        /// Same as the two-key indexer but scoped to one row type, e.g. setting ("Amount", "class",
        /// ListItemType.Footer) affects only the footer cell of that column. Missing levels of the
        /// nested map are created on set; the getter returns null if any level is absent and does
        /// not fall back to the untyped value.
        /// </summary>
        public string this[string bindingName, string htmAttribute, ListItemType itemType]
        {
            get
            {
                bindingName = bindingName.ToLower();
                htmAttribute = htmAttribute.ToLower();
                string result = null;
                if (this.typedColumnsAndAttributes.ContainsKey(bindingName))
                {
                    Dictionary<string, Dictionary<ListItemType, string>> dictionary = this.typedColumnsAndAttributes[bindingName];
                    if (dictionary.ContainsKey(htmAttribute))
                    {
                        Dictionary<ListItemType, string> _dictionary = dictionary[htmAttribute];
                        if (_dictionary.ContainsKey(itemType))
                        {
                            result = _dictionary[itemType];
                        }
                    }
                }
                return result;
            }
            set
            {
                bindingName = bindingName.ToLower();
                htmAttribute = htmAttribute.ToLower();

                Dictionary<string, Dictionary<ListItemType, string>> dictionary;
                if (this.typedColumnsAndAttributes.ContainsKey(bindingName))
                {
                    dictionary = this.typedColumnsAndAttributes[bindingName];
                }
                else
                {
                    dictionary = new Dictionary<string, Dictionary<ListItemType, string>>();
                    this.typedColumnsAndAttributes.Add(bindingName, dictionary);
                }

                Dictionary<ListItemType, string> _dictionary;
                if (dictionary.ContainsKey(htmAttribute))
                {
                    _dictionary = dictionary[htmAttribute];
                }
                else
                {
                    _dictionary = new Dictionary<ListItemType, string>();
                    dictionary.Add(htmAttribute, _dictionary);
                }

                if (_dictionary.ContainsKey(itemType))
                {
                    _dictionary[itemType] = value;
                }
                else
                {
                    _dictionary.Add(itemType, value);
                }
            }
        }

        #region (-) Core event processing methods

        private void owner_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            this.ApplyColumnAttributesToGridItem(e.Item);
        }

        /// <summary>
        /// The column index map is built only on the first call, so binding names added to this
        /// collection after that are not resolved to columns.
        /// </summary>
        private void ApplyColumnAttributesToGridItem(DataGridItem item)
        {
            if (this.cachedColumnIndexMap == null)
            {
                this.CreateCachedColumnIndexMap(this.owner);
            }

            // Items whose cell count differs from the grid's column count are skipped, since cell
            // positions would then not line up with column indexes.
            if (item.Cells.Count != this.owner.Columns.Count)
            {
                return;
            }

            // Untyped attributes are written first and the typed loop runs afterwards, so for the
            // same attribute name a typed value overwrites the untyped one on matching rows:
            // "class"="num" for all rows plus "class"="total" for Footer leaves the footer cell
            // with "total".
            foreach (KeyValuePair<string, Dictionary<string, string>> columnAttributesPair in this.columnsAndAttributes)
            {
                string field = columnAttributesPair.Key;
                Dictionary<string, string> attributes = columnAttributesPair.Value;
                if (this.cachedColumnIndexMap.ContainsKey(field))
                {
                    int cellIndex = this.cachedColumnIndexMap[field];
                    TableCell cell;
                    if (cellIndex < item.Cells.Count)
                    {
                        cell = item.Cells[cellIndex];
                        foreach (KeyValuePair<string, string> attPair in attributes)
                        {
                            cell.Attributes[attPair.Key] = attPair.Value;
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, Dictionary<string, Dictionary<ListItemType, string>>> columnAttributesPair in this.typedColumnsAndAttributes)
            {
                string field = columnAttributesPair.Key;
                Dictionary<string, Dictionary<ListItemType, string>> rowTypeToCollection = columnAttributesPair.Value;
                if (this.cachedColumnIndexMap.ContainsKey(field))
                {
                    int cellIndex = this.cachedColumnIndexMap[field];
                    TableCell cell;
                    if (cellIndex < item.Cells.Count)
                    {
                        cell = item.Cells[cellIndex];
                        foreach (KeyValuePair<string, Dictionary<ListItemType, string>> attPair in rowTypeToCollection)
                        {
                            string att = attPair.Key;
                            Dictionary<ListItemType, string> rowTypeAndValue = attPair.Value;
                            foreach (KeyValuePair<ListItemType, string> rowTypePair in rowTypeAndValue)
                            {
                                ListItemType rowType = rowTypePair.Key;
                                // Only the entry for this item's own row type is written; entries
                                // for other row types leave this cell alone.
                                if (item.ItemType == rowType)
                                {
                                    cell.Attributes[att] = rowTypePair.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves every binding name from both maps to a column index. A name present in both
        /// maps is added once, because the ContainsKey check keeps Add from throwing on the
        /// duplicate. Names with no matching column (index -1) are omitted.
        /// </summary>
        private void CreateCachedColumnIndexMap(DataGrid grid)
        {
            this.cachedColumnIndexMap = new Dictionary<string, int>();
            foreach (string field in this.columnsAndAttributes.Keys)
            {
                int cellIndex = GetFieldIndex(grid, field);
                if (cellIndex >= 0 && !this.cachedColumnIndexMap.ContainsKey(field))
                {
                    this.cachedColumnIndexMap.Add(field, cellIndex);
                }
            }

            foreach (string field in this.typedColumnsAndAttributes.Keys)
            {
                int cellIndex = GetFieldIndex(grid, field);
                if (cellIndex >= 0 && !this.cachedColumnIndexMap.ContainsKey(field))
                {
                    this.cachedColumnIndexMap.Add(field, cellIndex);
                }
            }
        }

        /// <summary>
        /// Returns the position in grid.Columns of the first column bound to the given name, or -1.
        /// BoundColumns match on DataField and TemplateColumns on the BindingName of their
        /// BoundTemplateBase; other column types never match. Only the column side is lowercased
        /// here, so field must already be lowercase, as the stored keys are.
        /// </summary>
        private static int GetFieldIndex(DataGrid grid, string field)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                DataGridColumn column = grid.Columns[i];
                if (column is BoundColumn)
                {
                    BoundColumn boundColumn = (BoundColumn)column;
                    if (boundColumn.DataField.ToLower() == field)
                    {
                        return i;
                    }
                }
                else if (column is TemplateColumn)
                {
                    TemplateColumn templateColumn = (TemplateColumn)column;
                    BoundTemplateBase boundTemplate;
                    // A TemplateColumn is matched through its edit template when that is a
                    // BoundTemplateBase, otherwise through its item template; if the chosen
                    // template is not one, boundTemplate is null and the column is passed over.
                    bool useEditTemplate = templateColumn.EditItemTemplate != null && templateColumn.EditItemTemplate is BoundTemplateBase;
                    if (useEditTemplate)
                    {
                        boundTemplate = templateColumn.EditItemTemplate as BoundTemplateBase;
                    }
                    else
                    {
                        boundTemplate = templateColumn.ItemTemplate as BoundTemplateBase;
                    }
                    if (boundTemplate != null && boundTemplate.BoundField.BindingName.ToLower() == field)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Merges the source's settings into this collection. Binding names, attribute names and
        /// row types missing here are added, values present in both take the source's value, and
        /// entries only this collection has are kept. Inner maps are this collection's own, created
        /// here when missing, so later changes to either collection do not reach the other. Keys
        /// are copied as stored, already lowercased.
        /// </summary>
        public void CopyFrom(BoundColumnAttributesCollection source)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> srcFieldNameToAttributes in source.columnsAndAttributes)
            {
                string fieldName = srcFieldNameToAttributes.Key;
                if (!this.columnsAndAttributes.ContainsKey(fieldName))
                {
                    this.columnsAndAttributes.Add(fieldName, new Dictionary<string, string>());
                }
                Dictionary<string, string> srcAttributes = srcFieldNameToAttributes.Value;
                Dictionary<string, string> destAttributes = this.columnsAndAttributes[fieldName];
                foreach (KeyValuePair<string, string> srcAttributePair in srcAttributes)
                {
                    if (destAttributes.ContainsKey(srcAttributePair.Key))
                    {
                        destAttributes[srcAttributePair.Key] = srcAttributePair.Value;
                    }
                    else
                    {
                        destAttributes.Add(srcAttributePair.Key, srcAttributePair.Value);
                    }
                }
            }
            foreach (KeyValuePair<string, Dictionary<string, Dictionary<ListItemType, string>>> srcFieldNameToAttributes in source.typedColumnsAndAttributes)
            {
                string fieldName = srcFieldNameToAttributes.Key;
                Dictionary<string, Dictionary<ListItemType, string>> destAttributes;
                if (this.typedColumnsAndAttributes.ContainsKey(fieldName))
                {
                    destAttributes = this.typedColumnsAndAttributes[fieldName];
                }
                else
                {
                    destAttributes = new Dictionary<string, Dictionary<ListItemType, string>>();
                    this.typedColumnsAndAttributes.Add(fieldName, destAttributes);
                }

                Dictionary<string, Dictionary<ListItemType, string>> srcAttributes = srcFieldNameToAttributes.Value;
                foreach (KeyValuePair<string, Dictionary<ListItemType, string>> srcAttribute in srcAttributes)
                {
                    string attKey = srcAttribute.Key;
                    Dictionary<ListItemType, string> srcTypes = srcAttribute.Value;
                    Dictionary<ListItemType, string> destTypes;
                    if (destAttributes.ContainsKey(attKey))
                    {
                        destTypes = destAttributes[attKey];
                    }
                    else
                    {
                        destTypes = new Dictionary<ListItemType, string>();
                        destAttributes.Add(attKey, destTypes);
                    }

                    foreach (KeyValuePair<ListItemType, string> srcType in srcTypes)
                    {
                        ListItemType itemType = srcType.Key;
                        string val = srcType.Value;
                        if (destTypes.ContainsKey(itemType))
                        {
                            destTypes[itemType] = val;
                        }
                        else
                        {
                            destTypes.Add(itemType, val);
                        }
                    }
                }
            }
        }
    }
}
