/*
 * Lazily builds and caches a settings model from configuration reads, and rebuilds it whenever the
 * entity monitor reports changes to that model type. The first load subscribes the instance with
 * ApplicationComponent, and Dispose removes the subscription. Loading runs under a lock. A missing
 * or empty status list falls back to a fixed default set, and both lists are copied into new List
 * instances.
 */
using Torsalin.Common.Notification;
using Torsalin.UI.Adjustment.Controls;
using System;
using System.Collections.Generic;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Кеширование регламентных настроек Хкседа.
    /// </summary>
    public class XceedSettingsAdjustmentCache : IXceedSettingsAdjustmentCache, IEntityMonitorSubscriber<XceedSettingsAdjustmentModel>, IDisposable
    {
        /// <summary>
        /// Set by the first Dispose call, so later calls do nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Регламентные настройки Хкседа.
        /// </summary>
        private XceedSettingsAdjustmentModel xceedSettingsAdjustment;

        /// <summary>
        /// Объект используемый для блокировки потоков.
        /// </summary>
        private readonly object syncObject;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="XceedSettingsAdjustmentCache" />.
        /// </summary>
        public XceedSettingsAdjustmentCache()
        {
            this.syncObject = new object();
        }

        /// <summary>
        /// Возвращает регламентные настройки Хкседа.
        /// </summary>
        public XceedSettingsAdjustmentModel GetXceedSettings()
        {
            // This null check runs outside the lock, so two threads may both load. Each load
            // replaces the cached model, and the check inside the lock keeps the second load from
            // subscribing again.
            if (this.xceedSettingsAdjustment == null)
            {
                this.LoadXceedSettings();
            }

            return this.xceedSettingsAdjustment;
        }

        /// <summary>
        /// Уведомляет подписчиков об изменениях сущности.
        /// </summary>
        /// <param name="monitorEvent">Произошедшее событие.</param>
        /// <param name="entities">Сущности, доступные по подпискам.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<XceedSettingsAdjustmentModel> entities)
        {
            // Ignores the event kind and the passed entities, and re-reads the configuration in
            // full.
            this.LoadXceedSettings();
        }

        /// <summary>
        /// Освобождает ресурсы занятые объектом.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Освобождает ресурсы занятые объектом.
        /// </summary>
        /// <param name="disposing">Признак нужно ли освобождать ресурсы объекта.</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Runs only through an explicit Dispose call.
                    ApplicationComponent.Instance.UnSubcribe<XceedSettingsAdjustmentModel>(this);
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Загружает регламентные настройки Хкседа.
        /// </summary>
        private void LoadXceedSettings()
        {
            lock (this.syncObject)
            {
                // Only the first load subscribes. Loads triggered by Notify find the field already
                // set and skip this step.
                if (this.xceedSettingsAdjustment == null)
                {
                    ApplicationComponent.Instance.Subcribe<XceedSettingsAdjustmentModel>(null, this);
                }

                var setting = AdjustmentAodbCongifu.GetXceedSettings();
                var statusAdjustmentArray = AdjustmentAodbCongifu.GetStatusAdjustmentArray();
                var xceedColorSetting = AdjustmentAodbCongifu.GetXceedColorSetting();
                // Five statuses that serve as the fallback for both the filter list and the
                // rollback list.
                var xceedStatusDefault = new List<StatusAdjustment>
                    {
                        StatusAdjustment.WaitApprove,
                        StatusAdjustment.ExpectDateOfInclude,
                        StatusAdjustment.ExpectDateOfExclude,
                        StatusAdjustment.ExpectApplyOuter,
                        StatusAdjustment.Depricated
                    };
                // For example, an empty FilterStatusAdjustment gives the five defaults, while a
                // rollback list of two statuses is kept as it is.
                var settingStatus = setting.FilterStatusAdjustment == null || setting.FilterStatusAdjustment.Count == 0 ?
                    xceedStatusDefault :
                    setting.FilterStatusAdjustment;
                var rollbackXceedStatus = setting.RollbackButtonXceedStatusAdjustment == null || setting.RollbackButtonXceedStatusAdjustment.Count == 0 ?
                    xceedStatusDefault :
                    setting.RollbackButtonXceedStatusAdjustment;

                // The model is replaced with a single reference assignment, so callers that
                // already hold the old model keep it unchanged. Copying the lists keeps the two
                // properties from sharing the default list.
                this.xceedSettingsAdjustment = new XceedSettingsAdjustmentModel()
                {
                    FilterStatusAdjustment = new List<StatusAdjustment>(settingStatus),
                    RollbackButtonXceedStatusAdjustment = new List<StatusAdjustment>(rollbackXceedStatus),
                    StatusAdjustment = statusAdjustmentArray,
                    XceedColorSetting = xceedColorSetting,
                    XceedTreeColumnSettings = setting.XceedTreeColumnSettings
                };
            }
        }
    }
}
