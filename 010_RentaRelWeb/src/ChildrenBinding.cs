using System;
using System.Web.UI;

namespace RentaRel.Web
{
  /// <summary>
  /// A binding between form and collection editor for entry form to manage children object.
  /// </summary>
  public sealed class ChildrenBinding : IChildrenBinding
  {
    private ICollectionEditor collectionEditor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildrenBinding"/> class.
    /// </summary>
    /// <param name="propertyName">Name of the property that references collection object.</param>
    /// <param name="collectionEditor">The collection editor control.</param>
    public ChildrenBinding(string propertyName, ICollectionEditor collectionEditor, string childFormUrl)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        // An empty property name is rejected too, and it is reported as ArgumentNullException.
        throw new ArgumentNullException("propertyName");
      }

      if (collectionEditor == null)
      {
        throw new ArgumentNullException("collectionEditor");
      }

      ChildrenPropertyName = propertyName;
      this.collectionEditor = collectionEditor;
      // childFormUrl is not validated and may be null.
      ChildFormUrl = childFormUrl;
    }

    #region IChildrenBinding Members

    /// <summary>
    /// Name of the property that references collection object (Child object).
    /// </summary>
    /// <value>The name of the property.</value>
    public string ChildrenPropertyName
    {
      get; 
      private set;
    }

    /// <summary>
    /// Url of the child form used to edit single record.
    /// </summary>
    public string ChildFormUrl
    {
      get; 
      private set;
    }
      
    /// <summary>
    /// Get or sets the tab index of collection editor.
    /// </summary>
    public int TabIndex { get; set; }

    /// <summary>
    /// ID of the collection editor (may be empty in case if controls are constructed programatically.)
    /// </summary>
    /// <value>The collection editor ID.</value>
    public string CollectionEditorId
    {
      get
      {
        return collectionEditor.ID;
      }
    }

    /// <summary>
    /// Gets the collection editor.
    /// </summary>
    /// <value>The collection editor.</value>
    public ICollectionEditor GetCollectionEditor(Control parentBizobjControl)
    {
      return collectionEditor;
    }

    #endregion
  }
}
