using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Priravo.Client.Logic
{
    public static class CheckOneInstance
    {
        private static Mutex mutex;
        private const int SW_RESTORE = 9;

        public enum MutexInstance
        {
            SystemInstance=0,
            MessageBoxInstance =1
        }
        
        /// <summary>
        /// Проверка существует ли еще запущенные экземпляры приложения, если да, то выводится окно первого экземпляра
        /// </summary>
        [System.Security.Permissions.SecurityPermission(
                    System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        public static void DoActiveInstance()
        {
            //текущий процесс
            Process curenteProcess = Process.GetCurrentProcess();
            string curenteFullProcessMainModuleName = curenteProcess.MainModule.ModuleName;
            // Cuts the module name at the first ".exe", because GetProcessesByName expects the
            // name without its extension. If the module name contains no ".exe", IndexOf returns
            // -1 and Substring throws.
            string curenteProcessMainModuleName = curenteFullProcessMainModuleName.Substring(0, curenteFullProcessMainModuleName.IndexOf(".exe"));
            //находим все процессы с подобным именем и перебераем их в поисках основного процесса
            foreach (Process p in Process.GetProcessesByName(curenteProcessMainModuleName).OrderByDescending(x => x.StartTime))
            {
                if (p.Id != curenteProcess.Id) //если нашли процесс не с таким ID 
                {
                    // Only a process started from the same executable path counts as another copy.
                    // A process that merely shares the name is skipped.
                    if (p.MainModule.FileName == curenteProcess.MainModule.FileName)//сравниваем приложения имеющиеся ли процессы не самого приложения
                    {
                        IntPtr hWnd;
                        //если процесс не во вкладке иконки
                        if (p.MainWindowHandle == IntPtr.Zero)
                        {
                            hWnd = FindWindowEngine.Find(p.Id);
                            if (hWnd == IntPtr.Zero)
                            {
                                return;
                            }
                        }
                        else
                        {
                            hWnd = p.MainWindowHandle;
                        }


                        // When the window is minimised, restoring it is enough and
                        // SetForegroundWindow is not called.
                        if (NativeMethods.IsIconic(hWnd))//если окно свернуто
                        {
                            //рестаем окно
                            NativeMethods.ShowWindow(hWnd, SW_RESTORE);
                            return;
                        }
                        //устанавливаем передний план окна
                        NativeMethods.SetForegroundWindow(hWnd);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Проверка существует ли еще запущенные экземпляры приложения 
        /// </summary>
        [System.Security.Permissions.SecurityPermission(
                    System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        public static bool IsInstanceExist(MutexInstance mutexInstance)
        {
            bool isMutexTrue;

            string productName = Application.ProductName+mutexInstance.ToString();
            // The mutex is kept in a static field so it lives for the whole process. Appending the
            // enum name gives each MutexInstance value its own lock under the same product name.
            // The out flag is true only when this call created the named mutex.
            mutex = new System.Threading.Mutex(false, productName, out isMutexTrue);

            // The first copy creates the mutex and is reported as the only instance.
            if (isMutexTrue)
            {
                return false;
            }
            else
            {
                Process curenteProcess = Process.GetCurrentProcess();
                string curenteFullProcessMainModuleName = curenteProcess.MainModule.ModuleName;
                string curenteProcessMainModuleName = curenteFullProcessMainModuleName.Substring(0, curenteFullProcessMainModuleName.IndexOf(".exe"));
                //находим все процессы с подобным именем и перебераем их в поисках основного процесса
                foreach (Process p in Process.GetProcessesByName(curenteProcessMainModuleName))
                {
                    if (p.Id != curenteProcess.Id) //если нашли процесс не с таким ID 
                    {
                        if (p.MainModule.FileName == curenteProcess.MainModule.FileName)//сравниваем приложения имеющиеся ли процессы не самого приложения
                        {
                            //если процесс не во вкладке иконки
                            if (p.MainWindowHandle != IntPtr.Zero)
                            {
                                // In every branch below, another running copy of the same
                                // executable makes the result true.
                                return true;
                            }
                            else
                            {
                                if (FindWindowEngine.Find(p.Id) != IntPtr.Zero)
                                {
                                    return true;
                                }
                                else
                                {
                                    return true;
                                }


                            }
                           
                        }
                    }
                }

                // Getting here means the mutex already existed, so true is returned even when no
                // matching process was found.
                return true;
            }
        }

    }

    //Finds the HWND associated to a pid.
    /// <summary>
    /// Класс поиска первого экземпляра окна внутри приложения
    /// </summary>
    internal sealed class FindWindowEngine
    {
        private static IntPtr hWndFirstInstance;
        private FindWindowEngine(){}
        /// <summary>
        /// Поиск окна процесса
        /// </summary>
        /// <param name="processID">id процесса</param>
        /// <returns></returns>
        public static IntPtr Find(int processID)
        {
            // The process id is passed through lParam, and the callback reads it back with
            // ToInt32.
            NativeMethods.EnumWindows(EnumWindowsProc, (IntPtr)processID);
            return hWndFirstInstance;
        }
        /// <summary>
        /// Метод перебора конролов и проверки их на искомый процесс
        /// </summary>
        /// <param name="hWnd">окно</param>
        /// <param name="lParam">Id процесса</param>
        /// <returns></returns>
        private static bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam)
        {
            int processIdOfCurrentWindowHandle;
            // A return of -1 also stops the enumeration early, and the handle stays as it was.
            if (NativeMethods.GetWindowThreadProcessId(hWnd, out processIdOfCurrentWindowHandle) != -1)
            {
                if (processIdOfCurrentWindowHandle == lParam.ToInt32())
                {
                    // The first top-level window owned by the process ends the enumeration. The
                    // field is not cleared between calls, so a search that finds nothing returns
                    // the handle found by an earlier call, or zero.
                    hWndFirstInstance = hWnd;
                    return false;
                }
                else
                {
                    return true;
                }

            }
            return false;

        }
    }
}
