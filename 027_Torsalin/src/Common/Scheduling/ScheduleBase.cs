namespace Torsalin.Common.Scheduling
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  /// <summary>
  /// Базовый клас описывающий расписание запуска задач (задает параметры запуска и ограничения).
  /// </summary>
  [DataContract]
  public abstract class ScheduleBase : ISchedule, ICloneable
  {
    #region Свойства
    
    /// <summary>
    /// Kept in step with intervalSec by the Interval setter; do not assign it directly.
    /// </summary>
    protected TimeSpan interval;
    private uint intervalSec;
    /// <summary>
    /// Дата старта выполнения задачи.
    /// </summary>
    [DataMember]
    protected DateTime? startDate;
    /// <summary>
    /// Дата окончания выполнения задачи.
    /// </summary>
    [DataMember]
    protected DateTime? endDate;
    /// <summary>
    /// Время старта выполнения задачи.
    /// </summary>
    [DataMember]
    protected TimeSpan? startTime;
    /// <summary>
    /// Время окончания выполнения задачи.
    /// </summary>
    [DataMember]
    protected TimeSpan? endTime;
    /// <summary>
    /// Признак, разрешающий запуск.
    /// </summary>
    [DataMember]
    private bool active;

    /// <summary>
    /// Активна? Если не установлен, то запуск не производится
    /// </summary>
    public bool Active  { get { return active; } set { active = value; } }

    /// <summary>
    /// Дата старта задачи (не действует если поле не установлено).
    /// </summary>
    public DateTime? StartDate { get { return startDate; } set { startDate = value; } }

    /// <summary>
    /// Дата окончания задачи (не действует если поле не установлено).
    /// </summary>
    public DateTime? EndDate { get { return endDate; } set { endDate = value; } }

    /// <summary>
    /// Время когда задачи начинают запускаться
    /// </summary>
    public TimeSpan? StartTime { get { return startTime; } set { startTime = value; } }

    /// <summary>
    /// Время когда задачи перестают запускаться
    /// </summary>
    public TimeSpan? EndTime { get { return endTime; } set { endTime = value; } }
    
    /// <summary>
    /// Интервал в секундах между запусками задачи. Можно время когда задачи продолжают запускаться.
    /// </summary>
    [DataMember]
    public uint Interval {
      get { return intervalSec; }
      set
      {
        intervalSec = value;
        // The value is cast to int seconds; for example, 90 gives 00:01:30.
        interval = new TimeSpan(0, 0, 0, (int)value);
      }
    }

    /// <summary>
    /// Возвращает копию текущего объекта расписания.
    /// </summary>
    /// <returns>Возвращает копию текущего объекта расписания.</returns>
    abstract public object Clone();
    
    #endregion Свойства
    
    #region Методы

    /// <summary>
    /// Напополняет ближайшую дату запуска задачи исходя из ограничений и интервала в днях.
    /// </summary>
    /// <param name="checkDate">Дата начиная с которой проверяются ограничения.</param>
    /// <returns>Ближайшая дата запуска или null (если все даты прошли).</returns>
    abstract protected DateTime? GetNextDate(DateTime checkDate);

    /// <summary>
    /// Создает объект ежедневной задачи c одноразовым запуском во времени старта.
    /// </summary>
    public ScheduleBase() { }

    /// <summary>
    /// Создает объект расписания задачи.
    /// </summary>
    /// <param name="startDate">Дата начала выполнения (null - поле не установлено).</param>
    /// <param name="endDate">Дата окончания выполнения (null - нет окончания).</param>
    /// <param name="startTime">Время начала выполнения (null - поле не установлено).</param>
    /// <param name="endTime">Время окончания выполнения(null - нет окончания).</param>
    /// <param name="interaval">Часовой интервал(см. описание свойства).</param>
    /// <param name="active">Признак активности.</param>
    public ScheduleBase(DateTime? startDate, DateTime? endDate, TimeSpan? startTime, TimeSpan? endTime, uint interaval, bool active)
    {
      this.startDate = startDate;
      this.endDate = endDate;
      this.startTime = startTime;
      this.endTime = endTime;
      // Set through the property so both the seconds value and the TimeSpan are filled.
      Interval = interaval;
      this.active = active;
    }

    /// <summary>
    /// Создает копию объекта расписания задачи.
    /// </summary>
    /// <param name="schedule">Копируемый объекта расписания задачи.</param>
    public ScheduleBase(ScheduleBase schedule)
    {
      startDate = schedule.StartDate;
      endDate = schedule.EndDate;
      startTime = schedule.StartTime;
      endTime = schedule.EndTime;
      // Set through the property so the copy gets the TimeSpan as well as the seconds.
      Interval = schedule.Interval;
      active = schedule.Active;
    }

    /// <summary>
    /// Напополняет ближайшую дату запуска задачи исходя из ограничений.
    /// Если установлен интервал в минут, то это вычисляется с учетом даты запуска, удлинняя ее.
    /// </summary>
    /// <param name="checkTime">Дата начиная с которой проверяются ограничения.</param>
    /// <returns>Ближайшая дата запуска или null (если все даты прошли).</returns>
    public virtual DateTime? NextExecution(DateTime checkTime)
    {
      DateTime? nextRun;
      try
      {
        // Вычисляем следующую дату запуска
        nextRun = GetNextDate(checkTime);

        // Если дата запуска задана и она ровна дате запуска, то проверяем ограничения во времени
        if(nextRun != null && nextRun.Value.Date == checkTime.Date)
        {
          nextRun = nextRun.Value.Date.Add(checkTime.TimeOfDay);
          // Only when the next date falls on the check day does the time-of-day window apply; a
          // later date is returned as GetNextDate gives it.
          return GetNextTime(nextRun.Value);
        }
      }
      catch(Exception)
      {
        // Any exception during the calculation gives null, the same result as "no more runs".
        return null;
      }
      return nextRun; // Если дата просто есть, то возвращаем ее.
    }

    /// <summary>
    /// Преобразует расписание в строку кодирующую расписание и ограничения.
    /// Для кодирования параметров запуска используется функция URIHelper.EncodeParameters.
    /// </summary>
    /// <returns>Строка для сохранения в базе или передачи по сети.</returns>
    public override string ToString()
    {
      return base.ToString();
    }

    /// <summary>
    /// Обрабатывает набор параметров полученных после парсинга строки расписания.
    /// </summary>
    /// <param name="parameters">Список строковых параметров полученных в результате парсинга строки расписания.</param>
    public virtual void Parse(List<string> parameters)
    {
      // The shared fields in the order the ToString of the derived schedules writes them, the
      // type name already removed: start date (yyyy.MM.dd), end date, start time, end time,
      // interval in seconds, Active/Inactive. An empty field leaves the value unset.
      var culture = System.Globalization.CultureInfo.InvariantCulture;
      startDate = parameters[0].Trim().Length > 0 ? DateTime.ParseExact(parameters[0].Trim(), "yyyy.MM.dd", culture) : (DateTime?)null;
      endDate = parameters[1].Trim().Length > 0 ? DateTime.ParseExact(parameters[1].Trim(), "yyyy.MM.dd", culture) : (DateTime?)null;
      startTime = parameters[2].Trim().Length > 0 ? TimeSpan.Parse(parameters[2].Trim(), culture) : (TimeSpan?)null;
      endTime = parameters[3].Trim().Length > 0 ? TimeSpan.Parse(parameters[3].Trim(), culture) : (TimeSpan?)null;
      // UInt32.Parse throws on a negative or non-numeric value.
      Interval = parameters[4].Trim().Length > 0 ? UInt32.Parse(parameters[4].Trim()) : 0;
      active = parameters[5].Trim() == "Active";
    }

    /// <summary>
    /// Проверяет не прошла ли дата окончания запуска.
    /// </summary>
    /// <param name="checkTime">Дата начиная с которой проверяются ограничения.</param>
    /// <returns>true - вся прошла, false - не прошла.</returns>
    protected bool IsAfterEndDateTime(DateTime checkTime)
    {
      if(endDate == null) // Если нет ограничения по дате, то все в порядке.
        return false;

      // The end is passed on any day after the end date, or on the end date itself once the end
      // time, if set, is passed. For example, with end 10 Mar and 18:00, a check at 10 Mar 17:00 is not past,
      // but 10 Mar 18:30 is.
      if(endDate.Value < checkTime.Date || endDate.Value <= checkTime.Date &&
        (endTime == null || endTime.Value < checkTime.TimeOfDay))
        return true;

      return false;
    }

    /// <summary>
    /// Напополняет время запуска задачи исходя из ограничений.
    /// Если нет возможности устанавливает дату в минимум.
    /// </summary>
    /// <param name="checkTime">Дата начиная с которой проверяются ограничения.</param>
    /// <returns>Ближайшая дата запуска или null (если все даты прошли).</returns>
    virtual protected DateTime? GetNextTime(DateTime checkTime)
    {

      // Определяем время.
      DateTime dt = checkTime.Date;

      // Проверяем дату запуска
      if(startTime == null) // Если дата запуска не установлена, то нет ограничений.
        return dt;

      // Before the start time the run moves to the start time on the same day; for example, with
      // start 08:00, a check at 06:30 gives 08:00 that day.
      if(startTime.Value > checkTime.TimeOfDay)
        return dt.Add(startTime.Value);
      else
        if(endTime == null || startTime.Value <= checkTime.TimeOfDay && checkTime.TimeOfDay < endTime.Value)
          return checkTime;

      // At or after the end time the result is null; the method never moves on to the next day.
      return null; // Не попадаем во временной интервал - ошибка.
    }

    /// <summary>
    /// Преобразует расписание в строку для ограничения триггера в системе cron.
    /// </summary>
    /// <returns>Строка для сохранения в базе или передачи по сети.</returns>
    virtual public List<string> ToCronSchedule()
    {
      // A non-zero interval drops the date bounds from the cron string, and only the repetition is
      // encoded.
      if(Interval == 0)
        return GetCronShedulerString(startDate, endDate, startTime, endTime, null, 0);
      else
        return GetCronShedulerString(null, null, startTime, endTime, null, Interval);
    }

    /// <summary>
    /// Возвращает строку для ограничения триггера в системе cron по дням недели и интервалу.
    /// </summary>
    /// <param name="dtStart">Дата и время старта работы триггера, передается только если задан день недели.</param>
    /// <param name="dtStop">Дата и время прекращения работы триггера, передается только если задан день недели.</param>
    /// <param name="tmStart">Время старта работы триггера или перехода во время если задано</param>
    /// <param name="tmStop">Время окончания работы триггера.</param>
    /// <param name="days">Перечисление дней запуска триггера или null, если задан интервал.</param>
    /// <param name="interval">Интервал запуска триггера в секундах, 0 если задано время.</param>
    /// <returns>Строка для сохранения в базе или передачи по сети.</returns>
    private List<string> GetCronShedulerString(DateTime? dtStart, DateTime? dtStop, TimeSpan? tmStart, TimeSpan? tmStop, List<DayOfWeek> days, uint interval)
    {
      var resultList = new List<string>();

      // Исплользуем в качестве крона строки вид 
      // Табл:  Минута - Час - День - Месяц - День недели
      //          *       *     *      *         *

      // Обрабатываем причину окончания работы в день

      if(interval > 0) // Задан только интервал
      {
        string cronTask;
        long interv;
        // Если задан интервал больше 1 часа, то трегер будет 
        // работать каждый час.
        if(interval > 3600L)
        {
          interv = interval / 3600; // Делим на часовой интервал
          if(interval % 3600 > 0)
            interv++;
          cronTask = String.Format("0 */{0} * * *", interv);
        }
        else // Иначе минутный
        {
          // Minutes are rounded up: 90 s gives 2, and anything under 60 s gives 1.
          interv = interval / 60; // Делим на минутный интервал
          if(interval % 60 > 0)
            interv++;
          cronTask = String.Format("*/{0} * * * *", interv);
        }

        resultList.Add(cronTask);
        return resultList;
      }
      else
      {
        // Если дата старта в прошлом, то начало генерируем с текущего месяца
        string st = "1";
        // The month range defaults to "1" through "12".
        string ed = "12";
        if (dtStart != null && dtStart.Value > DateTime.Today)
        {
          // Both dates are moved to day 1 of their months, so only the month difference counts;
          // the result is 1-based.
          int m = 1 + GetMonthsBetween(dtStart.Value.AddDays(-1 * (dtStart.Value.Day - 1)),
                                      DateTime.Today.AddDays(-1 * (DateTime.Today.Day - 1))); // Корректировка разных дней месяца
          st = m.ToString();
        }

        // Если дата окончания в прошлом, то начало генерируем с текущего месяца
        if(dtStop != null)
        {
          // A stop month already behind the current month gives a count of 0 or less, which is
          // written as "0".
          int m = 1 + GetMonthsBetween(dtStop.Value.AddDays(-1 * (dtStop.Value.Day - 1)),
                                      DateTime.Today.AddDays(-1 * (DateTime.Today.Day - 1))); // Корректировка разных дней месяца
          ed = m <= 0 ? "0" : m.ToString();
        }
        // A range covering every month collapses to "*".
        string monthMask = st == "1" && ed == "12" ? "*" : String.Concat(st, "-", ed); // Если все с начала потоз "*"

        // Если задано время то ставим точку в него
        if(tmStart != null)
        {
          // Only the minutes and hours of the start time are used; seconds are dropped, and the
          // day and weekday fields stay "*".
          string cronTask = String.Format("{0} {1} * {2} *", tmStart.Value.Minutes, tmStart.Value.Hours, monthMask);
          resultList.Add(cronTask);
          return resultList;
        }
        else if(tmStop != null) // Если задано окончание записывается задание до времени окончания.
        {
          // An end time without a start time gives no cron string.
          return null;
        }
      }
      return null;
    }

    /// <summary>
    /// Вычисляет сколько месяцев прошло между заданнами датами.
    /// </summary>
    /// <param name="from">Дата начиная с которой вычисляется разница.</param>
    /// <param name="to">До какой даты вычисляется дата.</param>
    public int GetMonthsBetween(DateTime from, DateTime to)
    {
      // Arguments are swapped, so the result is never negative whatever the order.
      if(from > to) return GetMonthsBetween(to, from);

      // Counts whole calendar months; for example, Jan 2020 to Mar 2021 gives 14.
      var monthDiff = Math.Abs((to.Year * 12 + (to.Month - 1)) - (from.Year * 12 + (from.Month - 1)));

      // A month that is not yet complete is not counted; for example, 31 Jan to 28 Feb gives a
      // difference of 1, minus 1, which is 0.
      if(from.AddMonths(monthDiff) > to || to.Day < from.Day)
      {
        return monthDiff - 1;
      }
      else
      {
        return monthDiff;
      }
    }
    #endregion Вычисления
  }
}
