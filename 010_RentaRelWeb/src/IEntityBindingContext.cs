using System.Collections.Generic;

namespace RentaRel.Web
{
    /// <summary>
    /// An entity binding context is a place where bindings of biz propeorties, parents and children to html surface and business objects take place.
    /// </summary>
    public interface IEntityBindingContext
    {
        /// <summary>
        /// Simple field bindings; parents, children and complex properties are held in the lists
        /// below.
        /// </summary>
        IValueObjectBindingContext FieldBindings { get;set;}

        IList<IParentBinding> ParentBindings { get;}

        IList<IChildrenBinding> ChildrenBindings { get;}

        IList<IComplexPropertyBinding> ComplexPropertyBindings { get;}
    }
}
