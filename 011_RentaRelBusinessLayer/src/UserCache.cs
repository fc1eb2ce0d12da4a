using System;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;

using RentaRel.Core;
using System.Configuration;

namespace RentaRel.BusinessLayer
{
   /// <summary>
   /// Provides caching based on user id and actor.
   /// </summary>
   /// 
   /// <remarks>
   /// <para>
   /// <c> UserCache </c> is using global cache internally (<see cref="GlobalCache"/>).
   /// </para>
   /// 
   /// <para>
   /// To enable remote cache work through .NET Remoting framework you need to configure 
   /// RentaRel.KnownTypes application settings value in the application configuration file
   /// (for Windows application it is usually <c> App.config </c>).      
   /// You also need to configure RentaRel.ProxyMap and RentaRel.ProxyUrl appliation settings values,
   /// again, since remote caching depends on RentaRel.Remoting library.
   /// </para>
   /// </remarks>
   /// 
   /// <see cref="GlobalCache"/>
   public static class UserCache
   {
      
      /// <summary>
      /// Absolute expiration in minutes used internally.
      /// </summary>
      private static int defaultAbsoluteExpirationInMinutes = 60; // 1 hour

      /// <summary>
      /// The system caches data on a server basis.
      /// </summary>
      private static ICacheManager cache;

      /// <summary>
      /// Disables caching through RentaRel.BusinessLayer.UserCache.CachingDisabled application setting.
      /// </summary>
      /// 
      /// <remarks>
      /// When this variable is set to true then no caching is performed at all, all items added 
      /// to cache are immediately discarded and thus not retrievd through <see cref="M:GetData"/> and
      /// <see cref="M:Contains"/> methods.<br/>
      /// 
      /// Default value is false. You can change the default value through RentaRel.BusinessLayer.UserCache.CachingDisabled
      /// application setting, for better runtime performance set it to true.
      /// </remarks>
      public static readonly bool CachingDisabled = NumberParser.IsTrue(
         System.Configuration.ConfigurationManager.AppSettings["RentaRel.BusinessLayer.UserCache.CachingDisabled"]);

      /// <summary>
      /// Initializes static member.
      /// </summary>
      static UserCache()
      {
         // This fails if the default Enterprise Library cache manager is not configured. A failure
         // in the static constructor makes every later use of UserCache throw
         // TypeInitializationException.
         cache = CacheFactory.GetCacheManager();

         // CachingDisabled is a static readonly field, so it is read from configuration once,
         // before this body runs. Later changes to app settings are not picked up.
         int? absolute = NumberParser.ParseInt(
            System.Configuration.ConfigurationManager.AppSettings["RentaRel.BusinessLayer.UserCache.DefaultAbsoluteExpirationInMinutes"]);
         // Only a parsable value above zero replaces the 60-minute default. For example, "15"
         // gives 15, while "0", "-5", a missing key or "abc" keep 60.
         if (absolute != null && absolute.Value > 0)
            defaultAbsoluteExpirationInMinutes = absolute.Value;
      }

      /// <summary>
      /// Gets or sets default absolute expiration period for caching data stored through <see cref="M:SetData"/> method.
      /// </summary>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown when value less than 1 is assigned to this property.
      /// Default aboslute expiration must be at least 1 minute.
      /// </exception>
      /// 
      /// <see cref="M:SetData"/>
      public static int DefaultAbsoluteExpirationInMinutes
      {
         get
         {
            return defaultAbsoluteExpirationInMinutes;
         }
         set
         {
            // This is the same lower bound the static constructor applies. The new value affects
            // only later SetData calls that use the default; items already stored keep their
            // expiration.
            if (value < 1)
               throw new System.ArgumentException("value", "Default absolute expiration may not be less than 1 minute.");

            defaultAbsoluteExpirationInMinutes = value;
         }
      }

      /// <summary>
      /// Creates the key to store value under in cache. 
      /// </summary>
      /// 
      /// <remarks>
      /// The key is a string pattern leading with UserCache_ string and actor id followed by specified key param.
      /// This way the key is unique for application context and each actor has its unique key space.
      /// </remarks>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown if key is a null reference or empty string.
      /// </exception>
      private static string CreateKey(IActor actor, string key)
      {
         if (actor == null)
            throw new System.ArgumentNullException("actor", "Actor is required.");

         if (string.IsNullOrEmpty(key))
            throw new System.ArgumentException("key", "Null reference or empty string is not a valid key value.");

         // For an actor with Id 42 and key "Prefs", this gives "UserCache_42_Prefs". The prefix
         // keeps user entries apart from other entries in the shared cache manager.
         return "UserCache_" + actor.Id + "_" + key;
      }

