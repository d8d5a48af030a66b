using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Data.Galretia.Model.Old;

namespace Priravo.Client.ViewModel
{
	/// <summary>
	/// ViewModel для Nalet: налёт и его виды работ, лётчики, группы оплаты и осмотры (детали списка налётов)
	/// </summary>
	public class NaletModel : INotifyPropertyChanged
	{
		public Nalet Nalet { get; private set; }

		public ObservableCollection<NaletWorkModel> NaletWork { get; private set; }

		public ObservableCollection<NaletLichModel> NaletLich { get; private set; }

		public ObservableCollection<NaletGruppaModel> NaletGruppa { get; private set; }

		public ObservableCollection<NaletOsmotrModel> NaletOsmotr { get; private set; }

		public NaletModel(Nalet nalet)
		{
			Nalet = nalet;
			NaletWork = new ObservableCollection<NaletWorkModel>((nalet.NaletWork ?? Enumerable.Empty<NaletWork>()).Select(x => new NaletWorkModel(x)));
			NaletLich = new ObservableCollection<NaletLichModel>((nalet.NaletLich ?? Enumerable.Empty<NaletLich>()).Select(x => new NaletLichModel(x)));
			NaletGruppa = new ObservableCollection<NaletGruppaModel>((nalet.NaletGruppa ?? Enumerable.Empty<NaletGruppa>()).Select(x => new NaletGruppaModel(x)));
			NaletOsmotr = new ObservableCollection<NaletOsmotrModel>((nalet.NaletOsmotr ?? Enumerable.Empty<NaletOsmotr>()).Select(x => new NaletOsmotrModel(x)));
			if (nalet.VS != null)
			{
				vsIdent = string.Format("{0}, {1}", nalet.VS.Marka != null && nalet.VS.Marka.Marka1 != null ? nalet.VS.Marka.Marka1.Trim() : null, nalet.VS.cNum != null ? nalet.VS.cNum.Trim() : null);
				if (nalet.VS.Dogovor != null)
					vsIdent += ", " + string.Format("дог-р № {0} от {1}", nalet.VS.Dogovor.cNum, nalet.VS.Dogovor.dDate.ToShortDateString());
			}
		}

		private string vsIdent;

		/// <summary>
		/// Воздушное судно налёта: марка, номер и договор
		/// </summary>
		public string VsIdent
		{
			get { return vsIdent; }
			set
			{
				vsIdent = value;
				OnPropertyChanged("VsIdent");
			}
		}

		/// <summary>
		/// Судно и дата полёта
		/// </summary>
		public string DisplayName
		{
			get { return Nalet.DisplayName; }
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}

	/// <summary>
	/// ViewModel для NaletLich (лётчик налёта)
	/// </summary>
	public class NaletLichModel : INotifyPropertyChanged
	{
		public NaletLich NaletLich { get; private set; }

		/// <summary>
		/// Табельный номер и имя работника (LS)
		/// </summary>
		public string WorkerFio
		{
			get { return NaletLich.LS == null ? null : (NaletLich.LS.cNomer + " " + NaletLich.LS.cName).Trim(); }
		}

		public NaletLichModel(NaletLich naletLich)
		{
			NaletLich = naletLich;
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}

	/// <summary>
	/// ViewModel для NaletGruppa (группа оплаты лётчика налёта)
	/// </summary>
	public class NaletGruppaModel : INotifyPropertyChanged
	{
		public NaletGruppa NaletGruppa { get; private set; }

		/// <summary>
		/// Работник группы: LS лётчика налёта, на которого указывает id_naletlich
		/// </summary>
		private LS Worker
		{
			get
			{
				var lich = NaletGruppa.Nalet == null || NaletGruppa.Nalet.NaletLich == null ? null
					: NaletGruppa.Nalet.NaletLich.FirstOrDefault(x => x.id == NaletGruppa.id_naletlich);
				return lich == null ? null : lich.LS;
			}
		}

		public string WorkerFio
		{
			get { var ls = Worker; return ls == null ? null : (ls.cNomer + " " + ls.cName).Trim(); }
		}

		public string WorkerFioWithoutNumber
		{
			get { var ls = Worker; return ls == null ? null : ls.cName; }
		}

		/// <summary>
		/// Учитывать группу в отчёте (столбец ConsiderInReport, 1 - да)
		/// </summary>
		public bool ConsiderInReport
		{
			get { return NaletGruppa.ConsiderInReport.GetValueOrDefault() != 0; }
			set
			{
				NaletGruppa.ConsiderInReport = value ? 1 : 0;
				OnPropertyChanged("ConsiderInReport");
			}
		}

		// n1..n6 - время налёта по группам оплаты, в минутах (как NaletWork.nTime).
		public TimeSpan FlightTimeGrp1 { get { return TimeSpan.FromMinutes((double)NaletGruppa.n1.GetValueOrDefault()); } }

		public TimeSpan FlightTimeGrp2 { get { return TimeSpan.FromMinutes((double)NaletGruppa.n2.GetValueOrDefault()); } }

		public TimeSpan FlightTimeGrp3 { get { return TimeSpan.FromMinutes((double)NaletGruppa.n3.GetValueOrDefault()); } }

		public TimeSpan FlightTimeGrp4 { get { return TimeSpan.FromMinutes((double)NaletGruppa.n4.GetValueOrDefault()); } }

		public TimeSpan FlightTimeGrp5 { get { return TimeSpan.FromMinutes((double)NaletGruppa.n5.GetValueOrDefault()); } }

		public TimeSpan FlightTimeGrp6 { get { return TimeSpan.FromMinutes((double)NaletGruppa.n6.GetValueOrDefault()); } }

		public NaletGruppaModel(NaletGruppa naletGruppa)
		{
			NaletGruppa = naletGruppa;
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}

	/// <summary>
	/// ViewModel для NaletOsmotr (осмотр налёта)
	/// </summary>
	public class NaletOsmotrModel : INotifyPropertyChanged
	{
		public NaletOsmotr NaletOsmotr { get; private set; }

		public NaletOsmotrModel(NaletOsmotr naletOsmotr)
		{
			NaletOsmotr = naletOsmotr;
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
