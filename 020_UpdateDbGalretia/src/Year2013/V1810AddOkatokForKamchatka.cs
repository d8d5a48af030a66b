/*
 * Adds a fixed set of Kamchatka place rows to the Okatok table and removes them again on revert.
 * The class is a migration for the ELNOVIK.Migrator framework. It is tagged with the number 1810,
 * exposes a display name and gets its database access through the Database property. Apply sends
 * every INSERT as one SQL text in a single ExecuteNonQuery call. Revert sends one DELETE keyed on
 * TerCode '30', the value every inserted row carries. Database must be assigned before either
 * method runs.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    /// <summary>
    /// The migration number this class is tagged with. The class name repeats it as V1810, and
    /// nothing else in the class refers to it.
    /// </summary>
    [Migration(1810)]
    public class V1810AddOkatokForKamchatka : IMigration
    {
        /// <summary>
        /// Assigned from outside, since the class never sets it. Apply and Revert both dereference
        /// it at once, so calling either while it is null throws NullReferenceException before any
        /// SQL is sent. Its only use here is ExecuteNonQuery with a complete SQL string.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Display text for the migration. It has no setter and no effect on the SQL that runs.
        /// </summary>
        public string Name
        {
            // Returns the same Russian literal on every call. It describes the data Apply adds,
            // and neither Apply nor Revert reads it.
            get { return "Добавление населенных пунктов для Камчатского края"; }
        }

        /// <summary>
        /// Inserts all place rows in one round trip. The verbatim string holds one INSERT per line
        /// with no semicolons, which T-SQL accepts as a single batch, and the bracketed identifiers
        /// are SQL Server syntax. No existence check is made, so running Apply again adds another
        /// set of rows unless a constraint on Okatok rejects them. The literals have no N prefix,
        /// so SQL Server reads them as non-Unicode text in the database's code page. The Cyrillic
        /// names and prefixes keep their letters only where that code page covers Cyrillic.
        /// </summary>
        public void Apply()
        {
            // Each VALUES list follows the column list, so lon comes before lat; for 'Елизово' lon
            // is '158.382492000' and lat '53.183159000'. Only 'Вилючинск', 'Елизово',
            // 'Никольское', 'Оссора', 'Палана' and 'Петропавловск-Камчатский' carry coordinates,
            // and the rest pass NULL. Numbers, act and DateModify are quoted text that the server
            // converts to each column's type, so the day/month reading of DateModify depends on
            // the session's date format. Every row has act '1', the same DateModify text and
            // TerCode '30', and every 11-character code starts with '30', including the 'край' row
            // '30000000000'.
            Database.ExecuteNonQuery(@"
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30204000002', 'с', 'Анавгай', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000002', 'с', 'Апача', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000003', 'с', 'Апука', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000008', 'п', 'Атласово', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000002', 'с', 'Ачайваям', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000007', 'с', 'Аянка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000018', 'п', 'Березняки', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30535000000', 'г', 'Вилючинск', '158.409012000', '52.939831000', '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000003', 'с', 'Воямполка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207554000', 'рп', 'Вулканный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000004', 'с', 'Вывенка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000009', 'с', 'Ганалы', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30204000000', 'п', 'Горный Ключ', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000007', 'п', 'Дальний', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000015', 'п', 'Двуречье', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000003', 'с', 'Долиновка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30402000000', 'г', 'Елизово', '158.382492000', '53.183159000', '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000003', 'с', 'Запорожье', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000003', 'п', 'Зеленый', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30124000002', 'с', 'Ивашка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30124000005', 'с', 'Ильпырское', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30213000002', 'п', 'Ичинский', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000004', 'с', 'Кавалерское', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000001', 'с', 'Каменское', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30000000000', 'край', 'Камчатский', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30124000006', 'с', 'Карага', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000005', 'с', 'Карымай', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000025', 'п', 'Кеткино', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000002', 'с', 'Кирганик', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30219000002', 'п', 'Ключи', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000005', 'с', 'Ковран', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30219000005', 'п', 'Козыревск', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000005', 'с', 'Корф', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000002', 'с', 'Коряки', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30124000003', 'с', 'Кострома', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000014', 'п', 'Красный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30219000007', 'с', 'Крутоберегово', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000023', 'п', 'Крутобереговый', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30213000003', 'п', 'Крутогоровский', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000004', 'п', 'Лазо', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000002', 'с', 'Лесная', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000016', 'п', 'Лесной', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30219000003', 'с', 'Майское', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000008', 'с', 'Малка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000004', 'с', 'Манилы', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000001', 'с', 'Мильково', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000013', 'п', 'Нагорный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000005', 'п', 'Начики', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000010', 'с', 'Николаевка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30201000001', 'с', 'Никольское', '166.014084000', '55.202137000', '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000000', 'с', 'Новая Долиновка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000012', 'п', 'Новый', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000009', 'п', 'Озерновский', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000003', 'с', 'Оклан', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000008', 'п', 'Октябрьский', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30124651000', 'п', 'Оссора', '163.062576000', '59.246876000', '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132657000', 'пгт', 'Палана', '159.950607000', '59.082912000', '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000019', 'с', 'Паратунка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000008', 'с', 'Парень', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000006', 'п', 'Паужетка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000006', 'с', 'Пахачи', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30401000000', 'г', 'Петропавловск-Камчатский', '158.622482000', '53.061558000', '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000026', 'с', 'Пиначево', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000021', 'п', 'Пионерский', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000007', 'с', 'Пущино', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000024', 'п', 'Раздольный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000022', 'п', 'Светлый', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000000', 'нп', 'Светлый ключ ручей', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000004', 'с', 'Северные Коряки', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000004', 'с', 'Седанка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000006', 'с', 'Слаутное', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30213000001', 'с', 'Соболево', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000006', 'п', 'Сокоч', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000011', 'с', 'Сосновка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000007', 'с', 'Средние Пахачи', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000005', 'п', 'Таежный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30129000002', 'с', 'Таловка', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000020', 'п', 'Термальный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000001', 'с', 'Тигиль', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000001', 'с', 'Тиличики', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30124000004', 'с', 'Тымлат', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000001', 'с', 'Усть-Большерецк', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30213000004', 'с', 'Устьевое', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30219000001', 'п', 'Усть-Камчатск', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000006', 'с', 'Усть-Хайрюзово', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30127000008', 'с', 'Хаилино', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30132000007', 'с', 'Хайрюзово', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30210000006', 'с', 'Шаромы', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30216000007', 'п', 'Шумный', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30204000001', 'с', 'Эссо', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
INSERT INTO [Okatok] ([code], [prefix], [name], [lon], [lat], [act], [DateModify], [TerCode]) VALUES ('30207000017', 'с', 'Южные Коряки', NULL, NULL, '1', '12.09.2013 10:21:20.653', '30')
");
        }

        /// <summary>
        /// Undoes Apply by TerCode alone rather than by the inserted codes. It therefore removes
        /// every Okatok row with TerCode '30', including any that existed before Apply or were
        /// added later. If no such rows exist it deletes nothing. A second call matches zero rows
        /// unless rows with that TerCode were added in between.
        /// </summary>
        public void Revert()
        {
            // TerCode is compared with the text '30', the same value Apply writes into every row,
            // so this one condition covers the whole inserted set in a single statement and a
            // single call.
            Database.ExecuteNonQuery("delete from Okatok where TerCode='30'");
        }
    }
}
