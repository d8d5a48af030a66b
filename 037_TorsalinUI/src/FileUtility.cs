using System;
using System.Collections.Generic;
using System.IO;

namespace Torsalin.UI
{
    /// <summary>
    /// 제품 프로필: 창 이름마다 %APPDATA%\제품 이름\창 이름.profile 파일에 "키=값" 줄로 저장한다.
    /// </summary>
    public static class FileUtility
    {
        /// <summary>
        /// Folder of the product's profiles under the roaming application data.
        /// </summary>
        public static string ProfileFolder(string productName)
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), productName);
        }

        /// <summary>
        /// The stored profile of the window, or null when none was saved.
        /// </summary>
        public static IDictionary<string, string> LoadProfile(string productName, string profileName)
        {
            string path = Path.Combine(ProfileFolder(productName), profileName + ".profile");
            if (!File.Exists(path))
                return null;

            var profile = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    profile[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
            return profile;
        }

        /// <summary>
        /// Writes the window's profile, replacing the stored one.
        /// </summary>
        public static void SaveProfile(string productName, string profileName, IDictionary<string, string> profile)
        {
            string folder = ProfileFolder(productName);
            Directory.CreateDirectory(folder);
            var lines = new List<string>();
            foreach (var pair in profile)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(Path.Combine(folder, profileName + ".profile"), lines);
        }
    }
}
