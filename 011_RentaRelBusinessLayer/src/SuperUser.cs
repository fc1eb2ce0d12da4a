using System;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
  /// <summary>Use this class to grant your code right to circumvent grant requirements, i.e. a SuperUser always has all roles and permissions.
  /// The values of its <see cref="IActor"/> properties are taken from the "IdConfiguration" et al static fields.
  /// <para>Use its <see cref="PrimaryUnit"/> property to specify this actor's UnitId.</para>
  /// </summary>
  [Serializable()]
  public sealed class SuperUser: IActor
  {
    /// <summary>
    /// The private constructor together with the static Instance field makes Instance the only
    /// object that exists within an AppDomain.
    /// </summary>
    private SuperUser()
    {}

    /// <summary>Singleton instance of this class.</summary>
    public static readonly SuperUser Instance = new SuperUser();

    /// <summary>SuperUser has all permissions.</summary>
    /// <param name="actionId">Id of the permission to test.</param>
    /// <returns>Always returns true.</returns>
    public bool HasPermission(Object actionId)
    {
      // Every permission check passes, whatever actionId is, including null.
      return true;
    }

    /// <summary>Gets SuperUser&apos;s id. This is populated from SuperUser.IdConfiguration property.</summary>
    public Object Id
    {
      get { return IdConfiguration; }
    }

    /// <summary>Returns true.</summary>
    /// <param name="unit">Unit Id.</param>
    public bool IsInUnit(Object unit)
    {
      // Membership is granted for every unit, even one missing from AllUnits.
      return true;
    }

    /// <summary>Gets SuperUser&apos;s name from the SuperUser.NameConfiguration property.</summary>
    public String Name
    {
      get { return NameConfiguration; }
    }

    /// <summary>Gets SuperUser&apos;s PrimaryUnit from the SuperUser.PrimaryUnitConfiguration property.</summary>
    public Object PrimaryUnit
    {
      get { return PrimaryUnitConfiguration; }
    }

    /// <summary>Gets SuperUser&apos;s AllUnits, an array containing only the value of the <see cref="PrimaryUnit"/> property.</summary>
    public Object[] AllUnits
    {
      // A new array is built on each read, so changing it does not alter the actor.
      get { return new Object[] {PrimaryUnit}; }
    }

    /// <summary>Gets the <see cref="IPropertyCollection{T}"/> of this SuperUser. A new instance of <see cref="PropertyCollection{T}"/> is created on every call to this property.
    /// </summary>
    public RentaRel.Core.IPropertyCollection<String> ExtendedProperties
    {
      // A new, empty collection is returned each time, so values set on it are lost.
      get { return new RentaRel.Core.PropertyCollection<String>(true);}
    }

    /// <summary>Gets SuperUser&apos;s organization from the SuperUser.OrganizationIdConfiguration property.</summary>
    public Object Organization
    {
      get { return OrganizationIdConfiguration; }
    }

    /// <summary>Gets SuperUser&apos;s session id from the SuperUser.SessionIdConfiguration property.</summary>
    public Object SessionId
    {
      get { return SessionIdConfiguration; }
    }

    /// <summary>Use this member to specify what Id value to use for SuperUser.</summary>
    public static Object IdConfiguration = 0;

    /// <summary>Use this member to specify what Name value to use for SuperUser. Useful for debugging.</summary>
    public static String NameConfiguration = "SuperUser";

    /// <summary>Use this member to specify what PrimaryUnitId value to use for SuperUser.</summary>
    public static Object PrimaryUnitConfiguration = 0;

    /// <summary>Use this member to specify what OrganizationId value to use for SuperUser.</summary>
    public static Object OrganizationIdConfiguration = 0;

    /// <summary>Use this member to specify what SessionId value to use for SuperUser (null by default).</summary>
    public static Object SessionIdConfiguration = null;
  }
}
