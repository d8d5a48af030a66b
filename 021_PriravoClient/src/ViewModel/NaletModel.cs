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
