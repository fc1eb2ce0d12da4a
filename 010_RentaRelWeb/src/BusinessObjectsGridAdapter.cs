using System;
using System.Collections;
using RentaRel.BusinessLayer;
using System.Web.UI;
using System.Text;
using System.Collections.Generic;
using System.Web;

namespace RentaRel.Web
{
	/// <summary>
	/// Binds a collection of business objects to a <see cref="BoundDataGrid" /> and handles inserting, omdifying and deleting objects.
	/// </summary>
	public sealed class BusinessObjectsGridAdapter
	{
		private BoundDataGrid grid;
		private IList dataSource;

		private string editIndexesSessionKey;
		private string insertIndexesSessionKey;
		
		private bool dataIsBound;

		private string defaultParseError;
		private string integerParseError	= null;
		private string numberParseError		= null;
		private string datetimeParseError	= null;

		/// <summary>
		/// Binds a collection of business objects to a <see cref="BoundDataGrid" /> and handles inserting, omdifying and deleting objects.
		/// </summary>
		/// <param name="grid">Bound data grid.</param>
		/// <param name="businessObjects">Collection of business objects.</param>
		public BusinessObjectsGridAdapter(BoundDataGrid grid, IList businessObjects)
		{
			// The enumeration casts each element to ISelfValidatingObject, so an element of
			// another type fails here with an invalid cast, while a null element passes the cast
			// and is rejected by the check below.
			foreach (ISelfValidatingObject obj in businessObjects)
			{
				if (null == obj)
				{
					throw new Exception("Only objects that implement ISelfValidatingObject interface are allowed. Nulls are not allowed.");
				}
			}

			this.grid = grid;
			this.dataSource = businessObjects;
			// ClientID includes the naming container prefix, so grids with the same ID in
			// different containers get separate session keys; ID is the fallback when ClientID is
			// null.
			string gridID = grid.ClientID != null ? grid.ClientID : grid.ID;
			// Keys combine the page type and the grid ID, so two grids on one page, or the same
			// grid on two pages, keep separate edit and insert state in the shared session.
			editIndexesSessionKey = grid.Page.GetType().FullName + "_GridAdapter_" + gridID + "_EditIndexes";
			insertIndexesSessionKey = grid.Page.GetType().FullName + "_GridAdapter_" + gridID + "_InsertIndexes";		
						
			// A first request clears any indexes left in the session by an earlier visit to the
			// same page, so stale rows don't open in edit mode.
			if (! grid.Page.IsPostBack) 
			{
				// The EditedItemsIndexes setter reads InsertedItemsIndexes, so the session key for
				// inserted indexes must already be set at this point.
				EditedItemsIndexes = null;
				InsertedItemsIndexes = null;
			}

			// Page.PreRender still fires after postback event handlers have run, so rebinding here
			// covers the case where no handler called DataBind.
			grid.Page.PreRender += Page_PreRender;
		}

		/// <summary>
		/// Binds bound business objects to the grid.
		/// </summary>
		public void DataBind()
		{
			grid.DataSource = dataSource;
			grid.DataBind();

			dataIsBound = true;
		}

		private void Page_PreRender(object sender, EventArgs e)
		{
			// Without item view state the grid has no rows after a postback unless it is bound
			// again, so it is bound once at the latest here. Example: EnableItemViewState false
			// and no DataBind call gives exactly one bind, here.
			if (!grid.EnableItemViewState && !dataIsBound) 
			{
				DataBind();
			}
		}

		/// <summary>
		/// Returns the indexes of the data items (business objects) that the user has selected.
		/// </summary>
		/// <returns>Indexes of the currently selected items.</returns>
		public int[] GetSelectedBusinessObjectIndexes()
		{
			// Without paging, grid positions equal data source positions and can be returned as
			// they are.
			if (!grid.AllowPaging  || grid.PageSize <= 0)
			{
				return grid.SelectedIndexes;
			}
			else
			{
				// With paging, the selected rows are identified by their DataKeyField values,
				// which are matched against every object in the data source. Without a key field
				// there is nothing to match on, so the result is empty.
				if (string.IsNullOrEmpty(grid.DataKeyField))
				{
					return new int[0];
				}
				
				string[] selectedKeys = grid.SelectedValues;
				List<int> result = new List<int>(selectedKeys.Length);
				
				for (int i = 0; i < dataSource.Count; i++)
				{
					// Keys are compared as strings, so the key field's string form must be unique
					// within the data source; duplicate keys would select more than one row.
					string keyValue = Convert.ToString(DataBinder.Eval(dataSource[i], grid.DataKeyField));
					
					if (ArrayUtil.Contains(selectedKeys, keyValue))
					{
						result.Add(i);
					}
				}
				
				return result.ToArray();
			}
		}

