using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;
using System.Linq;
using Priravo.Calculation;
using System.Windows.Controls;

using Torsalin.UI.Adjustment;
using Torsalin.UI.Controls;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Forms;
using Application = System.Windows.Application;





using Torsalin.Common.Notification;
using Priravo.Common.ViewModel;

using Torsalin.GenUI.Controls;


using System.Data;
using System.Data.Entity;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Interaction logic for FireCard.xaml
    /// </summary>
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>,
        IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        private void AddRemoveError(bool add, string err)
        {
            // When DataContext is not a DataForFire, both branches leave the error list untouched.
            var dataContext = this.DataContext as Model.DataForFire;
            if (add)
            {
                //Добавить ошибку, если ее там нет
                if (dataContext != null && !dataContext.ErrorList.Contains(err))
                    dataContext.ErrorList.Add(err);
            }
            else
            {
                //Убрать ошибку, если она была
                if (dataContext != null && dataContext.ErrorList.Contains(err))
                    dataContext.ErrorList.Remove(err);
            }
        }
        /// <summary>
        /// Проверка площадей на то, что общая площадь не нулевая
        /// 
        /// Если все площади равны нулю (или меньше), то фиксируется ошибка
        /// </summary>
        private bool CheckSumSquaries(Dinamika currentDynamic)
        {
            bool hasError = false;
            // Each field listed in listSquareSumFields is read as a decimal from the entry.
            var squares=listSquareSumFields.Select(square => GetPropertyValue<decimal>(currentDynamic, square));
            // All returns true on an empty sequence, so an empty field list always records the
            // zero-area error.
            if(squares.All(value=> value <= 0))
            {
                hasError = true;
                AddErrorInCollection(currentDynamic.id, "SumSquare", "Общая площадь лесного пожара не может быть нулевой.",
                    CardTypeErrorEnum.CurrentSquareWrong);
            }
            else
                DeleteErrorFromCollection(currentDynamic.id, "SumSquare", CardTypeErrorEnum.CurrentSquareWrong);
            return hasError;
        }
        /// <summary>
        /// Проверка даты динамики: дата и время не должны совпадать с предыдущими динамиками,
        /// а дата первой динамики не может быть больше текущей
        /// </summary>
        private bool CheckDateDinamycs(Dinamika currentDynamic)
        {
            var dynamics = srcFire.Dinamika.Where(y => y.tDateTime <= currentDynamic.tDateTime).OrderBy(x=>x.tDateTime).ToList();
            // The first entry is decided among entries at or before the current one, so any
            // earlier entry makes this false.
            bool isFirst = dynamics.IndexOf(currentDynamic) == 0;
            // The current entry is removed so it is not compared with itself.
            dynamics.Remove(currentDynamic);

            bool hasError = false;

            foreach (var dinamika in dynamics)
            {
                // Times are compared to the minute, so two entries differing only in seconds count
                // as duplicates.
                if (dinamika.tDateTime.ToString("yyyy-MM-dd HH:mm") == currentDynamic.tDateTime.ToString("yyyy-MM-dd HH:mm"))
                {
                    hasError = true;
                }
            }
            if (hasError)
            {
                AddErrorInCollection(currentDynamic.id, "tDateTime",
                    "Недопустимо создание динамик с одинаковой датой и временем", CardTypeErrorEnum.CurrentWrong);
            }
            else
            {
                // The future-date rule is checked only when there is no duplicate, and its error
                // reuses the same field key and error type.
                if (isFirst && currentDynamic.tDateTime > DateTime.Now)
                {
                    AddErrorInCollection(currentDynamic.id, "tDateTime",
                        "Дата/время первой динамики не может быть больше текущей даты и времени",
                        CardTypeErrorEnum.CurrentWrong);
                    // Returning here skips the delete branch, so the future-date error stays until
                    // the date is corrected.
                    return true;
                }
                else
                    DeleteErrorFromCollection(currentDynamic.id, "tDateTime", CardTypeErrorEnum.CurrentWrong);
            }
            return hasError;
        }

        /// <summary>
        /// Проверка на "Возоновлено" - среди предыдущих динамик должно быть "Ликвидировано"
        /// 
        /// Работает через проверку последней динамики. Если возобновлен, то предыдущий выбранный код должен быть ликвидацией
        /// </summary>
        private bool CheckStateDinamycs(Dinamika currentDynamic)
        {
            // Entries with the same timestamp as the current one stay in the list, so after
            // removal one of them can become the previous entry.
            var dinamycs=srcFire.Dinamika.Where(y => y.tDateTime <= currentDynamic.tDateTime).OrderBy(x => x.tDateTime)
                .ToList();
            dinamycs.Remove(currentDynamic);
            // The list is already ascending, so this picks the latest remaining entry at or before
            // the current timestamp.
            var lastDynamic = dinamycs.OrderByDescending(t => t.tDateTime).FirstOrDefault();
            bool hasError = false;
            if (currentDynamic.kod == 6) //Если в данной динамике состояние - возоновлен
            {
                // A resumed state with no earlier entry is an error, because there is nothing that
                // could have been extinguished.
                if(lastDynamic == null || lastDynamic.kod!=7)//Если прошлая динамика - не ликведен
                    hasError = true;//Вывести ошибку
            }
            if (hasError)
                AddErrorInCollection(currentDynamic.id,"renewCode",
                    "Пожар не может быть в состоянии \"Возобновлен\", поскольку он не был ранее \"Ликвидирован\".",
                    CardTypeErrorEnum.CurrentWrong);
            else
                DeleteErrorFromCollection(currentDynamic.id, "renewCode", CardTypeErrorEnum.CurrentWrong);
            return hasError;
        }
        
        /// <summary>
        /// Валидация динамики
        /// </summary>
        private bool CheckNewDynamic(Dinamika dynam)
        {
            try
            {
                #region Проверка поля кромка (forestarborder)

                //Если состояние лок или лик - нулевое значение
                if ((dynam.kod == 5 || dynam.kod == 7) && dynam.FireBorderLength > default(decimal))
                {
                    AddErrorInCollection(dynam.id, "FireBorderLength",
                        "Значение поля \"Кромка\" должно быть нулевым для состояния локализации или ликвидации.",
                        CardTypeErrorEnum.CurrentWrong);
                    // Returning false here skips the area, date and state checks for this entry.
                    return false;
                }

                //если состояние не ликв и не лок - значение не равно 0
                if (!(dynam.kod == 5 || dynam.kod == 7) && 
                    (dynam.FireBorderLength == default(decimal) || dynam.FireBorderLength==null))
                {
                    //проверка площади пожара - если она больше граничной - говорим, что значение должно быть не нулевым
                    if (IsBigFireBySquare())
                    {
                        AddErrorInCollection(dynam.id, "FireBorderLength",
                            "Значение поля \"Кромка\" не должно быть нулевым для крупного лесного пожара.",
                            CardTypeErrorEnum.CurrentWrong);
                        return false;
                    }
                    else
                    {
                        DeleteErrorFromCollection(dynam.id, "FireBorderLength", CardTypeErrorEnum.CurrentWrong);
                    }
                }
                else
                {
                    DeleteErrorFromCollection(dynam.id, "FireBorderLength", CardTypeErrorEnum.CurrentWrong);
                }
                #endregion
               
                // The area check result is not used in the return value; it only updates the error
                // collection.
                CheckSumSquaries(dynam);
                bool hasErrorDate = CheckDateDinamycs(dynam);
                bool hasErrorState = CheckStateDinamycs(dynam);

                CheckCurrentDynamicFields("Exported");
                NotifyPropertyChanged("WrongDynamics");

                // The result is true only when neither the date check nor the state check reports an
                // error; the area check does not affect it.
                return !hasErrorDate && !hasErrorState;
            }
            catch (Torsalin.Exceptions.UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
