/*
 * Saves and restores each window's position, size and state as a profile of five string values,
 * kept under a product name and keyed by window name. The manager converts WindowSizeSettings to
 * and from that string dictionary and relies on FileUtility for storage. Both directions must use
 * the same five key names. WindowSizeSettings checks the state string whenever it is assigned, so
 * values from a stored profile are checked too.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI
{
    public interface IWindowSizeSettingManager
    {
        WindowSizeSettings GetWindowSizeSetting(string windowName);
        void SaveWindowSizeSetting(string windowName, WindowSizeSettings settings);
    }

    public class WindowSizeSettingManager : IWindowSizeSettingManager
    {
        /// <summary>
        /// 제품 및 개발 이름
        /// </summary>
        private string productName;

        /// <summary>
        /// Window Size Setting Manager를 초기화 합니다.
        /// </summary>
        /// <param name="newProductName">제품 및 개발 이름(%APPDATA%\Torsalin)</param>
        public WindowSizeSettingManager(string newProductName)
        {
            productName = newProductName;
        }

        /// <summary>
        /// 윈도우 이름을 기준으로
        /// 저장해 둔 WindowSize Config 를 찾아 온다.
        /// </summary>
        /// <param name="windowName">Windonw Class Name</param>
        /// <returns>창 크기 </returns>
        public WindowSizeSettings GetWindowSizeSetting(string windowName)
        {
            IDictionary<string, string> profile = FileUtility.LoadProfile(productName, windowName);

            // A null profile gives a null result, which callers must handle. Convert.ToInt32 turns
            // a null string into 0 and throws FormatException on text that is not a number.
            if (profile != null)
            {
                return new WindowSizeSettings(
                    Convert.ToInt32(profile["LocationX"]),
                    Convert.ToInt32(profile["LocationY"]),
                    Convert.ToInt32(profile["SizeWidth"]),
                    Convert.ToInt32(profile["SizeHeight"]),
                    profile["WindowState"]);
            }

            return null;
        }

        /// <summary>
        /// Window 이름과 크기 설정을 넘겨 받아 저장한다.
        /// </summary>
        public void SaveWindowSizeSetting(string windowName, WindowSizeSettings settings)
        {
            // The capacity of 5 matches the five keys written below, and these names must match
            // the keys read in GetWindowSizeSetting.
            IDictionary<string, string> profile = new Dictionary<string, string>(5);

            profile.Add("LocationX", settings.LocationX.ToString());
            profile.Add("LocationY", settings.LocationY.ToString());
            profile.Add("SizeWidth", settings.SizeWidth.ToString());
            profile.Add("SizeHeight", settings.SizeHeight.ToString());
            profile.Add("WindowState", settings.WindowState);

            FileUtility.SaveProfile(productName, windowName, profile);
        }
    }

    public class WindowSizeSettings
    {
        public int LocationX;
        public int LocationY;
        public int SizeWidth;
        public int SizeHeight;

        private string _windowState;

        public string WindowState
        {
            get { return _windowState; }
            set
            {
                try
                {
                    // Enum.Parse is case-sensitive and also accepts numeric text, so "2" parses as
                    // Maximized. A null value makes Trim throw, which the catch below turns into
                    // "Normal".
                    WindowState winState = (WindowState)Enum.Parse(typeof(WindowState), value.Trim());
                    if (winState == System.Windows.WindowState.Minimized)
                        throw new Exception("Window state can not be Minimized!");

                    // Stores the original untrimmed text, so " Maximized " passes the check and is
                    // saved with its spaces.
                    _windowState = value;
                }
                catch(Exception ex)
                {
                    // Minimized, unknown and null values all fall back to "Normal", so a restored
                    // window is never minimized.
                    _windowState = "Normal";
                }
            }
        }

        public WindowSizeSettings(int locX, int locY, int sizeW, int sizeH, string windowState)
        {
            LocationX = locX;
            LocationY = locY;
            SizeWidth = sizeW;
            SizeHeight = sizeH;
            // Goes through the property setter, so the state check also applies to values built by
            // the constructor.
            WindowState = windowState;
        }
    }
}
