using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MapXLib;
using System.Data;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using System.IO;
using Torsalin.Exceptions;
using System.Collections;

namespace Torsalin.Gis.MapX
{
    /// <summary>
    /// Класс, который обеспечивает требуемыми методами взамодействие c требуемыми таблицами, 
    /// используемыми для MapX компонента
    /// </summary>
    public class MappingParameter
    {                
        /// <summary>
        /// В этом свойстве хранятся данные для того, что-бы не загружать БД карты каждый раз при запросе информации, а сделать это только один раз. 
        /// ключ - имя таблицы(шейп файл),
        /// значнеие - таблица
        /// </summary>
        public static Dictionary<string, DataTable> TabDBStore = new Dictionary<string, DataTable>();

        #region Для работы с файлом MappingParameters ( с информацией о привязке MappingParameters.GetRowsByFilter("type='filter'") точной карты, заголовка и типа подписи в зависимости от слоя )

        /// <summary>
        /// При открытии карты, считывает определенный файл информации о карте - MappingParameters с помощью этого метода
        /// </summary>
        /// <param name="PathToMap"></param>
        /// <returns></returns>
        public static DataTable ReadMappingParameters( string PathToMap )
        {            
            /*Для каждой карты должен был быть загружен файл импорта - этому файлу соответствует файл 
              * с тем же именем, что и импорта, но с расширением *.Extra. Если данный файл 
              * отсутствует, тогда создать такой файл. При создании такого файла выставить для него 
              * правильные установки по-умолчанию (формировать файл по типовому шаблону).*/

            var MappingParameterFileName = Path.ChangeExtension( PathToMap, "extra" );
            // The table name is the map file name without extension; it serves as the expected
            // schema of five columns.
            var dtMapImportExtra = new DataTable( Path.GetFileNameWithoutExtension( PathToMap ) );

            dtMapImportExtra.Columns.Add( "ParamName", typeof( string ) );
            dtMapImportExtra.Columns.Add( "LayerName", typeof( string ) );
            dtMapImportExtra.Columns.Add( "FieldName", typeof( string ) );
            dtMapImportExtra.Columns.Add( "LayerLabelType", typeof( string ) );
            dtMapImportExtra.Columns.Add( "IsLabel", typeof( bool ) );

            var dtImports = new DataTable( );
            if ( File.Exists( MappingParameterFileName ) )
            {
                try
                {
                    dtImports.ReadXml( MappingParameterFileName );
                }
                catch
                {
                }
            }

            // A saved file is trusted only by column count; a missing, unreadable or differently
            // shaped file is replaced with the default rows and saved.
            if ( dtMapImportExtra.Columns.Count == dtImports.Columns.Count )
                return dtImports;

            // Если схемы нет или она не правильная - то формируем новую:

            dtMapImportExtra.Rows.Add( new object[] { "Авиаотделение" } );
            dtMapImportExtra.Rows.Add( new object[] { "Лесничество" } );
            dtMapImportExtra.Rows.Add( new object[] { "Участковое лесничество" } );
            dtMapImportExtra.Rows.Add( new object[] { "Урочище" } );
            dtMapImportExtra.Rows.Add( new object[] { "Квартал" } );



            SaveMappingParameters( dtMapImportExtra, PathToMap );
            return dtMapImportExtra;
        }

        #endregion

        #region Для работы с TabDBStore 

        /// <summary>
        /// Считывает из файлов, которые формировались ранее - колонки
        /// Обязательный метод для вызова перед открытием карты
        /// </summary>
        /// <param name="PathToMap"></param>
        public static void ReadTabDBStore( string PathToMap )
        {
            var folderName = Path.GetDirectoryName( PathToMap ) + "\\TabDBStore";
            if ( !Directory.Exists( folderName ) )
                return;
            foreach ( var file in Directory.GetFiles( folderName ) )
            {
                try
                {
                    // The file name is checked, but the key added is the table name read from the
                    // XML; if they differ, the file is read again on each call and Add throws,
                    // which the catch swallows.
                    if ( !TabDBStore.ContainsKey( Path.GetFileNameWithoutExtension( file ) ) )
                    {
                        var dt = new DataTable( );
                        dt.ReadXml( file );
                        TabDBStore.Add( dt.TableName, dt );
                    }
                }
                catch
                {
                }
            }

        }

