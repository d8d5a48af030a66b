/*
 * Shows one form 28 record as a card page. Initialize binds the passed Form28Decorator as the
 * DataContext and builds the page title from its Territory and dDate. GetPageTitle returns that
 * title, and IsSameData compares an incoming object with the bound record by id. Errors while
 * filling the card are logged, not thrown.
 */
using System;
using Priravo.Controls.Model;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.IsdmControls
{
    /// <summary>
    /// Интерфейсный элемент [карточка записи '1-ФИРИКС (Рослесхоз)']
    /// </summary>
    public partial class Form28XCard
    {

        #region Поля

        /// <summary>
        /// запись данных ФПС ИСМ
        /// </summary>
        Form28Decorator avia21;

        private string title;

        #endregion Поля


        #region Конструктор

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Form28XCard()
        {
            InitializeComponent();
        }

        #endregion Конструктор


        #region Методы (public)

        /// <summary>
        /// Загрузка данных
        /// </summary>
        public override void Initialize(object data)
        {
            try
            {
                // An argument that is not a Form28Decorator yields null here; the DataContext is
                // then cleared, while title keeps any value set by an earlier call.
                avia21 = data as Form28Decorator;
                
                if (avia21 != null)
                {
                    // For example, a Territory of X and a date D give the title "X от D".
                    title = avia21.Territory + " от " + avia21.dDate;
                }

                DataContext = avia21;
            }
            catch (ClientContextException cex)
            {
                RC.Get<ILog>().Error(@"Ошибка заполнения карточки записи формы 28", cex);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(@"Ошибка заполнения карточки записи формы 28", ex);
            }
        }

        /// <summary>
        /// Проверка того, что пришедшие данные аналогичны текущим
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (data == null)
            {
                return false;
            }

            var firix = data as Form28Decorator;
            if (firix == null)
            {
                return false;
            }

            var current = DataContext as Form28Decorator;
            // A card with no bound record, or with a record whose id is null, never matches, so
            // any incoming record counts as different.
            if (current == null

                || current.id == null)
            {
                return false;
            }

            if (current.id == firix.id)

            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Получение заголовка
        /// </summary>
        public override string GetPageTitle()
        {
            return title;
        }

        #endregion Методы (public)
    }
}