		/// <summary>
		/// Returns the indexes of the items that are currently in edit mode. 
		/// </summary>
		/// <value>Indexes of the items that are currently in edit mode.</value>
		public int[] EditedItemsIndexes 
		{
			get 
			{
				int[] result = HttpContext.Current.Session[editIndexesSessionKey] as int[];

				if (null != result) 
				{
					return result;
				}
				else 
				{
					return new int[0];
				}	
			}

			private set 
			{
				HttpContext.Current.Session[editIndexesSessionKey] = value;

				int valueLength = null != value ? value.Length : 0;
                // The grid's own EditItemIndex is used only when exactly one row, edited or
                // inserted, is open in SingleRow mode. In every other case it is -1 and the rows
                // are edited through the adapter's indexes.
                int totalLength = valueLength + InsertedItemsIndexes.Length;

				if (valueLength == 1 && totalLength == 1 && grid.RowSelectMode == BoundDataGrid.GridRowSelectMode.SingleRow) 
				{
					if (grid.AllowPaging && grid.PageSize > 0)
					{
						// EditItemIndex is relative to the current page. Example: data index 23
						// with PageSize 10 gives grid item 3.
						grid.EditItemIndex = value[0] % grid.PageSize;
					}
					else
					{
						grid.EditItemIndex = value[0];
					}					
				}
				else 
				{
					grid.EditItemIndex = -1;
				}
			}
		}

		
		/// <summary>
		/// Indicates whether there are any items that are currently being edited. 
		/// </summary>
		/// <value><b>true</b> if there is at least one item being edited, <b>false</b> otherwise.</value>
		public bool IsEditing 
		{
			get
			{
				int[] indexes = EditedItemsIndexes;
				bool result = indexes != null && indexes.Length > 0;
				return result; 
			} 
		}
		

		/// <summary>
		/// Switches into edit mode those items that have been selected.
		/// </summary>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void EditSelected()
		{
			int[] selectedIndexes = GetSelectedBusinessObjectIndexes();
			
			if (!ArrayUtil.IsNullOrEmpty(selectedIndexes))
			{
				Edit(selectedIndexes);
			}
		}


		/// <summary>
		/// Switches into edit mode those items (business objects) that have been specified in the indexes argument.
		/// </summary>
		/// <param name="itemIndexesToEdit">Indexes of the items that should be switched into the edit mode.</param>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void Edit(params int[] itemIndexesToEdit)
		{
			// Every object is locked first and only the requested ones are unlocked, so rows from
			// an earlier edit are closed.
			foreach (ISelfValidatingObject businessObject in dataSource)
			{
				businessObject.IsReadOnly = true;
			}

			ISelfValidatingObject ivo;

			foreach (int i in itemIndexesToEdit)
			{
				ivo = dataSource[i] as ISelfValidatingObject;
				ivo.IsReadOnly = false;
			}

			List<int> modifiedIndexes = new List<int>();
			int[] insertedIndexes = InsertedItemsIndexes;
			bool indexListed;

			// Inserted rows keep their insert state and are not listed again as edited, so they
			// are not counted twice in the aggregate validation.
			foreach (int i in itemIndexesToEdit)
			{
				indexListed = ArrayUtil.Contains(insertedIndexes, i);
				
				if (!indexListed)
				{
					modifiedIndexes.Add(i);
				}
			}

			// The indexes are stored before binding because the setter decides the grid's
			// EditItemIndex, which DataBind then renders.
			EditedItemsIndexes = modifiedIndexes.ToArray();
			DataBind();
			
			if (!ArrayUtil.IsNullOrEmpty(itemIndexesToEdit))
			{
				// Focus is given to the first requested row, mapped to its position on the page. A
				// row on another page gives an index that is out of page context.
				int gridIndex = grid.AllowPaging && grid.PageSize > 0 ? itemIndexesToEdit[0] % grid.PageSize : itemIndexesToEdit[0];
				grid.FocusItem(gridIndex);
			}
		}


		/// <summary>
		/// Switches into edit mode all the items.
		/// </summary>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void EditAll()
		{
			int[] indexes = new int[dataSource.Count];
			
			for (int i = 0; i < indexes.Length; i++)
			{
				indexes[i] = i;
			}

			Edit(indexes);
		}