        public static void SearchMissingTabDB( DataSets datasets, DataTable MappingParameters, string PathToMap )
        {
            try
            {
                ///Формировать файл данных для привязки к параметрическому списку
                //для всех слоев, которые есть в параметрическом списке 
                foreach ( DataRow dr in MappingParameters.Rows )
                {
                    // Rows without a layer are skipped; a layer name not in datasets makes the
                    // indexer throw and ends the whole search.
                    if ( dr["LayerName"].ToString( ) != "" )
                    {
                        var dataset = datasets[dr["LayerName"].ToString( )];
                        // Work is done only when the layer has no cached table or the cached table
                        // lacks the field named by this row.
                        if ( !TabDBStore.ContainsKey( dataset.Name ) || !TabDBStore[dataset.Name].Columns.Contains( dr["FieldName"].ToString( ) ) )
                        {
                            //если полей нет, то сформируем полный перечень полей
                            DataTable dtLayer = null;

                            //если список полей пуст, то загружаем все данные по слою
                            if ( TabDBStore.ContainsKey( dataset.Name ) )
                            {
                                dtLayer = TabDBStore[dataset.Name];
                            }
                            else
                            {
                                dtLayer = new DataTable( );
                                dtLayer.TableName = dataset.Name;
                                TabDBStore.Add( dtLayer.TableName, dtLayer );
                            }
                            // The new column takes its .NET type from the MapX field type, through
                            // the mapping in GetDataTableFromDataset.
                            dtLayer.Columns.Add( GetDataColumnFromDataset( dataset, dataset.Fields[dr["FieldName"].ToString( )]._Name ) );
                            //заполняем столбец данными (обработать исключения) (Заполнить все колонки, идентификатор строки должен совпасть)
                            for ( int i = 1; i <= dataset.RowCount; i++ )
                            {
                                var val = dataset.get__Value( i, dr["FieldName"].ToString( ) );

                                // A table with a single column was just created here, so rows are
                                // added; otherwise this column is filled into existing rows, which
                                // assumes the row count matches the dataset.
                                if ( dtLayer.Columns.Count == 1 )//если еще не было записано строк, то пишем строку. Иначе записываем значение в строку
                                {
                                    var tmpDr = dtLayer.NewRow( );
                                    tmpDr[dr["FieldName"].ToString( )] = GetTypedValue( dataset.Fields[dr["FieldName"].ToString( )].Type, val );
                                    dtLayer.Rows.Add( tmpDr );

                                }
                                else
                                {
                                    // In this branch the value is stored without GetTypedValue, so
                                    // the column type decides any conversion.
                                    dtLayer.Rows[i - 1][dr["FieldName"].ToString( )] = val;
                                }
                            }

                            if ( !Directory.Exists( Path.GetDirectoryName( PathToMap ) + "\\TabDBStore" ) )
                            {
                                Directory.CreateDirectory( Path.GetDirectoryName( PathToMap ) + "\\TabDBStore" );
                            }

                            // The cache is written with the extension .tmpd and its schema, so
                            // ReadTabDBStore can restore column types.
                            string tmp = Path.GetDirectoryName( PathToMap ) + "\\TabDBStore\\" + dtLayer.TableName + ".tmpd";
                            dtLayer.WriteXml( tmp, XmlWriteMode.WriteSchema );
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                RC.Get<ILog>( ).Error( ex, true );
                // Any failure is logged and turned into a message about running as administrator,
                // since writing the cache folder is the expected cause.
                throw new UIException( @"Ошибка создания поискового индекса в корневом каталоге программы.
Запустите программу от 'Администратора' и повторите действие." );
            }

        }

        /// <summary>
        /// Метод, приводит настоящие данные в MapX-е к типам данным в DataTable.
        /// </summary>
        /// <param name="MapXtype"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static object GetTypedValue( MapXLib.FieldTypeConstants MapXtype, object value )
        {
            object output = null;
            switch ( MapXtype )
            {
                //miTypeDate - дата (DateTime)
                case FieldTypeConstants.miTypeDate:
                    output = Convert.ChangeType( value, typeof( DateTime ) );
                    break;
                //miTypeNumeric, miTypeFloat - Float, Numeric
                case FieldTypeConstants.miTypeFloat:
                case FieldTypeConstants.miTypeNumeric:
                    // A decimal comma is swapped for a point before conversion, and the parse
                    // uses the invariant culture: "12,5" becomes "12.5"
                    // and then 12.5.
                    value = value.ToString( ).Replace( ",", "." );
                    output = Convert.ChangeType( value, typeof( Double ), System.Globalization.CultureInfo.InvariantCulture );
                    break;
                //miTypeInt, miTypeSmallInt - Smallint and Integer
                case FieldTypeConstants.miTypeSmallInt:
                case FieldTypeConstants.miTypeInteger:
                    output = Convert.ChangeType( value, typeof( Int32 ) );
                    break;
                //miTypeLogical - Logical
                case FieldTypeConstants.miTypeLogical:
                    output = Convert.ChangeType( value, typeof( Boolean ) );
                    break;
                //miTypeString - String
                case FieldTypeConstants.miTypeString:
                    output = Convert.ChangeType( value, typeof( String ) );
                    break;
            }

            // Field types not listed give null.
            return output;
        }

        public static DataTable GetDataTableFromDataset( Dataset ds )
        {
            var output = new DataTable( ds.Name );
            for ( int i = 1; i <= ds.Fields.Count; i++ )
            {
                // Fields whose type is not in the list get no column, so a later lookup by that
                // name returns null.
                switch ( ds.Fields[i].Type )
                {
                    //miTypeDate - дата (DateTime)
                    case FieldTypeConstants.miTypeDate:
                        output.Columns.Add( ds.Fields[i]._Name, typeof( DateTime ) );
                        break;
                    //miTypeNumeric, miTypeFloat - Float, Numeric
                    case FieldTypeConstants.miTypeFloat:
                    case FieldTypeConstants.miTypeNumeric:
                        output.Columns.Add( ds.Fields[i]._Name, typeof( Double ) );
                        break;
                    //miTypeInt, miTypeSmallInt - Smallint and Integer
                    case FieldTypeConstants.miTypeSmallInt:
                    case FieldTypeConstants.miTypeInteger:
                        output.Columns.Add( ds.Fields[i]._Name, typeof( Int32 ) );
                        break;
                    //miTypeLogical - Logical
                    case FieldTypeConstants.miTypeLogical:
                        output.Columns.Add( ds.Fields[i]._Name, typeof( Boolean ) );
                        break;
                    //miTypeString - String
                    case FieldTypeConstants.miTypeString:
                        output.Columns.Add( ds.Fields[i]._Name, typeof( String ) );
                        break;
                }
            }

            return output;
        }

        private static DataColumn GetDataColumnFromDataset( Dataset ds, string ColName )
        {
            var dt = GetDataTableFromDataset( ds );
            // A new column is built because a column cannot be added to a second table while it
            // still belongs to the first.
            return new DataColumn( dt.Columns[ColName].ColumnName, dt.Columns[ColName].DataType );
        }

        #endregion
     
        /// <summary>
        /// Выполняет сохранение параметров сопоставления к текущему файлу карты (карта состоит из *.tab или *.map и *.ext или *.extra файлов)
        /// </summary>
        /// <param name="dtParam">таблица, сохраняемая в extra</param>
        public static void SaveMappingParameters( DataTable dtParam, string PathToMap )
        {
            try
            {
                var file = Path.ChangeExtension( PathToMap, "extra" );
                dtParam.WriteXml( file, XmlWriteMode.WriteSchema );
            }
            catch ( Exception ex )
            {
                RC.Get<ILog>( ).Error( ex, true );
            }

        }


        public static Hashtable GetMapExtra2( string PathToMap )
        {
            var hTab_Fields = new Hashtable();
            // The whole file is read once only to check for the GEOSET and TABLE keys before it is
            // parsed line by line.
            var MapContent = File.ReadAllText(PathToMap, Encoding.Default);
            //Если карта формата Ini, то обработка ошибки - неподдерживаемый формат
            if ( !MapContent.Contains( "\\GEOSET" ) || !MapContent.Contains( "\\TABLE" ) )
            {
                throw new UIException( "Неправильный формат файла карты." );
            }

            using ( var sr = new StreamReader( PathToMap, Encoding.Default ) )
            {
                string lin;
                int counter = 1;
                while ( ( lin = sr.ReadLine( ) ) != null )
                {
                    if ( lin.ToLower( ).Contains( "\\geoset\\name" ) )
                    {
                        // The layer name is read but not used further.
                        var NameOfLayer = lin.Split( new char[] { '=' } )[1].Trim( ).Replace("\"","");
                    }
                    // Tables must come numbered from 1 with no gap: only the key for the current
                    // counter matches, so after a gap no later table is read.
                    if ( lin.ToLower( ).Contains( "table\\" + counter + "\\file" ) )
                    {
                        // The table path is taken relative to the folder of the map file, with
                        // quotes removed.
                        var path2Tab = Path.GetDirectoryName( PathToMap ) + "\\" + lin.Split( new char[] { '=' } )[1].Trim( ).Replace("\"","");

                        using ( var sr1 = new StreamReader( path2Tab, Encoding.Default ) )
                        {
                            string lin1;
                            int FieldCount = 0;
                            int FieldCounter = 0;
                            bool founded = false;

                            var fields = new ArrayList();
                            while ( ( lin1 = sr1.ReadLine( ) ) != null )
                            {
                                if ( !founded )
                                {
                                    if ( lin1.ToLower( ).Contains( "fields" ) )
                                    {
                                        // The line holding "fields" gives the count, for example
                                        // "Fields 3" gives 3; the next three non-empty lines are
                                        // the field definitions.
                                        FieldCount = int.Parse( lin1.ToLower( ).Replace( "fields", "" ).Replace( ":", "" ).Trim( ) );
                                        founded = true;
                                    }
                                }
                                else
                                {
                                    if ( FieldCount == FieldCounter )
                                        break;
                                    if ( lin1.Trim( ) == "" )
                                        continue;
                                    lin1 = lin1.Replace( ";", "" ).Trim( );
                                    var p = lin1.Split( new char[] { ' ' } );

                                    // Only the first word of each definition is kept, which is the
                                    // field name.
                                    fields.Add( p[0] );
                                    FieldCounter++;
                                }
                            }
                            // The key is the table file name without extension; a second table
                            // with the same name makes Add throw.
                            hTab_Fields.Add( Path.GetFileNameWithoutExtension( path2Tab ), fields );
                        }
                        counter++;
                    }
                }
            }
            return hTab_Fields;
        }







    }
}
