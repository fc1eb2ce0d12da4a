namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// An application setting: a value for a component of a module, global or for one actor.
    /// </summary>
    public interface IAppSetting
    {
        /// <summary>Gets or sets the id of the actor the setting belongs to; null for a global setting.</summary>
        object ActorId { get; set; }

        string Application { get; set; }

        string Module { get; set; }

        string Context { get; set; }

        string Component { get; set; }

        /// <summary>Gets or sets the path of the property within the component, segments delimited by '/'.</summary>
        string PropertyPathString { get; set; }

        /// <summary>Gets or sets the path of the property within the component.</summary>
        string[] PropertyPath { get; set; }

        object Value { get; set; }
    }
}
