using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Reflection;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates objects and delegates from assembly and class names, reads and writes members by
    /// name, and invokes methods by name.
    /// </summary>
    public static class ReflectionUtil
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const BindingFlags StaticMembers = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region -- Instances and delegates --

        /// <summary>
        /// Creates an instance of the named class with its parameterless constructor, public or not.
        /// Returns null when the assembly, the class or the constructor cannot be found or the constructor fails.
        /// </summary>
        public static object TryCreateInstance(string assemblyName, string className)
        {
            try
            {
                Type type = Assembly.Load(assemblyName).GetType(className, true);
                return Activator.CreateInstance(type, true);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an instance of the class whose assembly and class names are stored in the two app settings.
        /// Returns null when either setting is missing or the instance cannot be created.
        /// </summary>
        public static object TryCreateInstanceFromAppSettings(string assemblyNameKey, string classNameKey)
        {
            string assemblyName = ConfigurationManager.AppSettings[assemblyNameKey];
            string className = ConfigurationManager.AppSettings[classNameKey];
            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className))
                return null;

            return TryCreateInstance(assemblyName, className);
        }

        /// <summary>
        /// Creates a delegate of type T for the named static method, public or not, of the named class.
        /// Throws when the assembly, the class or a method that fits T cannot be found.
        /// </summary>
        public static T CreateDelegate<T>(string assemblyName, string className, string methodName) where T : class
        {
            Type type = Assembly.Load(assemblyName).GetType(className, true);
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                throw new MissingMethodException(className, methodName);

            return (T)(object)Delegate.CreateDelegate(typeof(T), method);
        }

        /// <summary>
        /// Creates a delegate of type T for the static method whose assembly, class and method names
        /// are stored in the three app settings. Returns null when a setting is missing or the delegate
        /// cannot be created.
        /// </summary>
        public static T TryCreateDelegateFromAppSettings<T>(string assemblyNameKey, string classNameKey, string methodNameKey) where T : class
        {
            string assemblyName = ConfigurationManager.AppSettings[assemblyNameKey];
            string className = ConfigurationManager.AppSettings[classNameKey];
            string methodName = ConfigurationManager.AppSettings[methodNameKey];
            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className) || string.IsNullOrEmpty(methodName))
                return null;

            try
            {
                return CreateDelegate<T>(assemblyName, className, methodName);
            }
            catch
            {
                return null;
            }
        }

        #endregion -- Instances and delegates --

        #region -- Members --

        /// <summary>
        /// Returns the value of the object's named public property, or null when it has no such property.
        /// </summary>
        public static object GetPublicPropertyValue(object obj, string propertyName)
        {
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            return (property != null) ? property.GetValue(obj, null) : null;
        }

        /// <summary>
        /// Finds the object's instance field or property of the given name, public or not, declared
        /// by its class or a base class. A field is looked for first.
        /// </summary>
        /// <returns>True when a field (returned in field) or a property (returned in property) was found.</returns>
        public static bool FindMember(object obj, string memberName, out FieldInfo field, out PropertyInfo property)
        {
            field = null;
            property = null;
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                field = type.GetField(memberName, InstanceMembers);
                if (field != null)
                    return true;
                property = type.GetProperty(memberName, InstanceMembers);
                if (property != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the path of field and property names from the object and sets the member that the
        /// last name denotes. For example the path {"Grid", "PageSize"} sets obj.Grid.PageSize.
        /// </summary>
        /// <param name="obj">Object where the path starts.</param>
        /// <param name="path">Names of the fields or properties, public or not.</param>
        /// <param name="value">New value.</param>
        /// <param name="convertValue">Whether a value of another type is converted to the member's type, e.g. "5" to an int or "Left" to an enum.</param>
        /// <returns>False when a member on the path is missing or null, or the value cannot be set; no exception is thrown.</returns>
        public static bool TrySetValueAtPath(object obj, string[] path, object value, bool convertValue)
        {
            try
            {
                FieldInfo field;
                PropertyInfo property;
                object target = obj;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    if (target == null || !FindMember(target, path[i], out field, out property))
                        return false;
                    target = (field != null) ? field.GetValue(target) : property.GetValue(target, null);
                }

                if (target == null || !FindMember(target, path[path.Length - 1], out field, out property))
                    return false;
                if (field != null)
                    field.SetValue(target, convertValue ? ChangeType(value, field.FieldType) : value);
                else
                    property.SetValue(target, convertValue ? ChangeType(value, property.PropertyType) : value, null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the object's named public property.
        /// </summary>
        /// <param name="obj">Object whose property is set.</param>
        /// <param name="propertyName">Name of the public property.</param>
        /// <param name="value">New value.</param>
        /// <param name="convertValue">Whether a value of another type is converted to the property's type, e.g. "5" to an int or "Left" to an enum.</param>
        /// <returns>False when the property is missing or read-only, or the value cannot be set; no exception is thrown.</returns>
        public static bool TrySetPropertyValue(object obj, string propertyName, object value, bool convertValue)
        {
            try
            {
                PropertyInfo property = obj.GetType().GetProperty(propertyName);
                if (property == null || !property.CanWrite)
                    return false;

                property.SetValue(obj, convertValue ? ChangeType(value, property.PropertyType) : value, null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static object ChangeType(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;

            Type targetType = Nullable.GetUnderlyingType(type) ?? type;
            if (targetType.IsEnum)
            {
                return (value is string)
                    ? Enum.Parse(targetType, (string)value, true)
                    : Enum.ToObject(targetType, value);
            }
            return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }

        #endregion -- Members --

        #region -- Methods --

        /// <summary>
        /// Invokes the object's named instance method, public or not, whose parameters fit the arguments.
        /// </summary>
        /// <returns>The method's return value; null for a void method.</returns>
        /// <exception cref="TargetInvocationException">The method threw; the exception it threw is the inner exception.</exception>
        public static object InvokeMethod(object obj, string methodName, object[] args, Predicate<MethodInfo> mayInvoke = null)
        {
            MethodInfo method = FindMethod(obj.GetType(), InstanceMembers, methodName, args, false, mayInvoke);
            return method.Invoke(obj, args);
        }

        /// <summary>
        /// Invokes the type's named static method, public or not, whose parameters fit the arguments.
        /// </summary>
        /// <returns>The method's return value; null for a void method.</returns>
        /// <exception cref="TargetInvocationException">The method threw; the exception it threw is the inner exception.</exception>
        public static object InvokeStaticMethod(Type type, string methodName, object[] args, Predicate<MethodInfo> mayInvoke = null)
        {
            MethodInfo method = FindMethod(type, StaticMembers, methodName, args, false, mayInvoke);
            return method.Invoke(null, args);
        }

        /// <summary>
        /// Invokes the object's named generic instance method, public or not. The type arguments are
        /// inferred from the run-time types of the arguments.
        /// </summary>
        /// <returns>The method's return value; null for a void method.</returns>
        /// <exception cref="TargetInvocationException">The method threw; the exception it threw is the inner exception.</exception>
        public static object InvokeGenericMethod(object obj, string methodName, object[] args, Predicate<MethodInfo> mayInvoke = null)
        {
            MethodInfo method = FindMethod(obj.GetType(), InstanceMembers, methodName, args, true, mayInvoke);
            return method.Invoke(obj, args);
        }

        /// <summary>
        /// Invokes the type's named generic static method, public or not. The type arguments are
        /// inferred from the run-time types of the arguments.
        /// </summary>
        /// <returns>The method's return value; null for a void method.</returns>
        /// <exception cref="TargetInvocationException">The method threw; the exception it threw is the inner exception.</exception>
        public static object InvokeGenericStaticMethod(Type type, string methodName, object[] args, Predicate<MethodInfo> mayInvoke = null)
        {
            MethodInfo method = FindMethod(type, StaticMembers, methodName, args, true, mayInvoke);
            return method.Invoke(null, args);
        }

        /// <summary>
        /// Returns the first method of the type or a base type with the name, as many parameters as
        /// there are arguments, and parameter types that accept the arguments, skipping those that
        /// mayInvoke, when given, refuses. A generic method is
        /// returned closed over the type arguments inferred from the arguments.
        /// </summary>
        private static MethodInfo FindMethod(Type type, BindingFlags flags, string methodName, object[] args, bool generic, Predicate<MethodInfo> mayInvoke)
        {
            args = args ?? new object[0];
            for (Type declaringType = type; declaringType != null; declaringType = declaringType.BaseType)
            {
                foreach (MethodInfo candidate in declaringType.GetMethods(flags))
                {
                    if (candidate.Name != methodName || candidate.IsGenericMethodDefinition != generic || (mayInvoke != null && !mayInvoke(candidate)))
                        continue;

                    MethodInfo method = candidate;
                    if (generic)
                    {
                        Type[] typeArguments = InferTypeArguments(candidate, args);
                        if (typeArguments == null)
                            continue;
                        try
                        {
                            method = candidate.MakeGenericMethod(typeArguments);
                        }
                        catch (ArgumentException)
                        {
                            // The inferred types break a constraint of the method.
                            continue;
                        }
                    }

                    if (AcceptsArguments(method.GetParameters(), args))
                        return method;
                }
            }
            throw new MissingMethodException(type.FullName, methodName);
        }

        private static bool AcceptsArguments(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
                return false;

            for (int i = 0; i < parameters.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType;
                if (parameterType.IsByRef)
                    parameterType = parameterType.GetElementType();

                if (args[i] == null)
                {
                    if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
                        return false;
                }
                else if (!parameterType.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Infers the method's type arguments from the run-time types of the arguments, or returns
        /// null when the argument count differs or a type argument cannot be inferred.
        /// </summary>
        private static Type[] InferTypeArguments(MethodInfo genericMethod, object[] args)
        {
            ParameterInfo[] parameters = genericMethod.GetParameters();
            if (parameters.Length != args.Length)
                return null;

            Dictionary<Type, Type> inferred = new Dictionary<Type, Type>();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (args[i] != null)
                    Infer(parameters[i].ParameterType, args[i].GetType(), inferred);
            }

            Type[] typeParameters = genericMethod.GetGenericArguments();
            Type[] result = new Type[typeParameters.Length];
            for (int i = 0; i < typeParameters.Length; i++)
            {
                if (!inferred.TryGetValue(typeParameters[i], out result[i]))
                    return null;
            }
            return result;
        }

        /// <summary>
        /// Matches a parameter type that mentions type parameters against an argument type, e.g.
        /// T[] against int[] gives T = int, and IList&lt;T&gt; against List&lt;string&gt; gives T = string.
        /// </summary>
        private static void Infer(Type parameterType, Type argumentType, Dictionary<Type, Type> inferred)
        {
            if (parameterType.IsByRef)
                parameterType = parameterType.GetElementType();

            if (parameterType.IsGenericParameter)
            {
                if (!inferred.ContainsKey(parameterType))
                    inferred.Add(parameterType, argumentType);
            }
            else if (parameterType.IsArray)
            {
                if (argumentType.IsArray)
                    Infer(parameterType.GetElementType(), argumentType.GetElementType(), inferred);
            }
            else if (parameterType.IsGenericType && parameterType.ContainsGenericParameters)
            {
                Type definition = parameterType.GetGenericTypeDefinition();
                List<Type> candidates = new List<Type>(argumentType.GetInterfaces());
                for (Type type = argumentType; type != null; type = type.BaseType)
                    candidates.Add(type);

                foreach (Type candidate in candidates)
                {
                    if (candidate.IsGenericType && candidate.GetGenericTypeDefinition() == definition)
                    {
                        Type[] parameterTypeArguments = parameterType.GetGenericArguments();
                        Type[] argumentTypeArguments = candidate.GetGenericArguments();
                        for (int i = 0; i < parameterTypeArguments.Length; i++)
                            Infer(parameterTypeArguments[i], argumentTypeArguments[i], inferred);
                        return;
                    }
                }
            }
        }

        #endregion -- Methods --
    }
}
