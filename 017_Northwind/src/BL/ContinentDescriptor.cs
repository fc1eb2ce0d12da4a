/*
 * Builds one shared metadata object for Continent business objects when the type is first used. It
 * copies the database-level Continent descriptor, then adds permission names, an adapter for the
 * Country child collection, an empty complex-property list and no pessimistic lock mode. Every
 * instance made with the public constructor wraps that same static Instance.
 */
using System.Collections.Generic;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Delegates = RentaRel.BusinessLayer.Delegates;
using Northwind.ORM;
using PostSharp.Aspects;
using PostSharp.Aspects.Serialization;

namespace Northwind.BL
{
    /// <summary>
    /// Represents metadata for persistable business objects of type <see cref="Continent">Continent</see>.
    /// Provides additional features such as attribute-based business rules and field permissions through extending the default features defined on database level.
    /// </summary>
    public sealed class ContinentDescriptor : BusinessObjectDescriptorWrapper
    {
        /// <summary>Holds instance of the <see cref="ContinentDescriptor"/> object.</summary>
        public static readonly IBusinessObjectDescriptor Instance;
      
        /// <summary>
        /// A static constructor runs once per type, before first use, so all wrappers share one
        /// configured descriptor.
        /// </summary>
        static ContinentDescriptor()
        {
            var descriptor = new BusinessObjectDescriptor();
            // Starts from the entity-level metadata, which the settings below then extend.
            descriptor.CopyFrom(ContinentEntityDescriptor.Instance);

            // Each permission name is "Continent_" plus an action; deletion is checked against the
            // Deactivate permission.
            descriptor.ReadPermission = "Continent_Read";
            descriptor.ReadUnitPermission = "Continent_ReadUnit";
            descriptor.ReadChildUnitPermission = "Continent_ReadChildUnit";
            descriptor.ReadAllPermission = "Continent_ReadAll";
            descriptor.ReadUnassignedPermission = "Continent_ReadUnassigned";
            descriptor.CreatePermission = "Continent_Create";
            descriptor.UpdatePermission = "Continent_Update";
            descriptor.DeletePermission = "Continent_Deactivate";
            descriptor.AssignOwnerPermission = "Continent_AssignOwner";
            descriptor.AssignChildUnitPermission = "Continent_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Continent_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Continent_AssignAnyTeam";
            descriptor.ViewPkPermission = "Continent_UI_ViewPk";
            descriptor.UserInterfacePermission = "Continent_UI";

            // The list is attached first and filled afterwards, so the adds below reach the
            // descriptor through the shared reference.
            var childrenList = new List<IChildrenAdapter>();
            descriptor.Children = childrenList;
            // Links Continent to CountryEntity through the FK_Continentid foreign key, with each
            // operation delegated to the matching Continent method. The cast on the final null
            // gives that argument a type, so C# can resolve the call.
            childrenList.Add(new ChildrenAdapter<Continent, CountryEntity>("CountryChildren",
                () => new CountryMeta().FK_Continentid,
                                                       ent => ent.CountryChildren,
                                                       ent => ent.FetchCountryChildren(),
                                                       ent => ent.EnsureCountryChildren(),
                                                       ent => ent.EnsureAllParentsForCountryChildren(),
                                                       (ent, relationsToOtherParents) => ent.EnsureParentsForCountryChildren(relationsToOtherParents),
                                                       ent => ent.SaveCountryChildren(),
                                                       (ent, validationLevel) => ent.ValidateCountryChildren(validationLevel),
                                                       ent => ent.NewCountryChild(),
                                                       (Delegates.Procedure<Continent>)null
                                                       ));

            // No complex properties are exposed for Continent.
            descriptor.ComplexProperties = new List<IComplexPropertyAdapter>();
            descriptor.PessimisticLockMode = null;

            // Assigned last, so Instance is visible only once it is fully configured.
            Instance = descriptor;
        }

        /// <summary>Creates a new instance of the <see cref="ContinentDescriptor"/> class.</summary>
        public ContinentDescriptor()
            : base(Instance)
        {
        }
    }
}
