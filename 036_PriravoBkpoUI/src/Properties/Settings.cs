namespace Priravo.Bkpo.UI.Properties
{
	/// <summary>
	/// Пользовательские настройки БКПО (App.config, раздел userSettings)
	/// </summary>
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>Формат координат (Torsalin.Enums.CoordinatesFormatEnum)</summary>
		[global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
		public int Coordinates { get { return (int)this["Coordinates"]; } set { this["Coordinates"] = value; } }

		/// <summary>Наибольшее число полётов в выборке</summary>
		[global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("100")]
		public int MaxFlights { get { return (int)this["MaxFlights"]; } set { this["MaxFlights"] = value; } }

		/// <summary>Поправка карты по широте</summary>
		[global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
		public double MapLatPower { get { return (double)this["MapLatPower"]; } set { this["MapLatPower"] = value; } }

		/// <summary>Поправка карты по долготе</summary>
		[global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
		public double MapLonPower { get { return (double)this["MapLonPower"]; } set { this["MapLonPower"] = value; } }

		/// <summary>Расчёт времени до точки (иначе - по путевым точкам)</summary>
		[global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("True")]
		public bool IsTimeCompute { get { return (bool)this["IsTimeCompute"]; } set { this["IsTimeCompute"] = value; } }
	}
}
