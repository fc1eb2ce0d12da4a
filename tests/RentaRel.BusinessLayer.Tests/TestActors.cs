using System;

namespace RentaRel.BusinessLayer.Tests
{
    /// <summary>
    /// Test data: the actor getter that the tests' App.config names for SettingsUtil (its default lives in
    /// RentaRel.Web), and actors with given permissions.
    /// </summary>
    public static class TestActors
    {
        public static IActor Current = new Actor(7001, "settings user");

        public static IActor GetCurrentActor()
        {
            return Current;
        }

        public static Actor WithPermissions(object id, params int[] functionIds)
        {
            Actor actor = new Actor(id, "actor " + id);
            actor.SetPermissionsForFunctions(functionIds);
            return actor;
        }
    }
}
