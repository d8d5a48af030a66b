namespace Torsalin.Common.Scheduling
{
  using System;
  using System.Runtime.Serialization;
  using System.Collections.Generic;

  /// <summary>
  /// Описание задачи выполняемой раз в сутки.
  /// </summary>
  [DataContract]
  public class DailySchedule : ScheduleBase, ICloneable
  {
    /// <summary>
    /// Type tag written as the first field of the schedule string; it is returned alone when no
    /// field is set.
    /// </summary>
    public const string TypeString = "Daily";

    /// <summary>
    /// Создает объект ежесуточной задачи без ограничений.
    /// </summary>
    public DailySchedule() : base() { }

    /// <summary>
    /// Создает объект ежесуточной задачи с заданной периодичностью в дни.
    /// </summary>
    /// <param name="interaval">Часовой интервал(см. описание свойства).</param>
    public DailySchedule(uint interaval) : base()
    {
      // The setter also rebuilds the TimeSpan form, so construct through the property, not the
      // field.
      Interval = interaval;
    }

    /// <summary>
    /// Создает объект ежесуточной задачи.
    /// </summary>
    /// <param name="startDate">Дата начала выполнения (null - поле не установлено).</param>
    /// <param name="endDate">Дата окончания выполнения (null - нет окончания).</param>
    /// <param name="startTime">Время начала выполнения (null - поле не установлено).</param>
    /// <param name="endTime">Время окончания выполнения(null - нет окончания).</param>
    /// <param name="interaval">Часовой интервал(см. описание свойства).</param>
    /// <param name="active">Признак активности.</param>
    public DailySchedule(DateTime? startDate, DateTime? endDate, TimeSpan? startTime, TimeSpan? endTime, uint interaval, bool active)
      : base(startDate, endDate, startTime, endTime, interaval, active) { }

    /// <summary>
    /// Copies every field, active flag included, through the base copy constructor.
    /// </summary>
    public DailySchedule(DailySchedule schedule) : base(schedule) { }

    /// <summary>
    /// Возвращает копию текущего объекта расписания.
    /// </summary>
    /// <returns>Возвращает копию текущего объекта расписания.</returns>
    override public object Clone()
    {
      // Returns a new DailySchedule, so a copy keeps its type and its ToString tag.
      return new DailySchedule(this);
    }
    
    /// <summary>
    /// Напополняет ближайшую дату запуска задачи исходя из ограничений и интервала в днях.
    /// </summary>
    /// <param name="checkDate">Дата начиная с которой проверяются ограничения.</param>
    /// <returns>Ближайшая дата запуска или null (если все даты прошли).</returns>
    override protected DateTime? GetNextDate(DateTime checkDate)
    {
      // Проверка даты по периоду запуска.
      if(this.IsAfterEndDateTime(checkDate)) return null;

      // Определение ближайшей даты
      // Before StartDate the first run is on StartDate at StartTime, when one is set.
      if(StartDate == null || StartDate.Value < checkDate)
        return checkDate;
      else
        return StartTime.HasValue ? StartDate.Value.Date.Add(StartTime.Value) : StartDate.Value;
    }

    /// <summary>
    /// Преобразует расписание в строку кодирующую расписание и ограничения.
    /// Для кодирования параметров запуска используется функция URIHelper.EncodeParameters.
    /// </summary>
    /// <returns>Строка для сохранения в базе или передачи по сети.</returns>
    public override string ToString()
    {
      // Values are formatted with the current culture, and Parse reads them back with
      // DateTime.Parse and TimeSpan.Parse in the current culture, so a saved string reads back
      // reliably only under the same culture.
      string dt_start = StartDate != null ? StartDate.ToString() : null;
      string dt_end = EndDate != null ? EndDate.ToString() : null;
      string tm_start = StartTime != null ? StartTime.ToString() : null;
      string tm_end = EndTime != null ? EndTime.ToString() : null;
      string interval = Interval != null ? Interval.ToString() : null;

      // With nothing set the string is just "Daily", with no separators.
      if(dt_start == null && dt_end == null && tm_start == null && tm_end == null && interval == null)
        return TypeString;
      else
        return String.Format("{0};{1};{2};{3};{4};{5};{6}", TypeString,
                                         URIHelper.EncodeParameter(dt_start),
                                         URIHelper.EncodeParameter(dt_end),
                                         URIHelper.EncodeParameter(tm_start),
                                         URIHelper.EncodeParameter(tm_end),
                                         URIHelper.EncodeParameter(interval),
                                         Active ? "Active" : "Inactive");
    }

    /// <summary>
    /// Обрабатывает набор параметров полученных после парсинга строки расписания.
    /// </summary>
    /// <param name="parameters">Список строковых параметров полученных в результате парсинга строки расписания.</param>
    public override void Parse(List<string> parameters)
    {
      if (2 > parameters.Count)
        throw new Exception(String.Format("Parameters count for '{0}' type of task schedule must be grater then 1.", DailySchedule.TypeString));

      // Positions 1 to 6 must follow the order ToString writes: start date, end date, start time,
      // end time, interval, active flag, after the type tag at index 0.
      string dt_start = URIHelper.DecodeParameter(parameters[1]);
      string dt_end = URIHelper.DecodeParameter(parameters[2]);
      string tm_start = URIHelper.DecodeParameter(parameters[3]);
      string tm_end = URIHelper.DecodeParameter(parameters[4]);
      string interval = parameters.Count > 5 ? URIHelper.DecodeParameter(parameters[5]) : null;

      // A null decoded value leaves the field unset (null), meaning no limit.
      StartDate = dt_start != null ? DateTime.Parse(dt_start) : (DateTime?)null;
      EndDate = dt_end != null ? DateTime.Parse(dt_end) : (DateTime?)null;
      StartTime = tm_start != null ? TimeSpan.Parse(tm_start) : (TimeSpan?)null;
      EndTime = tm_end != null ? TimeSpan.Parse(tm_end) : (TimeSpan?)null;
      Interval = interval != null ? UInt32.Parse(interval) : 0;
      // A string written without the active flag (five fields) is active; otherwise index 6 gives it.
      Active = parameters.Count <= 6 || parameters[6].Trim() == "Active";
    }
  }
}
