namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Linq;
  using System.Globalization;
  using System.Text;
  using PostSharp.Aspects;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;

  /// <summary>
  /// Provides a cache key string for a method execution.
  /// </summary>
  [Serializable]
  public sealed class CacheKeyGenerator : ICacheKeyGenerator
  {
    /// <summary>
    /// Gets an instance of the <see cref="IActor"/> interface representing the current principal.
    /// </summary>
    /// <param name="eventArgs">The method execution event arguments.</param>

    public IActor GetActor(MethodExecutionArgs eventArgs)
    {
      return AopUtil.GetActor(eventArgs);
    }

    /// <summary>
    /// Gets cache key containing method path and method run-time parameters.
    /// </summary>
    /// <param name="eventArgs">The method execution event arguments.</param>

    public string GetCacheKey(MethodExecutionArgs eventArgs, bool includeActor, bool mutableParamsAllowed)
    {
      var key = new StringBuilder();
      AppendMethodPath(key, eventArgs);

      IActor actor = GetActor(eventArgs);
      // The argument order in the key follows the parameter order; null arguments add only the
      // separator, so (null, 5) gives "T.M::" followed by the key text for 5.
      var arguments = (object[])(eventArgs.Arguments.ToArray()) ?? new object[0];

      foreach (var item in arguments)
      {
        // Reference equality with the first IActor argument; the actor is dropped unless
        // explicitly included, which lets users share keys.
        if (!includeActor && item == actor)
        {
          continue;
        }

        key.Append(":");
        // One unhashable argument invalidates the whole key, so the method is not cached at all.
        if (!AppendArgumentHashToCacheKey(key, mutableParamsAllowed, item))
        {
          return null;
        }
      }

      return key.ToString();
    }

    private static void AppendMethodPath(StringBuilder key, MethodExecutionArgs eventArgs)
    {
      key.Append(eventArgs.Method.DeclaringType.FullName);
      key.Append('.');
      key.Append(eventArgs.Method.Name);
    }

    private static bool AppendArgumentHashToCacheKey(StringBuilder key, bool mutableParamsAllowed, object arg)
    {
      if (arg == null)
      {
        return true;
      }

      if (mutableParamsAllowed)
      {
        if (arg is IEntity)
        {
          AppendEntityHashToCacheKey(key, (IEntity)arg);
        }
        else if (IsImutableType(arg.GetType()))
        {
          AppendImmutableValueToCacheKey(key, arg);
        }
        else
        {
          // Hash codes can collide and default reference hashes differ per instance, so equal
          // mutable objects may not share an entry.
          key.Append(arg.GetHashCode());
        }
      }
      else if (IsImutableType(arg.GetType()))
      {
        AppendImmutableValueToCacheKey(key, arg);
      }
      else
      {
        return false;
      }

      return true;
    }

    private static void AppendImmutableValueToCacheKey(StringBuilder key, object arg)
    {
      var text = Convert.ToString(arg, CultureInfo.InvariantCulture) ?? string.Empty;
      key.Append(arg.GetHashCode());
      key.Append('|');
      key.Append(text.Length);
      key.Append('|');
      key.Append(text);
    }

    private static void AppendEntityHashToCacheKey(StringBuilder key, IEntity entity)
    {
      // "#" follows every field, nulls included, so an entity with fields (1, null) gives
      // "1hash##" and keeps field positions distinct.
      foreach (var value in entity.ToObjectArray())
      {
        if (value != null)
        {
          key.Append(value.GetHashCode());
        }

        key.Append("#");
      }
    }

    private static bool IsImutableType(Type t)
    {
      // All value types count as immutable here, including mutable structs.
      if (t.IsValueType)
      {
        return true;
      }

      if (t == typeof(string))
      {
        return true;
      }

      return false;
    }
  }
}