		/// <summary>
		/// Returns the indexes of the items that are currently in insert mode. 
		/// </summary>
		/// <value>Indexes of the items that are currently in insert mode.</value>
		public int[] InsertedItemsIndexes 
		{
			get 
			{
				// The insert indexes are the positions the new objects occupy in the data source.
				// Removing or inserting objects before them through this adapter shifts these
				// indexes along with the objects.
				int[] result = HttpContext.Current.Session[insertIndexesSessionKey] as int[];

				if (null != result) 
				{
					return result;
				}
				else
				{
					return new int[0];
				}
			}

			private set 
			{
				HttpContext.Current.Session[insertIndexesSessionKey] = value;

				int valueLength = null != value ? value.Length : 0;
                int totalLength = valueLength + EditedItemsIndexes.Length;

				if (valueLength == 1 && totalLength == 1 && grid.RowSelectMode == BoundDataGrid.GridRowSelectMode.SingleRow) 
				{
					if (grid.AllowPaging && grid.PageSize > 0)
					{
						grid.EditItemIndex = value[0] % grid.PageSize;
					}
					else
					{
						grid.EditItemIndex = value[0];
					}
				}
				else 
				{
					grid.EditItemIndex = -1;
				}
			}
		}
	
		
		/// <summary>
		/// Indicates whether there are any items that are currently in the insert mode. 
		/// </summary>
		/// <value><b>true</b> if there is at least one item being in the insert mode, <b>false</b> otherwise.</value>
		public bool IsInserting 
		{
			get
			{
				int[] indexes = InsertedItemsIndexes;
				bool result = indexes != null && indexes.Length > 0;
				return result; 
			} 
		}


		/// <summary>
		/// Adds the business object(s) passed to it to the collection of business objects and switches them into insert mode.
		/// </summary>
		/// <param name="emptyObjects">New (empty) business objects.</param>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void Insert(params ISelfValidatingObject[] emptyObjects)
		{
			Insert(true, emptyObjects);
		}


		/// <summary>
		/// Adds the business object(s) passed to it to the collection of business objects and switches them into the insert mode.
		/// </summary>
		/// <param name="rebind">Indicates whether the grid should be rebound.</param>
		/// <param name="emptyObjects">New (empty) business objects.</param>
		/// <remarks>The state of the grid can also be changed on the server by this method.</remarks>
		public void Insert(bool rebind, params ISelfValidatingObject[] emptyObjects)
		{
			if (emptyObjects == null || emptyObjects.Length == 0)
			{
				return;
			}

			int[] indexes = new int[emptyObjects.Length];
			int index;

			for (int i = 0; i < emptyObjects.Length; i++)
			{
				// Objects are unlocked before they are added, so they render as editable on the
				// next bind.
				emptyObjects[i].IsReadOnly = false;
				// IList.Add returns the position the object was placed at; that position is stored
				// as the inserted index.
				index = dataSource.Add(emptyObjects[i]);
				indexes[i] = index;
			}

			// Earlier inserted indexes are kept, so rows inserted before this call stay tracked
			// in insert mode.
			InsertedItemsIndexes = ArrayUtil.Union(InsertedItemsIndexes, indexes);

			if (rebind)
			{
				DataBind();

				if (!ArrayUtil.IsNullOrEmpty(indexes))
				{
					bool pagingIsUsed = grid.AllowPaging && grid.PageSize > 0;
					int firstInsertedItemGridIndex = pagingIsUsed ? indexes[0] % grid.PageSize : indexes[0];
					// The view scrolls only when a single row is inserted; for several rows focus
					// moves without scrolling.
					bool scroll = indexes.Length == 1;
					grid.FocusItem(firstInsertedItemGridIndex, scroll);
				}
			}
		}


		/// <summary>
		/// Adds the business object(s) passed to it to the collection of business objects and switches them into the insert mode.
		/// </summary>
		/// <param name="index">Index at which the objects should be inserted.</param>
		/// <param name="emptyObjects">New (empty) business objects.</param>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void InsertAt(int index, params ISelfValidatingObject[] emptyObjects)
		{
			InsertAt(true, index, emptyObjects);
		}


