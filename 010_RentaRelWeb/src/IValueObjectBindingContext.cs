using System.Collections.Generic;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// An interface implemented by implicit value object binding context and business-object level binding context
    /// </summary>
    public interface IValueObjectBindingContext
    {
        /// <summary>
        /// You can bind as many object fields to a controls as you want;
        /// Bound fields should all have unique bound-control ID's
        /// </summary>
        IEnumerable<IFieldBinding> FieldBindings { get; }

        /// <summary>
        /// Links a field to a control and returns the binding; bound control IDs are expected to be
        /// unique.
        /// </summary>
        IFieldBinding BindField(IBindableField field, IBoundControl ctl);

        /// <summary>
        /// Clears all error labels, leaves only a summary error label visible if such is defined.
        /// </summary>
        void ClearAllErrors();

        /// <summary>
        /// Sets values on the web form representing the state of the underlying BizProcess.
        /// </summary>
        /// <param name="bizObject">The business object that typically acts as on out parameter.</param>
        void DisplayBusinessObject(IValueObject bizObject);

        /// <summary>
        /// Sets corresponding controls to show errors.
        /// </summary>
        void DisplayErrors(BusinessRuleCollection brokenRules);


        /// <summary>
        /// Populates business object that supports bindable fields.
        /// </summary>
        /// <param name="bizObject">A target business object to populate</param>
        /// <returns>Returns a rule collection that describes why a call has failed. Empty collection signals success.</returns>
        BusinessRuleCollection PopulateBusinessObject(IValueObject bizObject, bool displayParseErrors);

        /// <summary>
        /// Applies one access mode to every bound field.
        /// </summary>
        void PropagateAccessMode(FieldAccessMode accessMode);
    }
}
