/*
 * Checks that the protective map file loads and, when it is missing, lets the user point to a
 * replacement file. Execute calls MapXFileMap.Initialize, and only a NotFound status leads to
 * TryRepair. After the user agrees, TryRepair runs ShowOpenFileDialog on the form's dispatcher.
 * That method clears old temporary map files, deletes MapX.xml from the application folder, and
 * then either passes the chosen file to UnZip or shows ChooseMapFiles. The map is then initialized
 * again, and the chosen path with the map's key and hash is sent to the server through a
 * ClientContext.
 */
using Torsalin.Common.Querying;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;


namespace Priravo.Bkpo.UI.Initialization
{
    public class MapXFileMapInizialization : IScreenInitialization
    {
        public string Name
        {
            get { return "Защитный файл"; }
        }

        /// <summary>
        /// Starts from success, which an Ok status keeps; every status other than Ok or NotFound
        /// fails with the map's own error message.
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var res = new ScreenInitStruct { Result = true, ErrorMessage = null };
            MapXFileMap mapXFileMap = MapXFileMap.Initialize();
            // Only NotFound offers the user a repair; a declined repair (null from TryRepair) is a
            // refusal, since StartClientForm merges a null result as no result at all.
            if (mapXFileMap.Status == MapXFileMapStatus.NotFound)
                return res = TryRepair(form) ?? new ScreenInitStruct { Result = false, ErrorMessage = mapXFileMap.ErrorMessage };
            if (mapXFileMap.Status != MapXFileMapStatus.Ok)
            {
                res.Result = false;
                res.ErrorMessage = mapXFileMap.ErrorMessage;
            }
            return res;
        }

        /// <summary>
        /// Returns the chosen file name only when a file was picked and the part step gave true; a
        /// cancelled open dialog or a ChooseMapFiles result other than true gives null. Any failure
        /// after the pick is rethrown as a new Exception carrying only the original message, and
        /// TryRepair uses that message as the stage's error text.
        /// </summary>
        private string ShowOpenFileDialog ( Window parentWindow , string oldTempPath = null )
        {
            OpenFileDialog openFileDialog = new OpenFileDialog { Filter = "Xml файлы (*.xml)|*.xml" };
            var result = openFileDialog.ShowDialog ( );
            bool? resultParts = false;
            // MapX.xml in the application folder is deleted before the new files are produced, so
            // the earlier copy is already gone by then.
            string mxxBasePath = AppDomain.CurrentDomain.BaseDirectory + @"MapX.xml";

            if ( result == true )
            {
                try
                {
                    // The temporary folder is derived from the chosen file's folder, not from the
                    // application folder.
                    string tempPath = UtilityXML.getFullPathTempMap ( System.IO.Path.GetDirectoryName ( openFileDialog.FileName ) );

                    if ( !Directory.Exists ( tempPath ) )
                    {
                        var createDirectory = Directory.CreateDirectory ( tempPath );
                        if ( createDirectory.Exists == false )
                            throw new Exception ( $"не создана папка времменных файлов {tempPath}" );
                    }

                    // When oldTempPath is given, the previous map's temporary folder is cleared;
                    // the new temporary folder is cleared only when oldTempPath is null.
                    UtilityXML.deleteAllFilseMaps ( oldTempPath ?? tempPath );

                    if ( File.Exists ( mxxBasePath ) )
                        File.Delete ( mxxBasePath );

                    ChooseMapFiles frm = new ChooseMapFiles ( );
                    frm.Owner = parentWindow;


                    // A maxCount of zero means no part choice is made: the chosen file is passed
                    // to UnZip with the temporary folder, and the pick counts as success.
                    if ( UtilityXML.maxCount == 0 )
                    {
                        resultParts = true;
                        openFileDialog.FileName.UnZip ( tempPath );
                    }
                    else
                    {
                        // This method already runs on the parent's dispatcher, so Invoke runs the
                        // delegate at once and state holds the window's real state before
                        // minimizing; the window is restored afterward only if it was not
                        // minimized before.
                        var state = WindowState.Minimized;
                        parentWindow.Dispatcher.Invoke ( delegate
                        {
                            state = parentWindow.WindowState;
                            parentWindow.WindowState = WindowState.Minimized;
                        } );
                        resultParts = frm.ShowDialog ( );
                        if ( state != WindowState.Minimized )
                            parentWindow.RestoreFromMinimized ( );
                    }

                    openFileDialog.RestoreDirectory = true;
                    return resultParts == true ? openFileDialog.FileName : null;

                }
                catch ( Exception ex )
                {
                    throw new Exception ( $"Операция выполнения преобразований из архива не удалась по причине: {ex.Message}" );
                }
            }
            return null;
        }


        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            ScreenInitStruct ret = new ScreenInitStruct() { Result = false, ErrorMessage = null };
            // Answering No returns null rather than a failed result; Execute turns it into a refusal.
            if (MessageBoxResultWrapper.Show("Внимание!", "Защитный файл не найден! Предоставьте пользователю разрешения на запись текущего каталога, перезапустите программу и повторите попытку! Иначе работа приложения невозможна! Если считаете, что файл есть - укажите путь к нему.",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == MessageBoxResult.No)
                return null;
            Window parentWindow = form as Window;
            // The old temporary path passed on is the tempMap subfolder next to the current
            // mxxPath, so the previous map's files are the ones that get cleared.
            var oldTempPath = System.IO.Path.GetDirectoryName(UtilityXML.mxxPath);
            string chooseMapx;
            try
            {
                // The stage runs on the start form's worker thread: the dialogs are made on the form's own thread,
                // and their failure is the stage's result.
                chooseMapx = parentWindow.Dispatcher.Invoke(() => ShowOpenFileDialog(parentWindow, Path.Combine(oldTempPath, UtilityXML.tempMap)));
            }
            catch (Exception ex)
            {
                ret.ErrorMessage = ex.Message;
                return ret;
            }
            // Null here means the open dialog or the part choice was cancelled; the stage then
            // fails with no message.
            if (chooseMapx == null)
                return ret;
            try
            {
                // The map is initialized again so that the newly placed files are read; if that
                // yields an error message, the message is shown and the repair fails.
                var mfile = MapXFileMap.Initialize();
                if (mfile.ErrorMessage != null)
                {
                    MessageBoxResultWrapper.Show("Ошибка!", mfile.ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return ret;
                }
                // Uses the form's server and user to execute a LogWriteMapFile query carrying the
                // chosen path and the key and hash of the freshly loaded map.
                new ClientContext(null, form.Server, form.User, null).Execute(new LogWriteMapFile(chooseMapx, mfile.MapFile.Key, mfile.MapFile.Hash, false));
            }
            catch (Exception ex)
            {
                try
                {
                    // Removes map files from the chosen file's folder, not from the temporary
                    // folder; a failure of this cleanup is ignored so the original error is still
                    // shown.
                    UtilityXML.deleteAllFilseMaps(Path.GetDirectoryName(path: chooseMapx));
                } catch(Exception ) { }
                MessageBoxResultWrapper.Show("Ошибка!", ex.Message);
                return ret;
            }
            ret.Result = true;
            return ret;
        }

        public int Progress
        {
            get { return 0; }
        }

        public bool IsPostAuthentication
        {
            get { return true; }
        }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }
}