      /// <summary>
      /// Gets cache category based on specified user actor.
      /// </summary>
      /// 
      /// <returns>
      /// Cache category based on specified user actor. 
      /// </returns>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      private static string GetCategory(IActor actor)
      {
         if (actor == null)
            throw new System.ArgumentNullException("actor", "Actor is required.");

         // The category is the key prefix without the trailing separator, for example
         // "UserCache_42". Flush relies on every item stored for the actor being registered under
         // this category.
         return "UserCache_" + actor.Id;
      } 


      /// <summary>
      /// Gets user data from cache based on the actor and key value. 
      /// </summary>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown if key is a null reference or empty string.
      /// </exception>
      public static object GetData(IActor actor, string key)
      {
         // The actor and the key are validated before the lookup. A missing or expired item comes
         // back as null.
         return cache.GetData(CreateKey(actor, key));
      }

      /// <summary>
      /// Stores data to cache using the constant absolute duration (see <see cref="DefaultAbsoluteExpirationInMinutes"/>)
      /// before the data gets expired.
      /// </summary>
      /// 
      /// <remarks>
      /// <para>
      /// The <paramref name="key"/> is a client application specific key under which the <paramref name="value"/>
      /// will be stored to cache. 
      /// </para>
      /// <para>
      /// The <paramref name="value"/> is not compared to reference of any already stored object with the same key.
      /// If such object exists its value is just overwritten.
      /// </para>
      /// <par>
      /// The <paramref name="actor"/> is a user object. The defined data (from <paramref name="key"/> 
      /// and <paramref name="value"/> parameter values) will be tied to specific 
      /// user ID (the real user account that's connected to the user actor object).
      /// </par>
      /// </remarks>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown if key is a null reference or empty string.
      /// </exception>
      /// 
      /// <see cref="M:SetData(IActor,System.String,System.Object,System.Int32,System.Boolean)"/>
      public static void SetData(IActor actor, string key, object value, params string[] globalCategories)
      {
         // This uses the default at the moment of the call, with absolute (not sliding)
         // expiration.
         SetData(actor, key, value, defaultAbsoluteExpirationInMinutes, false, globalCategories);
      }

      /// <summary>
      /// Stores data to cache using the specified expiration duration and type of expiration duration 
      /// (absolute or sliding) before the data gets expired.
      /// </summary>
      /// 
      /// <remarks>
      /// <para>
      /// The <paramref name="key"/> is a client application specific key under which the <paramref name="value"/>
      /// will be stored to cache. 
      /// </para>
      /// 
      /// <para>
      /// The <paramref name="value"/> is not compared to reference of any already stored object with the same key.
      /// If such object exists its value is just overwritten.
      /// </para>
      /// 
      /// <para>
      /// The <paramref name="actor"/> is a user object. The defined data (from <paramref name="key"/> 
      /// and <paramref name="value"/> parameter values) will be tied to specific 
      /// user ID (the real user account that's connected to the user actor object).
      /// </para>
      /// 
      /// <para>
      /// Expiration <paramref name="minutes"/> may not be less than 1 minute.
      /// </para>
      /// 
      /// <para>
      /// The <paramref name="sliding"/> parameter determines whether the expiration should be sliding.
      /// For <c> true </c> value the sliding expiration will be used - the item is removed after
      /// a period of entitled time of inactivity, measured in minutes.
      /// For <c> false </c> value the absolute expiration will be used - the data is removed after 
      /// specified period of time. In this case the <paramref name="minutes"/> parameter is interpreted
      /// as absolute expiration minutes.
      /// </para>
      /// 
      /// <para>
      /// Sliding expiration is comprehensively described in corresponding topic in
      /// Microsoft Enterprise Library Help.
      /// </para>
      /// </remarks>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown if expiration <paramref name="minutes"/> parameter value argument is less than 1,
      /// or key is a null reference or empty string.
      /// </exception>
      /// 
      /// <see cref="SlidingTime"/>
      /// <see cref="AbsoluteTime"/>
      public static void SetData(IActor actor, string key, object value, int minutes, bool sliding, 
         params string[] globalCategories)
      {
         // When caching is disabled, this returns before any argument is validated. A null actor,
         // an empty key or zero minutes throw nothing, and nothing is stored.
         if (CachingDisabled)
            return;
         
         if (minutes < 1)
            throw new System.ArgumentException("minutes", "Expiration period may not be less than 1 minute.");

         ICacheItemExpiration expiration;

         // Minutes go through TimeSpan, so values above 59 roll into hours. For example, 90 gives
         // 1 hour 30 minutes.
         if (sliding)
            expiration = new SlidingTime(new TimeSpan(0, minutes, 0));
         else
            expiration = new AbsoluteTime(new TimeSpan(0, minutes, 0));

         // The actor's own category is always added to the caller's categories. After this step
         // the array has at least one entry, so the refresh action below is always created. A null
         // actor throws here, before CreateKey runs.
         if (ArrayUtil.IsNullOrEmpty(globalCategories))
            globalCategories = new string[] { GetCategory(actor) };
         else
            globalCategories = ArrayUtil.Union<string>(new string[][] { new string[] { GetCategory(actor) }, globalCategories });

         // GlobalCache keeps all categories in its own specific category defined by GlobalCache.CategoriesContainer.
         // If any seperate category is no longer used, then it is removed from cache. 
         // It is for internal cache management reason only, so that no unneccessary entry
         // (which does not hold any categorized cached items) in categories cache is kept.
         ICacheItemRefreshAction refreshAction = 
            (globalCategories.Length > 0) ? new GlobalCache.RemoveScavengedItemFromGlobalCategories() : null;

         string itemKey = CreateKey(actor, key);
         // Adding under an existing key replaces the earlier item, whatever its expiration was.
         cache.Add(itemKey, value, CacheItemPriority.Normal, refreshAction, expiration);

         // The item must be registered under the actor's category, or Flush(actor) will not remove
         // it. Items stored through other paths are not flushed by the actor's category.
         GlobalCache.CategorizeItem(itemKey, globalCategories);
      }

