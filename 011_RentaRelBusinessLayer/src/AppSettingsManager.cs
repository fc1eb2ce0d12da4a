using System;
using System.Collections.Generic;
using System.Linq;

namespace RentaRel.BusinessLayer
{
    using RentaRel.Core;

    /// <summary>
    /// Finds and saves application settings in the AppSettings table. Only active settings
    /// (status 1) that are valid now are found.
    /// </summary>
    public sealed class AppSettingsManager : IAppSettingsManager
    {
        private const byte ActiveStatus = 1;

        /// <summary>
        /// Used by <see cref="Find(IAppSetting)"/>: global settings, and in a context also the
        /// context-free ones, which apply to every context.
        /// </summary>
        private const AppSettingsFilterOptions DefaultOptions = AppSettingsFilterOptions.IncludeGlobalSettings
            | AppSettingsFilterOptions.IncludeContextFreeSettings;

        /// <summary>
        /// Returns a new active setting, valid from now on.
        /// </summary>
        public IAppSetting NewSetting()
        {
            AppSettingsEntity setting = new AppSettingsEntity();
            setting.Status = ActiveStatus;
            setting.ValidFrom = Time.Now;
            return setting;
        }

        public IList<IAppSetting> Find(IAppSetting filter)
        {
            return Find(filter, DefaultOptions);
        }

        /// <summary>
        /// Finds the settings that match the filter's set fields; unset (null) fields match anything.
        /// Global settings come first and the actor's own after them, so that an applied list
        /// leaves the actor's value: a filter without an actor finds only global settings, one
        /// with an actor finds its settings and, with IncludeGlobalSettings, the global ones. A
        /// filter with a context finds that context and, with IncludeContextFreeSettings, the
        /// settings without a context; a filter without a context finds the context-free
        /// settings, or with IncludeContextualSettings those of any context.
        /// </summary>
        public IList<IAppSetting> Find(IAppSetting filter, AppSettingsFilterOptions options)
        {
            AppSettingsMeta meta = new AppSettingsMeta();
            SelectStatement select = new SelectStatement(meta, meta.Columns);
            SearchCondition where = select.Where;

            string actorId = (filter.ActorId != null) ? Convert.ToString(filter.ActorId) : null;
            SearchCondition actorCondition = new SearchCondition(meta.ActorId, actorId);
            if (actorId != null && (options & AppSettingsFilterOptions.IncludeGlobalSettings) != 0)
                actorCondition.Or(meta.ActorId, null);
            where.And(actorCondition);

            if (filter.Application != null)
                where.And(meta.Application, filter.Application);
            if (filter.Module != null)
                where.And(meta.Module, filter.Module);
            if (filter.Component != null)
                where.And(meta.Component, filter.Component);
            if (filter.PropertyPathString != null)
                where.And(meta.PropertyPathString, filter.PropertyPathString);

            if (filter.Context != null)
            {
                SearchCondition contextCondition = new SearchCondition(meta.Context, filter.Context);
                if ((options & AppSettingsFilterOptions.IncludeContextFreeSettings) != 0)
                    contextCondition.Or(meta.Context, null);
                where.And(contextCondition);
            }
            else if ((options & AppSettingsFilterOptions.IncludeContextualSettings) == 0)
            {
                where.And(meta.Context, null);
            }

            AddValidNowCondition(meta, where);
            select.OrderBy.Add(meta.AppSettingId);

            List<AppSettingsEntity> settings = new List<AppSettingsEntity>();
            select.FillCollection(settings, meta.NewEntityReader());
            // OrderBy is stable, so each group keeps the order of the ids.
            return settings.OrderBy(setting => setting.ActorId != null).Cast<IAppSetting>().ToList();
        }

        /// <summary>
        /// Saves the setting. A new setting whose actor, application, module, context, component
        /// and property path match a valid setting in the table updates that setting's value;
        /// otherwise it is inserted.
        /// </summary>
        public void Save(IAppSetting setting)
        {
            AppSettingsEntity entity = (AppSettingsEntity)setting;
            if (entity.EntityState == EntityState.New)
            {
                AppSettingsMeta meta = new AppSettingsMeta();
                SelectStatement select = new SelectStatement(meta, meta.Columns);
                select.Where.And(meta.ActorId, entity.ActorId);
                select.Where.And(meta.Application, entity.Application);
                select.Where.And(meta.Module, entity.Module);
                select.Where.And(meta.Context, entity.Context);
                select.Where.And(meta.Component, entity.Component);
                select.Where.And(meta.PropertyPathString, entity.PropertyPathString);
                AddValidNowCondition(meta, select.Where);
                List<AppSettingsEntity> existing = new List<AppSettingsEntity>();
                select.FillCollection(existing, meta.NewEntityReader());
                if (existing.Count > 0)
                {
                    existing[0].Value = entity.Value;
                    new EntityDAO(existing[0]).UpdateOne(meta.Value);
                    entity.AppSettingId = existing[0].AppSettingId;
                    entity.EntityState = EntityState.Synchronized;
                    return;
                }
            }
            new EntityDAO(entity).Save();
        }

        /// <summary>
        /// Active, with ValidFrom &lt;= now and ValidUntil null or later than now.
        /// </summary>
        private static void AddValidNowCondition(AppSettingsMeta meta, SearchCondition where)
        {
            DateTime now = Time.Now;
            where.And(meta.Status, ActiveStatus);
            where.And(PredicateFactory.Compare(meta.ValidFrom, "<=", now));
            SearchCondition validUntil = new SearchCondition(meta.ValidUntil, null);
            validUntil.Or(PredicateFactory.Compare(meta.ValidUntil, ">", now));
            where.And(validUntil);
        }
    }
}
