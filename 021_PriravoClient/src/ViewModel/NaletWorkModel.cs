/*
 * Wraps a NaletWork row for display and editing. Most getters walk related entities and return
 * null when a link is missing. WorkDateTimeLength maps the stored minute count onto a time of day,
 * so a picker can edit it. ImageSource picks one of four shared icons from minKod.
 * UpdateImageSource fills minKod from the fire's last dynamics record; the constructor calls it,
 * and callers must call it again after that data changes. Setters write straight to the entity and
 * never raise PropertyChanged; callers use OnPropertyChanged for that.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;

namespace Priravo.Client.ViewModel
{
	/// <summary>
	/// ViewModel для NaletWork
	/// </summary>
	public class NaletWorkModel : INotifyPropertyChanged
	{
		public NaletWork NaletWork { get; private set; }

		public string WorkType
		{
			get
			{
				if (NaletWork.Vrem == null)
				{
					return null;
				}
				return NaletWork.Vrem.vrem1;
			}
		}

		public TimeSpan WorkTimeLength
		{
			get
			{
				// nTime counts minutes, so 90 gives 01:30:00.
				return new TimeSpan(0, NaletWork.nTime, 0);
			}
		}

		public DateTime WorkDateTimeLength
		{
			get
			{
				// Adds nTime minutes to today's midnight; 1500 minutes lands on 01:00 of the next
				// day.
				return DateTime.Now.Date.AddMinutes(NaletWork.nTime);
			}
			set
			{
				// Only the time of day is read back, so the date part is dropped: 1500 minutes
				// comes back as 60. Seconds are truncated by the int cast.
				NaletWork.nTime = (int)value.TimeOfDay.TotalMinutes;
			}
		}

		public string FireIdent
		{
			get
			{
				// Gives "№{nNumber}, {alo} (№{nNumberLes}, {leshoz})". A null ALO or Leshoz leaves
				// its name empty, and a null Fires leaves both halves empty, giving a single
				// space.
				return string.Format("{0} {1}", NaletWork.Fires != null ? string.Format("№{0}, {1}", NaletWork.Fires.nNumber, NaletWork.Fires.ALO != null ? NaletWork.Fires.ALO.alo_sokr.Trim() : null) : null, NaletWork.Fires != null ? string.Format("(№{0}, {1})", NaletWork.Fires.nNumberLes, NaletWork.Fires.Leshoz != null ? NaletWork.Fires.Leshoz.name_lesh.Trim() : null) : null);
			}
		}

		public Decimal? WaterfallCount
		{
			get
			{
				return NaletWork.nSliv;
			}
		}

		public Decimal? ActionsCount
		{
			get
			{
				return NaletWork.nVozd;
			}
		}
		public string AccordenceName
		{
			get
			{
				if (NaletWork.Prinad == null)
				{
					return null;
				}
				return NaletWork.Prinad.pri_sokr;
			}
		}
		public DateTime? DataNalet
		{
			get
			{
				if (NaletWork.Nalet == null)
				{
					return null;
				}
				return NaletWork.Nalet.dPolet;
			}
		}

		public string BortNumber
		{
			get
			{
				return Nullify.Get(NaletWork, e => e.Nalet, e => e.VS, e => {
					// Trims the board number only when it is present, returning null otherwise.
					if (e.cNum == null)
					{
						return null;
					}
					return e.cNum.Trim();
				});
			}
		}
		public string ShortMarka
		{
			get
			{
				return Nullify.Get(NaletWork, e => e.Nalet, e => e.VS, e =>
				{
					if (e.Marka == null)
					{
						return null;
					}
					return e.Marka.Marka1;
				});
			}
		}
		public string FullMarka
		{
			get
			{
				return Nullify.Get(NaletWork, e => e.Nalet, e => e.VS, e => e.DisplayName.Trim());
			}
		}

		/// <summary>
		/// Each Lazy loads its icon once, on first use, and all instances share it.
		/// </summary>
		private static Lazy<BitmapImage> activeNaletFireImage = new Lazy<BitmapImage>(() =>
		{
			var image = new BitmapImage();

			image.BeginInit();
			image.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/fire_red_nalet.ico", UriKind.Absolute);
			image.EndInit();

			return image;
		});

		private static Lazy<BitmapImage> localizedNaletFireImage = new Lazy<BitmapImage>(() =>
		{
			var image = new BitmapImage();

			image.BeginInit();
			image.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/fire_green_nalet.ico", UriKind.Absolute);
			image.EndInit();

			return image;
		});

		private static Lazy<BitmapImage> kchsNaletFireImage = new Lazy<BitmapImage>(() =>
		{
			var image = new BitmapImage();

			image.BeginInit();
			image.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/fire_kchs_nalet.ico", UriKind.Absolute);
			image.EndInit();

			return image;
		});

		private static Lazy<BitmapImage> liqvidatedNaletFireImage = new Lazy<BitmapImage>(() =>
		{
			var image = new BitmapImage();

			image.BeginInit();
			image.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/fire_black_nalet.ico", UriKind.Absolute);
			image.EndInit();

			return image;
		});

		/// <summary>
		/// Stays 0 until a dynamics record sets it, and is -100 when there is no fire; in both
		/// cases no icon is shown.
		/// </summary>
		private decimal minKod;
		public object ImageSource
		{
			get
			{
				// The codes 5, 7 and 8 pick the green, black and kchs icons. Any other positive
				// code, for example 3, picks the red icon. Zero or below gives null.
				if (minKod > 0)
				{
					if (minKod == 5)
					{
						return localizedNaletFireImage.Value;
					}
					if (minKod == 7)
					{
						return liqvidatedNaletFireImage.Value;
					}
					if (minKod == 8)
					{
						return kchsNaletFireImage.Value;
					}
					return activeNaletFireImage.Value;
				}
				return null;
			}
		}

		public Decimal? TrainingJump
		{
			get
			{
				return NaletWork.TrainingJump;
			}
			set
			{
				NaletWork.TrainingJump = value;
			}
		}

		public Decimal? TrainingDescent
		{
			get
			{
				return NaletWork.TrainingDescent;
			}
			set
			{
				NaletWork.TrainingDescent = value;
			}
		}

		public NaletWorkModel(NaletWork naletWork)
		{
			NaletWork = naletWork;
			UpdateImageSource();
		}
		public void UpdateImageSource()   
		{
			Fires fire = NaletWork.Fires;
			if (fire != null)
			{
				Dinamika dynamic = QueryExpressions.LastDinamic(fire);
				// When the fire has no dynamics record, minKod keeps its previous value, which is
				// 0 on the first call.
				if (dynamic != null)
				{
					minKod = dynamic.kod;
				}
			}
			else
			{
				minKod = -100;
			}
		}
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means a handler removed between the check and the call
			// cannot cause a null invocation.
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