      /// <summary>
      /// Removes user data under specified user actor within specified key from cache.
      /// </summary>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown if key is a null reference or empty string.
      /// </exception>
      public static void Remove(IActor actor, string key)
      {
         // This removes only the entry for this actor. The same key stored for other actors is
         // untouched.
         string itemKey = CreateKey(actor, key);
         cache.Remove(itemKey);
      }

      /// <summary>
      /// Checks whether user data under specified user actor within specified key is cached refers to a non-null reference.
      /// </summary>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      /// 
      /// <exception cref="System.ArgumentException">
      /// Thrown if key is a null reference or empty string.
      /// </exception>
      public static bool Contains(IActor actor, string key)
      {
         // A cached null value and a missing item both give false. With CachingDisabled this is
         // always false for items stored through SetData, since nothing is ever stored.
         object data = GetData(actor, key);
         return (data != null);
      }

      /// <summary>
      /// Removes all user data under specified user actor from cache.
      /// </summary>
      /// 
      /// <exception cref="System.ArgumentNullException">
      /// Thrown if actor is a null reference.
      /// </exception>
      public static void Flush(IActor actor)
      {
         // GlobalCache keeps all categories in its own specific category defined by GlobalCache.CategoriesContainer.
         // If any seperate category is no longer used, then it is removed from cache. 
         // It is for internal cache management reason only, so that no unneccessary entry
         // (which does not hold any categorized cached items) in categories cache is kept.
         string category = GetCategory(actor);
         // This removes only items registered under the actor's category through GlobalCache.
         GlobalCache.RemoveCategory(category);
      }


      /// <summary>
      /// The local flush always runs first. The remote flush is attempted only when requested and
      /// remoting is active.
      /// </summary>
      public static void Flush(IActor actor, bool flushCacheInRemoteDomain)
      {
         // GlobalCache keeps all categories in its own specific category defined by GlobalCache.CategoriesContainer.
         // If any seperate category is no longer used, then it is removed from cache. 
         // It is for internal cache management reason only, so that no unneccessary entry
         // (which does not hold any categorized cached items) in categories cache is kept.
         string category = GetCategory(actor);
         GlobalCache.RemoveCategory(category);

         if (!flushCacheInRemoteDomain)
            return;

         // When remoting is not implemented, only the local flush takes effect.
         bool inRemoteDomain = RpcHelper.MethodRemoter.ImplementsRemoting;
         if (inRemoteDomain)
            RpcHelper.InvokeStaticMethod(typeof(GlobalCache), "RemoveCategory", new object[] { category });
      }
   }
}