		/// <summary>
		/// Adds the business object(s) passed to it to the collection of business objects and switches them into the insert mode.
		/// </summary>
		/// <param name="rebind">Indicates whether the grid should be rebound.</param>
		/// <param name="index">Index at which the objects should be inserted.</param>
		/// <param name="emptyObjects">New (empty) business objects.</param>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void InsertAt(bool rebind, int index, params ISelfValidatingObject[] emptyObjects)
		{
			if (emptyObjects == null || emptyObjects.Length == 0)
			{
				return;
			}

			int[] indexes = new int[emptyObjects.Length];
			int objIndex;

			for (int i = 0; i < emptyObjects.Length; i++)
			{
				emptyObjects[i].IsReadOnly = false;
				// Objects are inserted one after another starting at index. Example: index 4 with
				// three objects gives indexes 4, 5 and 6.
				objIndex = index + i;
				indexes[i] = objIndex;
				dataSource.Insert(objIndex, emptyObjects[i]);
			}

			// Tracked rows at or after index have moved down by the number of inserted objects.
			EditedItemsIndexes = ShiftIndexes(EditedItemsIndexes, index, emptyObjects.Length);
			InsertedItemsIndexes = ArrayUtil.Union(ShiftIndexes(InsertedItemsIndexes, index, emptyObjects.Length), indexes);

			if (rebind)
			{
				DataBind();

				if (!ArrayUtil.IsNullOrEmpty(indexes))
				{
					bool pagingIsUsed = grid.AllowPaging && grid.PageSize > 0;
					int firstInsertedItemGridIndex = pagingIsUsed ? indexes[0] % grid.PageSize : indexes[0];
					bool scroll = indexes.Length == 1;
					grid.FocusItem(firstInsertedItemGridIndex, scroll);
				}
			}
		}


		/// <summary>
		/// Resets the state of the grid and cancels all the edits that have not yet been committed into the data source or undone.
		/// </summary>
		public void Reset()
		{
			Reset(true, true, true);
		}


		/// <summary>
		/// Resets the state of the grid.
		/// <param name="markAllObjectsAsReadOnly">Indicates whether all business objects should be marked as read-only and thus restored to the state where they will again display string representation derived by applying the grid's format specifiers.</param>
		/// <param name="resetEditedItemsIndexes">Indicates whether the indexes of the items that are being edited should be reset.</param>
		/// <param name="resetInsertedItemsIndexes">Indicates whether the indexes of the items that were inserted recently should be reset.</param>
		/// </summary>
		public void Reset(bool markAllObjectsAsReadOnly, bool resetEditedItemsIndexes, bool resetInsertedItemsIndexes)
		{
			if (markAllObjectsAsReadOnly)
			{
				foreach (ISelfValidatingObject businessObject in dataSource)
				{
					businessObject.IsReadOnly = true;
				}
			}

			if (resetEditedItemsIndexes) 
			{
				EditedItemsIndexes = null;
			}

			if (resetInsertedItemsIndexes)
			{
				InsertedItemsIndexes = null;
			}			
		}


		/// <summary>
		/// Removes the data items (business objects) that are currently selected in the grid from the underlying collection of business objects and rebinds the grid.
		/// </summary>
		public void RemoveSelected()
		{
			RemoveSelected(true);
		}


		/// <summary>
		/// Removes the data items (business objects) that are currently selected in the grid from the underlying collection of business objects.
		/// </summary>
		/// <param name="rebind">Indicates whether the grid should be rebound.</param>
		public void RemoveSelected(bool rebind)
		{
			int[] selectedIndexes = GetSelectedBusinessObjectIndexes();

			if (ArrayUtil.IsNullOrEmpty(selectedIndexes))
			{
				return;
			}

			Remove(false, selectedIndexes);

			grid.ClearSelectedValues();

			if (rebind)
			{
				DataBind();
			}
		}


		/// <summary>
		/// Removes the data items (business objects) on the indexes passed to the method from the underlying collection of business objects and rebinds the grid.
		/// </summary>
		/// <param name="indexes">Indexes of the items that should be removed.</param>
		/// <remarks>The state of the grid is also directed changed on the server by this method.</remarks>
		public void Remove(params int[] indexes)
		{
			Remove(true, indexes);
		}


