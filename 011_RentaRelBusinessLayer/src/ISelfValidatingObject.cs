namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// An object that checks its own business rules.
    /// </summary>
    public interface ISelfValidatingObject
    {
        /// <summary>Checks the rules of the given level.</summary>
        BusinessRuleCollection Validate(ValidationLevel level);

        /// <summary>Gets whether the object may not be changed.</summary>
        bool IsReadOnly { get; set; }

        /// <summary>Gets or sets the source of the rules' texts.</summary>
        ITextSource MessageSource { get; set; }
    }
}
