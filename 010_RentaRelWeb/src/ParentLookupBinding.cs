using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace RentaRel.Web
{
    ///<summary>Provides binding between a data container and a lookup control. </summary>
    ///<remarks>One instance of this class is constructed for each lookup control on
    ///an ASP.NET page.</remarks>
    public sealed class ParentLookupBinding<TParentTable, TSearchEngineBuilder> : ParentBindingBase<TParentTable>, IParentBinding
        where TParentTable : IDbTable, new()
        where TSearchEngineBuilder : ISearchEngineBuilder, new()
    {
        /// <summary>
        /// Passes true as the last base argument and changes nothing else about the base setup.
        /// </summary>
        public ParentLookupBinding(IDataObjectDescriptor parentEntityDescriptor,
            IDbColumn foreignKeyField, IBoundLookupControl boundLookupControl,
            SearchProviderBuilder searchProviderBuilder, String parentFormUrl,
            System.Web.UI.Control openParentDetailsControl, System.Web.UI.Control createNewParentControl) :
            base(parentEntityDescriptor, foreignKeyField, boundLookupControl,
            searchProviderBuilder, parentFormUrl, openParentDetailsControl, createNewParentControl, true)
        {
        }

        /// <summary>
        /// Each call returns a new builder of the generic type argument, so no builder state is
        /// shared between calls or lookups.
        /// </summary>
        public override ISearchEngineBuilder NewSearchEngineBuilder()
        {
            return new TSearchEngineBuilder();
        }
    }
}