		/// <summary>
		/// Removes the data items (business objects) on the indexes passed to the method from the underlying collection of business objects.
		/// </summary>
		/// <param name="rebind">Indicates whether the grid should be rebound.</param>
		/// <param name="indexes">Indexes of the items that should be removed.</param>
		/// <remarks>The state of the grid can also be changed on the server by this method.</remarks>
		public void Remove(bool rebind, params int[] indexes)
		{
			ValidateIndexes(indexes);

			// The indexes being removed are dropped from both tracked lists before the objects
			// themselves are removed. Remaining indexes that lie above a removed position are
			// shifted down by the number of removed positions below them.
			List<int> remainingEditedIndexes = ArrayUtil.GetDifference<List<int>, int>(EditedItemsIndexes, indexes);
			EditedItemsIndexes = ShiftIndexesAfterRemoval(remainingEditedIndexes, indexes);

			List<int> remainingInsertedIndexes = ArrayUtil.GetDifference<List<int>, int>(InsertedItemsIndexes, indexes);
			InsertedItemsIndexes = ShiftIndexesAfterRemoval(remainingInsertedIndexes, indexes);
			
			// All indexes were checked against the current count beforehand, so a bad index throws
			// before any state is changed.
			ArrayUtil.RemoveAt(dataSource, indexes);

			if (rebind)
			{
				DataBind();
			}
		}


		private void ValidateIndexes(int[] indices)
		{
			foreach (int i in indices)
			{
				if (i < 0 || i >= dataSource.Count)
				{
					throw new ArgumentOutOfRangeException("Index out of range.");
				}
			}
		}

		private static int[] ShiftIndexes(int[] indexes, int position, int count)
		{
			int[] result = new int[indexes.Length];

			for (int i = 0; i < indexes.Length; i++)
			{
				result[i] = indexes[i] >= position ? indexes[i] + count : indexes[i];
			}

			return result;
		}

		private static int[] ShiftIndexesAfterRemoval(List<int> remaining, int[] removed)
		{
			int[] result = new int[remaining.Count];

			for (int i = 0; i < remaining.Count; i++)
			{
				int shift = 0;

				foreach (int r in removed)
				{
					if (r < remaining[i])
					{
						shift++;
					}
				}

				result[i] = remaining[i] - shift;
			}

			return result;
		}

		/// <summary>
		/// Indicates whether the items that are in edit or insert mode currently contain valid data.
		/// </summary>
		/// <param name="validationLevel"><see cref="ValidationLevel" /> that specifies which business rules will be validated.</param>
		/// <returns>Collection of broken rules with the descriptions precomputed and containing item numbers.</returns>
		public BusinessRuleCollection AcceptChanges(ValidationLevel validationLevel)
		{
			return AcceptChanges(validationLevel, AcceptFlags.Default);
		}


		/// <summary>
		/// Returns -1 when paging is used and the data item is not on the current page; callers
		/// skip such items because their cells are not rendered.
		/// </summary>
		private int GetGridItemIndex(int dataItemIndex)
		{
			int gridItemIndex = -1;
			
			if (!grid.AllowPaging || grid.PageSize <= 0)
			{
				gridItemIndex = dataItemIndex;
			}
			else
			{
				int pageIndex = dataItemIndex / grid.PageSize;
				
				if (pageIndex == grid.CurrentPageIndex)
				{
					gridItemIndex = dataItemIndex % grid.PageSize;
				}
			}

			return gridItemIndex;
		}


