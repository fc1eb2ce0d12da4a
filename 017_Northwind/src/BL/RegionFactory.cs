/*
 * Creates Region business objects through one shared factory built in the static constructor. The
 * factory is keyed by the descriptor's subtype-id property name and holds a single RegionBuilder
 * registered under a null type id. Both the static methods and each wrapper instance delegate to
 * it. The builder either makes a new Region with Regionid set to -1 or wraps an existing
 * RegionEntity.
 */
using System.Globalization;

using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>BusinessObject factory.</summary>
	public sealed class RegionFactory: BusinessObjectFactoryWrapper<Region>
	{
		/// <summary>Builds business objects.</summary>
		private static readonly IBusinessObjectFactory<Region> Instance;
	
		static RegionFactory()
		{
			// Reading RegionDescriptor.Instance here runs that class's static constructor first,
			// so the descriptor is fully configured before the factory is built.
			BusinessObjectFactory<Region, RegionMeta> instance = 
				new BusinessObjectFactory<Region, RegionMeta>(RegionDescriptor.Instance.Fields.SubtypeIdPropertyName);
			// The null key matches the null TypeId that RegionBuilder reports.
			instance.RegisterBuilder(null, new RegionBuilder());
			Instance = instance;
		}

		/// <summary>Creates a RegionFactory.</summary>
		public RegionFactory(): base(Instance) {}

		/// <summary>Static version of the NewBusinessObject method.</summary>
		public static Region NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}

		/// <summary>Static version of the ConvertToBusinessObject method.</summary>
		public static Region ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}

		
	}
	
	internal class RegionBuilder: IBusinessObjectBuilder<Region>
	{
		public virtual Region NewBusinessObject(CultureInfo messageSourceCulture)
		{
			Region regionobj = new Region(messageSourceCulture);
			// A new Region starts with Regionid -1 instead of the default 0.
			regionobj.Regionid = -1;
			return regionobj;
		}
		
		
		public virtual Region ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The cast throws InvalidCastException if dbEntity is any other entity type.
			Region regionobj = (Region) new Region((RegionEntity) dbEntity, messageSourceCulture);
			return regionobj;
		}

		public virtual object TypeId
		{
			get
			{
				return null;
			}
		}
	}
}
