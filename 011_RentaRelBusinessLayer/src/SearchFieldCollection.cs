namespace RentaRel.BusinessLayer
{
  using System;
  using System.Collections;

  ///<summary>Implements <see cref="ISearchEngineFieldCollection"/> interface.</summary>
  [Serializable()]
  public sealed class SearchFieldCollection: ISearchEngineFieldCollection
  {
    private String name;
    private String description;

    /// <summary>
    /// Fields are kept in insertion order; the integer indexer and enumeration follow that order,
    /// and lookups by name or column return the first match.
    /// </summary>
    private ArrayList list = new ArrayList();

    #region ISearchEngineFieldCollection Members

    /// <summary>Adds a field to the collection.</summary>
    /// <param name="field">Field to be added.</param>
    /// <returns>Returns the added field.</returns>
    public SearchField Add(SearchField field)
    {
      // Duplicates and null are not rejected, so two fields may share a binding name; only the
      // first is reachable through the string indexer.
      list.Add(field);
      return field;
    }

    /// <summary>Adds and returns a field.</summary>
    /// <param name="field">Field to be added.</param>
    /// <param name="caption">Caption to use on the form.</param>
    /// <returns>Returns the added field.</returns>
    public SearchField Add(RentaRel.Core.IDbColumn field, String caption)
    {
      return Add(new SearchField(field, caption));
    }

    /// <summary>Adds a hidden field (<see cref="SearchField.IsHidden"/> == true).</summary>
    /// <param name="field">Field to be added.</param>
    /// <returns>Returns the added field.</returns>
    public SearchField AddHiddenField(RentaRel.Core.IDbColumn field)
    {
      // An empty caption is passed, since a hidden field is never shown on the form.
      return AddHiddenField(field, "");
    }

    /// <summary>Adds and returns a hidden field (<see cref="SearchField.IsHidden"/> == true).</summary>
    /// <param name="field">Field to be added.</param>
    /// <param name="caption">Caption of the field.</param>
    /// <returns>Returns the added field.</returns>
    public SearchField AddHiddenField(RentaRel.Core.IDbColumn field, String caption)
    {
      SearchField searchField = new SearchField(field, caption);
      // IsHidden is set before the field is added, so the collection never holds this field in a
      // visible state.
      searchField.IsHidden = true;
      return Add(searchField);
    }

    /// <summary>Removes the first field with the specified binding name from the collection.</summary>
    /// <param name="bindingName">Field binding name that will allow to identify which field to remove.</param>
    public void Remove(String bindingName)
    {
      // The delegate takes IBindableField, so every stored item must be one; a null entry would
      // fail when its BindingName is read.
      int index =
        ArrayUtil.IndexOf(list, delegate(IBindableField field)
          {
            return field.BindingName == bindingName;
          });

      // A missing binding name is ignored rather than treated as an error, and only the first of
      // several matches is removed.
      if (index >= 0)
        list.RemoveAt(index);
    }

    /// <summary>Clears all the fields in the collection.</summary>
    public void Clear()
    {
      list.Clear();
    }

    /// <summary>Gets the field at the specified index.</summary>
    /// <param name="index">Zero-based field index.</param>
    /// <returns>Returns the field at the specified index.</returns>
    public SearchField this[int index]
    {
      // The cast throws InvalidCastException if a non-SearchField item ever reaches the list; an
      // out-of-range index throws ArgumentOutOfRangeException.
      get { return (SearchField) list[index]; }
    }

    ISearchEngineField ISearchEngineFieldCollection.this[int index]
    {
      get { return this[index]; }
    }

    /// <summary>Gets the field with the specified binding name.</summary>
    /// <param name="bindingName">Field binding name that will allow to identify this field.</param>
    public SearchField this[String bindingName]
    {
      get
      {
        foreach (SearchField field in list)
          if (field.BindingName == bindingName)
            return field;
        // Returns null instead of throwing when no field has the binding name, so callers must
        // check the result.
        return null;
      }
    }

    ISearchEngineField ISearchEngineFieldCollection.this[String alias]
    {
      get { return this[alias]; }
    }

    /// <summary>Gets the first field for the specified column.</summary>
    /// <param name="field">Database column to use for field lookup.</param>
    /// <returns>Returns the 1st column that matches the specified parameter, or null if no match is found.</returns>
    public SearchField this[RentaRel.Core.IDbColumn field]
    {
      get
      {
        // Fields are matched by column Alias, not by column reference, so two column objects with
        // the same alias count as the same field. A null argument throws NullReferenceException on
        // the first comparison.
        foreach (SearchField searchField in list)
          if (searchField.Field.Alias == field.Alias)
            return searchField;

        return null;
      }
    }

    /// <summary>Gets the number of fields in this collection.</summary>
    public int Count
    {
      get { return list.Count; }
    }

    /// <summary>Gets or sets the search criteria name.</summary>
    public String Name
    {
      get { return this.name; }
      set { this.name = value; }
    }

    /// <summary>Gets or sets the search criteria description.</summary>
    public String Description
    {
      get { return this.description; }
      set { this.description = value; }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return list.GetEnumerator();
    }
    #endregion

    /// <summary>Sets <see cref="ISearchEngineField.AddWithOr"/>, <see cref="ISearchEngineField.BeginValue"/>, <see cref="ISearchEngineField.EndValue"/>, <see cref="ISearchEngineField.Negate"/>, <see cref="ISearchEngineField.Values"/>, <see cref="ISearchEngineField.SelectedValueSetKey"/> and <see cref="ISearchEngineField.IsNull"/> properties to their default values for all the fields.</summary>
    public void ResetAllFields()
    {
      // Enumerates through the interface, so this resets every field, hidden and auto-populated
      // ones included.
      foreach (ISearchEngineField field in this)
      {
        field.AddWithOr = false;
        field.BeginValue = null;
        field.EndValue = null;
        field.Negate = false;
        field.Values = null;
        field.SelectedValueSetKey = null;
        field.IsNull = false;
      }
    }

    /// <summary>Sets <see cref="ISearchEngineField.AddWithOr"/>, <see cref="ISearchEngineField.BeginValue"/>, <see cref="ISearchEngineField.EndValue"/>, <see cref="ISearchEngineField.Negate"/>, <see cref="ISearchEngineField.Values"/>, <see cref="ISearchEngineField.SelectedValueSetKey"/> and <see cref="ISearchEngineField.IsNull"/> properties to their default values for all the fields.</summary>
    /// <param name="resetAutoPopulatedFields">Specify true if you want to reset <see cref="ISearchEngineField.IsAutoPopulated"/> fields.</param>
    /// <param name="resetHiddenFields">Specify true if you want to reset <see cref="ISearchEngineField.IsHidden"/> fields.</param>
    public void ResetAllFields(bool resetAutoPopulatedFields, bool resetHiddenFields)
    {
      foreach (ISearchEngineField field in this)
      {
        // Auto-populated and hidden fields keep their values unless the matching flag is true; a
        // field that is both is reset only when both flags are true.
        if (field.IsAutoPopulated && !resetAutoPopulatedFields)
          continue;

        if (field.IsHidden && !resetHiddenFields)
          continue;

        field.AddWithOr = false;
        field.BeginValue = null;
        field.EndValue = null;
        field.Negate = false;
        field.Values = null;
        field.SelectedValueSetKey = null;
        field.IsNull = false;
      }
    }
  }
}