		/// <summary>
		/// Indicates whether the items that are in edit or insert mode currently contain valid data.
		/// </summary>
		/// <param name="validationLevel"><see cref="ValidationLevel" /> that specifies which business rules will be validated.</param>
		/// <param name="options">Accept options.</param>
		/// <returns>Collection of broken rules with the descriptions precomputed and containing item numbers.</returns>
		public BusinessRuleCollection AcceptChanges(ValidationLevel validationLevel, AcceptFlags options)
		{
			int[] editedIndices = EditedItemsIndexes;
			int[] insertedIndices = InsertedItemsIndexes;
			// Edited indexes come first, then inserted ones; row-number prefixes and the order of
			// errors follow this order.
			int[] aggregateIdices = new int[editedIndices.Length + insertedIndices.Length];

			int i;

			for (i = 0; i < editedIndices.Length; i++)
			{
				aggregateIdices[i] = editedIndices[i];
			}

			for (i = 0; i < insertedIndices.Length; i++)
			{
				aggregateIdices[editedIndices.Length + i] = insertedIndices[i];
			}

			bool prependFailedItemNumber = aggregateIdices.Length > 1;
			// When both flags are set, the "never" flag is tested last and wins.
			if ((options & AcceptFlags.AlwaysIndicateInvalidRowNumbers) > 0) prependFailedItemNumber = true;
			if ((options & AcceptFlags.NeverIndicateInvalidRowNumbers) > 0) prependFailedItemNumber = false;
			bool dontBuildParseErrorDescriptions = (options & AcceptFlags.DontBuildParseErrorDescriptions) > 0;

			bool brokenRulesExist = false;
			// Each slot starts as an empty collection, so slots for rows that were skipped because
			// they are off the current page hold an empty collection rather than null.
			BusinessRuleCollection[] collectionsOfBrokenRules = new BusinessRuleCollection[aggregateIdices.Length];
			int k;

			for (k = 0; k < collectionsOfBrokenRules.Length; k++)
			{
				collectionsOfBrokenRules[k] = new BusinessRuleCollection();
			}

			int dictionaryIndex = 0;

			foreach (int itemIndex in aggregateIdices)
			{
				int gridItemIndex = GetGridItemIndex(itemIndex);

				if (gridItemIndex >= 0)
				{
					BusinessRuleCollection rules = new BusinessRuleCollection();
					ISelfValidatingObject bo = dataSource[itemIndex] as ISelfValidatingObject;

					IActor actor = UserSession.Actor;
					if (null != actor && bo is IDataObject)
					{
						(bo as IDataObject).SetModifiedBy(actor);
					}

					// Values typed into the grid row are written into the object, and the broken
					// rules of that step are returned; parse errors show up here before Validate
					// is called.
					BusinessRuleCollection populationRules = grid.PopulateBusinessObject(gridItemIndex, bo, defaultParseError, integerParseError, numberParseError, datetimeParseError);

					foreach (BusinessRule rule in populationRules)
					{
						rule.BusinessObject = bo;

						// A description is built only for a broken rule with no description text,
						// an error code and at least one affected field; the first field's caption
						// names the field in the message.
						bool buildParseErrorDescription = !dontBuildParseErrorDescriptions && rule.IsBroken && string.IsNullOrEmpty(TextUtil.TrimNullableString(rule.Description)) && !string.IsNullOrEmpty(rule.ErrorCode) && !ArrayUtil.IsNullOrEmpty(rule.AffectedFields);
						if (buildParseErrorDescription)
						{
							try
							{
								// An error code that is not a ParseError name makes Enum.Parse
								// throw; the empty catch then leaves the description unchanged.
								ParseError parseError = (ParseError)Enum.Parse(typeof(ParseError), rule.ErrorCode);
								rule.Description = BuildParseErrorDescription(rule.AffectedFields[0], parseError);
							}
							catch								
							{
							}
						}
					}

                    rules.Add(populationRules);

					bool dontValidate = (options & AcceptFlags.DontValidateBusinessObject) > 0;
					
					if (!dontValidate)
					{
						BusinessRuleCollection validationRules = bo.Validate(validationLevel);
						
						foreach (BusinessRule rule in validationRules)
						{
							rule.BusinessObject = bo;
						}

						rules.Add(validationRules);
					}

					if (rules.HasBrokenRules)
					{
						brokenRulesExist = true;
					}

					if (prependFailedItemNumber)
					{
						if (rules.Count > 0)
						{
							// Row numbers are one-based data source positions. Example: item 4
							// gives "5. " on the first rule, and the following rules of that row
							// are indented with four spaces.
							rules[0].Description = (itemIndex + 1).ToString() + ". " + rules[0].Description;
						}

						for (int i2 = 1; i2 < rules.Count; i2++)
						{
							rules[i2].Description = "    " + rules[i2].Description;
						}
					}

					collectionsOfBrokenRules[dictionaryIndex] = rules;
					dictionaryIndex++;
				}
			}

			bool dontDisplayErrors = (options & AcceptFlags.DontDisplayErrors) > 0; 
			
			if (brokenRulesExist && !dontDisplayErrors)
			{
				grid.DisplayErrors(collectionsOfBrokenRules);
			}

			bool remainInEditMode = brokenRulesExist;
			// As with row numbers, "never remain" overrides "always remain" when both are set.
			if ((options & AcceptFlags.AlwaysRemainInEditMode) > 0) remainInEditMode = true;
			if ((options & AcceptFlags.NeverRemainInEditMode) > 0) remainInEditMode = false;
			
			if (!remainInEditMode)
			{
				// Leaving edit mode locks every object, not only the ones that were accepted.
				foreach (ISelfValidatingObject obj in dataSource)
				{
					obj.IsReadOnly = true;
				}

				EditedItemsIndexes = null;
				InsertedItemsIndexes = null;
			}
							
			if ((options & AcceptFlags.DontDataBind) == 0)
			{
				DataBind();
			}
			
			BusinessRuleCollection rulesCollection = new BusinessRuleCollection();

			foreach (BusinessRuleCollection rules in collectionsOfBrokenRules)
			{
				if (!ArrayUtil.IsNullOrEmpty(rules))
				{
					rulesCollection.Add(rules);
				}
			}

			return rulesCollection;
		}


