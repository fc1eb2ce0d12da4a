using System.Collections.Generic;

namespace RentaRel.Web
{
    /// <summary>
    /// The bindings of an entity form: its fields, bound through a <see cref="BusinessObjectBindingContext"/> with the
    /// session's formatter and parse error texts unless the form sets another context, and its parents, children and
    /// complex properties.
    /// </summary>
    public class EntityBindingContext : IEntityBindingContext
    {
        private readonly List<IParentBinding> parentBindings = new List<IParentBinding>();
        private readonly List<IChildrenBinding> childrenBindings = new List<IChildrenBinding>();
        private readonly List<IComplexPropertyBinding> complexPropertyBindings = new List<IComplexPropertyBinding>();
        private IValueObjectBindingContext fieldBindings;

        /// <summary>
        /// The field bindings, created on first use: a form's control is built before its page sets up the session.
        /// </summary>
        public IValueObjectBindingContext FieldBindings
        {
            get
            {
                if (this.fieldBindings == null)
                    this.fieldBindings = new BusinessObjectBindingContext(UserSession.Formatter, null, UiMessages.DefaultParseError,
                        UiMessages.IntegerParseError, UiMessages.NumberParseError, UiMessages.DateTimeParseError);
                return this.fieldBindings;
            }
            set { this.fieldBindings = value; }
        }

        public IList<IParentBinding> ParentBindings
        {
            get { return this.parentBindings; }
        }

        public IList<IChildrenBinding> ChildrenBindings
        {
            get { return this.childrenBindings; }
        }

        public IList<IComplexPropertyBinding> ComplexPropertyBindings
        {
            get { return this.complexPropertyBindings; }
        }
    }
}
