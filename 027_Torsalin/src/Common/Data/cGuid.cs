using System;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using System.Management;
using System.Diagnostics;

namespace Torsalin.Common.Data
{
	/// <summary>
	/// Сводное описание для cGuid.
	/// </summary>
	public static class cGuid
	{
		#region Доп поля
		private static string sUniStr_ ;
		private static string sHDD_Id_;
		/// <summary>
		/// Base time for all tick values. It is shifted by 0.1 ms per generated id, so times
		/// decoded from older ids depend on how many ids were made since.
		/// </summary>
		private static DateTime dStartDate_;
		private static UInt64 iLastTick_ = 0;
		private static byte iCnt_ = 0;
		private static Random rRnd;

		static cGuid()
		{
			sUniStr_ = "";
			iLastTick_ = 0;
			sHDD_Id_ = "";
			iCnt_ = 0;
            lockObject = new object();
		}

		#region Свойства
		#endregion
		#endregion
		#region Основные методы
		public static string Guid()
		{
			string sGuid;
			
            lock (lockObject)
            {
			// Генерим GUID
			sGuid=NumToB(TickCount())+"_"
				+GetCompId()+"_"
				+NumToB(iCnt_);
			// Нечего вытаскивать из Паблик
			iCnt_++;
                // Moving the base forward makes later tick values lower than they would be
                // otherwise.
                if (dStartDate_.AddMilliseconds(0.1) <= DateTime.Now)
                    dStartDate_ = dStartDate_.AddMilliseconds(0.1);
            }
			return sGuid;
		}
		/// <summary>
		/// Инициализация переменных для первичной генерации guid.
		/// </summary>
		public static void IniGenGuid()
		{
			sUniStr_=GetUniString();
			TickCount();
			sHDD_Id_ = GetFirstVolumeSerialNumber();
		}

        private static object lockObject;

		/// <summary>
		/// Возвращает TickCount с момента инициализации класса
		/// </summary>
		public static UInt64 TickCount()
		{
            lock (lockObject)
            {
                UInt64 iT;
                // The first call fixes the base time. Ticks are milliseconds since then,
                // truncated.
                if (dStartDate_ == DateTime.MinValue)
                {
                    dStartDate_ = DateTime.Now;
                }
                TimeSpan ts = DateTime.Now - dStartDate_;
                iT = (UInt64)ts.TotalMilliseconds;
                iLastTick_ = iT;
                return iT;
            }
		}

		public static UInt64 TickCountn()
		{
			return cGuid.TickCount();
		}

		public static DateTime GetDateTimeFromGuid(string sGuid)
		{
			// Цифры перед 1м _

			string[] aVal=sGuid.Split('_');
			string sNum = aVal[0];
			// Получаем мс с момента списано начала времени
			UInt64 iTicks=BToNum(sNum);
			// Получаем время запуска приложения.
			DateTime dStart,dRez;
			// Correct only within the same process; the base time is not stored in the id.
			dStart = dStartDate_;
			// Получаем время в прошлом для данного гуида.
			dRez = dStart.AddMilliseconds(iTicks);
			// Возвращемся.
			return dRez;
		}
		/// <summary>
		/// Сериализация UNI строки что бы подходила под гуид.
		/// </summary>
		public static string GetUniString()
		{
			// По ерунде базируется, так как присутствуют контроллеры которые выдают
			// симфирмированые дрова, которые отдают не под юникодом имя сетевого адаптера. 
			var x = from n in NetworkInterface.GetAllNetworkInterfaces()
				where n.OperationalStatus == OperationalStatus.Up
				orderby n.Speed descending 
				where n.Name != "isatap*"
				where n.Name == n.Description
				select new {UnicodeName = Convert.ToBase64String(Encoding.Unicode.GetBytes(n.Name)), WinName = n.Name, DescName = n.Description};
	
			// Если приаттачен список и не 0
			if (x!=null)
				if (x.ToArray().Length>0)
				{
					// Ставим в качестве адаптера 0.
					// Первый нормально рабочий в качестве адаптера для гуида.
					string s = x.ToArray()[0].UnicodeName;
					// Иные проверки.
					string sRez="";
					// Strips the base64 symbols + / = so the string fits in an id.
					foreach (char chr in s) {
						if (Char.IsLetterOrDigit(chr))
						{
							sRez+= chr;
						}
					}
					return sRez.Trim();
				};
			return "";
		}

		#endregion
		#region Вспомогательные
		public static string WinToUnicode(string sWin)
		{
			return Convert.ToBase64String(Encoding.Unicode.GetBytes(sWin)); 
		}

		public static string UnicodeToWin(string sUni)
		{
			return Encoding.Unicode.GetString(Convert.FromBase64String(sUni)); 
		}
		/// <summary>
		/// Перевести номер в строку с сериализацией для гуида.
		/// </summary>
		public static string NumToB(UInt64 iNum)
		{
			// The 8 little-endian bytes give 12 base64 characters, trimmed to 11. Example: 0
			// becomes AAAAAAAAAAA.
			return Convert.ToBase64String(BitConverter.GetBytes(iNum)).Trim('=');
		}
		/// <summary>
		/// Перевести строку в число.
		/// </summary>
		public static UInt64 BToNum(string sStr)
		{
			// Puts back the = padding so the length is a multiple of 4. Example: 11 characters get
			// one =.
			sStr = sStr.PadRight(sStr.Length + (4 - sStr.Length % 4) % 4, '=');
			return BitConverter.ToUInt64(Convert.FromBase64String(sStr),0);
		}
		/// <summary>
		/// Возвращает часть гуида об компьютере.
		/// </summary>
		public static string GetCompId()
		{
			// Both parts are fetched again when shorter than 4 characters, so an empty result is
			// retried on every call.
			if (sUniStr_.Length<4)
				sUniStr_=GetUniString();
			if (sHDD_Id_.Length<4)
				sHDD_Id_=GetFirstVolumeSerialNumber();

			return sUniStr_+sHDD_Id_;

		}
		/// <summary>
		/// Возвращает серийный номер диска C.
		/// </summary>
		public static string GetFirstVolumeSerialNumber()
		{
			string sResult;
			try
			{
				// Reads the volume serial of drive C through WMI; any failure gives an empty
				// string.
				ManagementObject disk=
					new ManagementObject(@"win32_logicaldisk.deviceid=""c:""");

				disk.Get();
				sResult=disk["VolumeSerialNumber"]?.ToString() ?? "";
			}
			catch (Exception Ex)
			{
				Debug.Write("Error :GetFirstVolumeSerialNumber - "+Ex.Message);
				sResult="";
			}
			return sResult;
		}
		#endregion
	}
}