		/// <summary>
		/// Indicates whether the items that are in edit or insert mode currently contain valid data.
		/// </summary>
		/// <returns>Indicates whether there are any broken rules in the data that the user of the grid has entered.</returns>
		public bool AcceptChanges()
		{
			int[] editedIndices = EditedItemsIndexes;
			int[] insertedIndices = InsertedItemsIndexes;
			int[] aggregateIdices = new int[editedIndices.Length + insertedIndices.Length];

			int i;

			for (i = 0; i < editedIndices.Length; i++)
			{
				aggregateIdices[i] = editedIndices[i];
			}

			for (i = 0; i < insertedIndices.Length; i++)
			{
				aggregateIdices[editedIndices.Length + i] = insertedIndices[i];
			}

			// Unlike the overload with flags, this one also leaves row numbers out in SingleRow
			// mode.
			bool prependFailedItemNumber = aggregateIdices.Length > 1 && grid.RowSelectMode != BoundDataGrid.GridRowSelectMode.SingleRow;
			bool brokenRulesExist = false;
			BusinessRuleCollection[] collectionsOfBrokenRules = new BusinessRuleCollection[aggregateIdices.Length];
			int k;

			for (k = 0; k < collectionsOfBrokenRules.Length; k++)
			{
				collectionsOfBrokenRules[k] = new BusinessRuleCollection();
			}

			int dictionaryIndex = 0;

			foreach (int itemIndex in aggregateIdices)
			{
				int gridItemIndex = GetGridItemIndex(itemIndex);

				if (gridItemIndex >= 0)
				{
					BusinessRuleCollection rules = new BusinessRuleCollection();
					ISelfValidatingObject bo = dataSource[itemIndex] as ISelfValidatingObject;

					BusinessRuleCollection populationRules = grid.PopulateBusinessObject(gridItemIndex, bo, defaultParseError, integerParseError, numberParseError, datetimeParseError);
					
					foreach (BusinessRule rule in populationRules)
					{
						rule.BusinessObject = bo;

						// Here a description is rebuilt for every broken parse rule, even when the
						// grid supplied one.
						if (rule.IsBroken && !string.IsNullOrEmpty(rule.ErrorCode) && rule.AffectedFields != null && rule.AffectedFields.Length > 0)
						{
							try
							{
								ParseError parseError = (ParseError)Enum.Parse(typeof(ParseError), rule.ErrorCode);
								rule.Description = BuildParseErrorDescription(rule.AffectedFields[0], parseError);
							}
							catch								
							{
							}
						}
					}

					rules.Add(populationRules);

					// Only rules that need no database access are checked here.
					BusinessRuleCollection validationRules = bo.Validate(ValidationLevel.RulesThatDontRequireDatabaseAccess);
					rules.Add(validationRules);

					if (rules.HasBrokenRules)
					{
						brokenRulesExist = true;
					}

					if (prependFailedItemNumber)
					{
						if (rules.Count > 0)
						{
							rules[0].Description = (itemIndex + 1).ToString() + ". " + rules[0].Description;
						}

						for (int i2 = 1; i2 < rules.Count; i2++)
						{
							rules[i2].Description = "    " + rules[i2].Description;
						}
					}

					collectionsOfBrokenRules[dictionaryIndex] = rules;
					dictionaryIndex++;
				}
			}

			if (brokenRulesExist) 
			{
				grid.DisplayErrors(collectionsOfBrokenRules);
			}
			else 
			{
				foreach (ISelfValidatingObject obj in dataSource)
				{
					obj.IsReadOnly = true;
				}

				EditedItemsIndexes = null;
				InsertedItemsIndexes = null;
			}

			DataBind();
			
			bool result = !brokenRulesExist;
			return result;
		}


