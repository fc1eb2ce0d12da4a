namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Collections.Generic;
  using PostSharp.Aspects;
  
  /// <summary>
  /// Provides a method execution contextual information for Aop aspects.
  /// </summary>
  [Serializable]
  public sealed class AopExecutionToken
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AopExecutionToken"/> class.
    /// </summary>

    public AopExecutionToken()
    {
      Items = new Dictionary<string, object>();
    }
    
    /// <summary>
    /// Gets the dictionary of items stored in this token.
    /// </summary>

    public IDictionary<string, object> Items { get; private set; }
    
    /// <summary>
    /// Ensures that method execution tag exists in the args and returns it.
    /// </summary>
    /// <param name="eventArgs">The method execution event arguments.</param>

    public static AopExecutionToken EnsureMethodExecutionTag(MethodExecutionArgs eventArgs)
    {
      // One token is kept per method execution and shared by all aspects on that call, so item
      // keys carry the attribute name as a prefix to avoid clashes.
      AopExecutionToken result = eventArgs.MethodExecutionTag as AopExecutionToken;
      
      if (result == null)
      {
        result = new AopExecutionToken();
        // Overwrites any non-token tag that is already present.
        eventArgs.MethodExecutionTag = result;
      }

      return result;
    }
  }
}
