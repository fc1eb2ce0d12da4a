using System;

namespace RentaRel.Web
{
	/// <summary>
	/// Defines what property collection of bizprocess should be used in the method ParseEntityProperties
	/// </summary>
	[FlagsAttribute]
	public enum PropertySelection : uint
	{
		/// <summary>
		/// Egde-condition indicating non-valid settings
		/// </summary>
		None   =0,
        
        /// <summary>
		/// BizProcess Property used to describe primary key fields
		/// </summary>
		PrimaryKey   =1, 
		
		/// <summary>
		/// BizProcess Property used to describe foreign key fields
		/// </summary>
		ForeignKey      =2,
        
        /// <summary>
		/// BizProcess Property used to describe both simple key fields
		/// </summary>
		Key     = PrimaryKey | ForeignKey,

		/// <summary>
		/// BizProcess Property used to describe all fields
		/// </summary>
		AllProperties  =0xFFFFFFFF,
	}
}
