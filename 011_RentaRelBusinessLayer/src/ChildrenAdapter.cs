/*
 * Turns a set of typed delegates into the untyped IChildrenAdapter, so that code which knows only
 * IBusinessObject can fetch, ensure, save, validate and create the children of one child
 * collection. Each method casts the parent to TParent and calls the matching delegate, so a parent
 * of another type throws InvalidCastException. Apart from the property name, the adapter holds
 * only the delegates and keeps no result between calls.
 */
using System.Collections;
using System.Collections.Generic;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Children adapter that delegates each operation to a method of the parent's class.
    /// </summary>
    public sealed class ChildrenAdapter<TParent, TChildEntity> : IChildrenAdapter
        where TParent : IBusinessObject
        where TChildEntity : IDataObject
    {
        /// <summary>
        /// Called on every read of Relation, so the relation is never cached here.
        /// </summary>
        private readonly Function<DbRelation> getRelation;
        private readonly Function<IList<TChildEntity>, TParent> getChildren;
        private readonly Procedure<TParent> fetchChildren;
        private readonly Procedure<TParent> ensureChildren;
        private readonly Procedure<TParent> ensureAllParentsForChildren;
        private readonly Procedure<TParent, DbRelation[]> ensureParentsForChildren;
        private readonly Procedure<TParent> saveChildren;
        /// <summary>
        /// Gets the parent and the validation level, and returns the collection of rules that
        /// ValidateChildren hands back as it is.
        /// </summary>
        private readonly Function<BusinessRuleCollection, TParent, ValidationLevel> validateChildren;
        private readonly Function<TChildEntity, TParent> newChild;
        /// <summary>
        /// The only optional delegate; EnsureBusinessObjectsInChildCollection checks it for null,
        /// while every other delegate is called without a check.
        /// </summary>
        private readonly Procedure<TParent> ensureBusinessObjectsInChildCollection;

        /// <summary>Initializes a new adapter; ensureBusinessObjectsInChildCollection may be null.</summary>
        public ChildrenAdapter(string propertyName, Function<DbRelation> getRelation, Function<IList<TChildEntity>, TParent> getChildren,
            Procedure<TParent> fetchChildren, Procedure<TParent> ensureChildren, Procedure<TParent> ensureAllParentsForChildren,
            Procedure<TParent, DbRelation[]> ensureParentsForChildren, Procedure<TParent> saveChildren,
            Function<BusinessRuleCollection, TParent, ValidationLevel> validateChildren, Function<TChildEntity, TParent> newChild,
            Procedure<TParent> ensureBusinessObjectsInChildCollection)
        {
            // The delegates are stored without checks; a null one throws NullReferenceException
            // only when its method is called.
            this.PropertyName = propertyName;
            this.getRelation = getRelation;
            this.getChildren = getChildren;
            this.fetchChildren = fetchChildren;
            this.ensureChildren = ensureChildren;
            this.ensureAllParentsForChildren = ensureAllParentsForChildren;
            this.ensureParentsForChildren = ensureParentsForChildren;
            this.saveChildren = saveChildren;
            this.validateChildren = validateChildren;
            this.newChild = newChild;
            this.ensureBusinessObjectsInChildCollection = ensureBusinessObjectsInChildCollection;
        }

        public string PropertyName { get; private set; }

        /// <summary>
        /// Evaluates getRelation anew on each access, so two reads may return different objects if
        /// the delegate builds a new relation each time.
        /// </summary>
        public DbRelation Relation
        {
            get { return this.getRelation(); }
        }

        /// <summary>
        /// The typed list is cast to the non-generic IList. This works when the returned object
        /// also implements IList, as List&lt;T&gt; does; a list that implements only
        /// IList&lt;TChildEntity&gt; throws InvalidCastException here.
        /// </summary>
        public IList GetChildren(IBusinessObject parent)
        {
            return (IList)this.getChildren((TParent)parent);
        }

        public void FetchChildren(IBusinessObject parent)
        {
            this.fetchChildren((TParent)parent);
        }

        public void EnsureChildren(IBusinessObject parent)
        {
            this.ensureChildren((TParent)parent);
        }

        public void EnsureAllParentsForChildren(IBusinessObject parent)
        {
            this.ensureAllParentsForChildren((TParent)parent);
        }

        /// <summary>
        /// The array of relations to other parents reaches the delegate unchanged, null included.
        /// </summary>
        public void EnsureParentsForChildren(IBusinessObject parent, DbRelation[] relationsToOtherParents)
        {
            this.ensureParentsForChildren((TParent)parent, relationsToOtherParents);
        }

        /// <summary>
        /// When no delegate was given, the call does nothing and raises no error.
        /// </summary>
        public void EnsureBusinessObjectsInChildCollection(IBusinessObject parent)
        {
            if (this.ensureBusinessObjectsInChildCollection != null)
                this.ensureBusinessObjectsInChildCollection((TParent)parent);
        }

        /// <summary>Saves the children through the parent, which checks the actor's permissions on save.</summary>
        public void SaveChildren(IBusinessObject parent, IActor actor, bool enforceSecurityChecks)
        {
            // The delegate gets only the parent; actor and enforceSecurityChecks do not reach it.
            this.saveChildren((TParent)parent);
        }

        public BusinessRuleCollection ValidateChildren(IBusinessObject parent, ValidationLevel level)
        {
            return this.validateChildren((TParent)parent, level);
        }

        public IDataObject NewChild(IBusinessObject parent, IActor actor)
        {
            // The actor does not reach the delegate either. The TChildEntity it returns is passed
            // back as IDataObject, which the type constraint makes possible.
            return this.newChild((TParent)parent);
        }
    }
}
