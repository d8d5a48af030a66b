using System.Collections.Generic;
using System.Xml.Linq;

namespace Torsalin.Interfaces.Statistic
{
    /// <summary>
    /// Сервис управления статистиками
    /// </summary>
    public interface IStatistic
    {
        /// <summary>
        /// Регистрация нового события
        /// </summary>
        /// <param name="eventSourceName">Источник события (имя компонента-источника события)</param>
        /// <param name="sourceID">Идентификатор источника события(идентификатор экземпляра компонента-источника события)</param>
        /// <param name="eventName">Имя события</param>
        /// <param name="eventBody">Тело события</param>
        void RegisterEvent(string eventSourceName, string sourceID, string eventName, string eventBody);
        /// <summary>
        /// Регистрация нового события
        /// </summary>
        /// <param name="eventSourceName">Источник события (имя компонента-источника события)</param>
        /// <param name="sourceID">Идентификатор источника события(идентификатор экземпляра компонента-источника события)</param>
        /// <param name="eventName">Имя события</param>
        /// <param name="eventBody">Тело события</param>
        void RegisterEvent(string eventSourceName, string sourceID, string eventName, byte[] eventBody);
        /// <summary>
        /// Регистрация нового события
        /// </summary>
        /// <param name="eventSourceName">Источник события (имя компонента-источника события)</param>
        /// <param name="sourceID">Идентификатор источника события(идентификатор экземпляра компонента-источника события)</param>
        /// <param name="eventName">Имя события</param>
        /// <param name="eventXmlBody">Тело события. В более сложных случаях тело события может состоять из нескольких секций. В этом случае по параметру eventXmlBody в БД заносится содержимое отдельных секций, и по тому же параметру получаем структурированное содержимое xml-документа, удобное для обработки</param>
        /// <param name="eventBody">Тело события. В более простых случаях тело события может состоять из одной секции, и не требуется управлять его структурой. В этом случае трудоемкость разбора eventXmlBody на стороне БД и мы получаем расточительное использование ресурсов - сначала на стороне клиента происходит сборка xml-документа чтобы передать его в БД, а затем при его получении происходит его разборка. Лучше в этом случае воспользоваться параметром eventBody - на стороне клиента сформировать результат в виде String, а затем на стороне БД поместить этот результат целиком</param>
        void RegisterEvent(string eventSourceName, string sourceID, string eventName, XElement eventXmlBody, string eventBody);
        /// <summary>
        /// Запрос событий агрегата "eventSourceName", в котором заносятся все события (независимо от вида события)
        /// </summary>
        /// <param name="eventSourceName"></param>
        /// <returns>XDocument со строками вида: 
        /// (SourceID - общее, EventName - конкретный вид события, EventDate - дата регистрации, Body - тело одного события 
        ///  Type - тип события (для байтовых данных = 'NotXml') EventNameLabel - Название вида события, Descrtr - описатель вида события)
        /// <![CDATA[
        /// <docum>
        ///   <row SourceID="123" EventName="20000101123434" EventDate="01.01.2000 12:34:34" Body="this is subsystem" Type="Xml" EventNameLabel = "Запущена подсистема" Descrtr=”подсистема”/>
        ///   <row SourceID="123" EventName="20000101123430" EventDate="01.01.2000 12:34:30" Body="this is subsystem" Type="Xml" EventNameLabel = "Запущена подсистема" Descrtr=”подсистема”/>
        ///   <row SourceID="222" EventName="20000102123432" EventDate="01.01.2000 12:34:30" Body="this is isiu" Type="Xml"/>
        ///   <row SourceID="123" EventName="20000101123432" EventDate="01.01.2000 12:34:32" Body="this is conduit" Type="Xml"/>
        /// </docum>
        /// ]]>
        /// </returns>
        XDocument GetEvents(string eventSourceName);
        /// <summary>
        /// Запрос событий-агрегата, удовлетворющих удовлетворяющих определённой «SourceID»
        /// </summary>
        /// <param name="eventSourceName">Источник события (имя компонента-источника события)</param>
        /// <param name="sourceID">Идентификатор источника события(идентификатор экземпляра компонента-источника события)</param>
        /// <returns>XDocument со строками вида: 
        /// (SourceID - общее, EventName - конкретный вид события, EventDate - дата регистрации, 
        /// Body - тело одного события, Type - тип события (для байтовых данных = 'NotXml')
        /// ,EventNameLabel - Название вида события, Descrtr - описатель вида события)
        /// <![CDATA[
        /// <docum>
        ///   <row SourceID="123" EventName="20000101123434" EventDate="01.01.2000 12:34:34" Body="this is subsystem" Type="Xml" EventNameLabel = "Запущена подсистема" Descrtr=”подсистема”/>
        ///   <row SourceID="123" EventName="20000101123430" EventDate="01.01.2000 12:34:30" Body="this is subsystem" Type="Xml" EventNameLabel = "Запущена подсистема" Descrtr=”подсистема”/>
        ///   <row SourceID="123" EventName="20000101123432" EventDate="01.01.2000 12:34:30" Body="this is conduit" Type="Xml"/>
        /// </docum>
        /// ]]>
        /// </returns>
        XDocument GetEvents(string eventSourceName, string sourceID);
        /// <summary>
        /// Запрос определённого события-агрегата, удовлетворющих удовлетворяющих определённой «SourceID» и определённым событиям «EventName»
        /// </summary>
        /// <param name="eventSourceName">Источник события (имя компонента-источника события)</param>
        /// <param name="sourceID">Идентификатор источника события(идентификатор экземпляра компонента-источника события)</param>
        /// <param name="eventName">Имя события</param>
        /// <returns>XDocument со строками вида: 
        /// (SourceID - общее, EventName - конкретный вид события, EventDate - дата регистрации, Body - тело одного события)
        /// <![CDATA[
        /// <docum>
        ///   <row SourceID="123" EventName="20000101123434" EventDate="01.01.2000 12:34:34" Body="this is subsystem" Type="Xml" EventNameLabel = "Запущена подсистема" Descrtr=”подсистема”/>
        /// </docum>
        /// ]]>
        /// </returns>
        XDocument GetEvent(string eventSourceName, string sourceID, string eventName);
        /// <summary>
        /// Запрос зарегистрированных источников
        /// </summary>
        /// <returns>список зарегистрированных компоненты-источники событий</returns>
        List<string> GetRegisterSource();
        /// <summary>
        /// Имя центра обработки, в который отправляется статистика (пусто - не отправляется)
        /// </summary>
        string ProcessingCenterName { get; }
        /// <summary>
        /// Отправка события статистики (аудита) в центр обработки
        /// </summary>
        void SendStatistic(StatisticEvent statisticEvent);
    }
}