		private string BuildParseErrorDescription(string fieldCaption, ParseError errorCode)
		{
			StringBuilder builder = new StringBuilder();

			string format;

			switch (errorCode)
			{
				case ParseError.WrongDateFormat:
					// The type-specific message is used when it is set; otherwise the default
					// message is used. An empty string counts as set and yields no description.
					format = datetimeParseError != null ? datetimeParseError : defaultParseError;
					break;

				case ParseError.WrongIntegerFormat:
					format = integerParseError != null ? integerParseError : defaultParseError;
					break;

				case ParseError.WrongNumberFormat:
					format = numberParseError != null ? numberParseError : defaultParseError;
					break;

				default:
					format = defaultParseError;
					break;
			}

			if (format != null && format.Length > 0)
			{
				if (fieldCaption != null && fieldCaption.Length > 0)
				{
					// The message reads "Caption - message." with the caption capitalised and the
					// message lower-cased after the dash. Example: "price" and "Invalid number"
					// give "Price - invalid number."
					builder.Append(char.ToUpper(fieldCaption[0]));
					if (fieldCaption.Length > 1) builder.Append(fieldCaption.Substring(1));
					builder.Append(" - ");
					builder.Append(char.ToLower(format[0]));
					if (format.Length > 1) builder.Append(format.Substring(1));
					if (builder[builder.Length - 1] != '.') builder.Append('.');
				}
				else
				{
					builder.Append(char.ToUpper(format[0]));
					if (format.Length > 1) builder.Append(format.Substring(1));
					if (builder[builder.Length - 1] != '.') builder.Append('.');
				}
			}

			return builder.ToString();
		}
		

		/// <summary>
		/// Cancels all the edits that have not yet been committed into the data source or undone.
		/// </summary>
		public void RejectChanges()
		{
			int[] insertedItemIndexes = InsertedItemsIndexes;
			// Inserted rows are removed from the highest index down, so each removal leaves the
			// positions of the remaining lower indexes unchanged.
			Array.Sort(insertedItemIndexes);
			
			for (int i = insertedItemIndexes.Length - 1; i >= 0; i--)
			{
				dataSource.RemoveAt(insertedItemIndexes[i]);
			}

			foreach (ISelfValidatingObject obj in dataSource)
			{
				obj.IsReadOnly = true;
			}

			InsertedItemsIndexes = null;
			EditedItemsIndexes = null;
			DataBind();
		}

		/// <summary>
		/// Gets or sets default error description that is used if a user has not entered a value of the required data type.
		/// </summary>
		public string DefaultParseError 
		{
			get
			{
				return defaultParseError;
			}

			set
			{
				defaultParseError = value;
			}
		}


		/// <summary>
		/// Gets or sets error description that is used if a user has not entered a value of integer data type.
		/// </summary>
		public string IntegerParseError 
		{
			get
			{
				return integerParseError;
			}

			set
			{
				integerParseError = value;
			}
		}


		/// <summary>
		/// Gets or sets error description that is used if a user has not entered a value of decimal data type.
		/// </summary>
		public string NumberParseError 
		{
			get
			{
				return numberParseError;
			}

			set
			{
				numberParseError = value;
			}
		}


		/// <summary>
		/// Gets or sets error description that is used if a user has not entered a value of date / date and time data type.
		/// </summary>
		public string DatetimeParseError 
		{
			get
			{
				return datetimeParseError;
			}

			set
			{
				datetimeParseError = value;
			}
		}

		/// <summary>
		/// Gets whether underlying business objects have been bound to the grid.
		/// </summary>
		public bool IsDataBound 
		{
			get 
			{
				return dataIsBound;
			}
		}

		/// <summary>
		/// Specifies accept options.
		/// </summary>
		[Flags]
		public enum AcceptFlags
		{
			/// <summary>
			/// Same as calling AcceptChanges() with no argument.
			/// </summary>
			Default									= 0,

			/// <summary>
			/// Apply error descriptions to broken rules that contain item numbers.
			/// </summary>
			AlwaysIndicateInvalidRowNumbers			= 0x1,

			/// <summary>
			/// Never apply error descriptions to broken rules that contain item numbers.
			/// </summary>
			NeverIndicateInvalidRowNumbers			= 0x2,

			/// <summary>
			/// Do not validate objects.
			/// </summary>
			DontValidateBusinessObject				= 0x4,
			
			/// <summary>
			/// Do not display errors.
			/// </summary>
			DontDisplayErrors						= 0x8,
			
			/// <summary>
			/// Always remain in edit mode.
			/// </summary>
			AlwaysRemainInEditMode					= 0x10,
			
			/// <summary>
			/// Never remain in edit mode.
			/// </summary>
			NeverRemainInEditMode					= 0x20,
			
			/// <summary>
			/// Prevent the method from data binding / rebinding the grid.
			/// </summary>
			DontDataBind							= 0x40,
			
			/// <summary>
			/// Do not build parse error descriptions if descriptions were not provided by the grid.
			/// </summary>
			DontBuildParseErrorDescriptions			= 0x80
		}
	}
}
