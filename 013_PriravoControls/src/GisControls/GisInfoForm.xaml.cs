/*
 * Shows a single reusable WPF window with details about objects picked on a map, or about a point
 * clicked on it. Value_OnSelect sorts the selected objects into category nodes of a tree.
 * Value_OnGetInfoAboutClickMap instead copies a ready-made WinForms tree. Each path clears the
 * previous content, may show a photo, and sets a GPSPoint as the data context of rootGrid so the
 * latitude and longitude boxes show it in the user's chosen coordinate format. The window hides
 * and reappears with the application's activation and the main window's minimize state, and
 * closing only hides it. btnFindCoord_Click sends the point in the coordinate boxes back to
 * whichever map controller is available.
 */
using Priravo.Calculation;
using Priravo.Client.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;

using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.Behaviors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torsalin.Enums;
using System.Windows.Media.Imaging;
using System.Xaml;
using System.Windows.Media;

using Torsalin.Gis.MapX;
using Torsalin.Gis.Tile;
using Priravo.Common.Model;
using Data.Gis.Model.MapController;

namespace Priravo.Controls.GisControls
{
    /// <summary>
    /// Логика взаимодействия для GisInfoForm.xaml
    /// </summary>

    public partial class GisInfoForm : Window
    {
        /// <summary>
        /// Holds the one window instance that GetInstance creates; it is never reset, because
        /// closing hides the window instead of destroying it.
        /// </summary>
        static GisInfoForm instance;               //Свойство для обеспечения Singleton-а окна
        /// <summary>
        /// Raw format value read from CoordinateFormatAdjustmentModel in SetTxtLatLon; callers read
        /// it through the CoordinatesFormat property, which reduces it to one of three families.
        /// </summary>
        CoordinatesFormatEnum coordinatesFormat;
        /// <summary>
        /// Row height recorded by ClearImage before it collapses the image row; ShowImage applies
        /// it again when a photo is shown. It stays null until ClearImage first runs.
        /// </summary>
        GridLength? previousGridLenght;
        /// <summary>
        /// Получение Singleton-а окна.
        /// </summary>
        public static GisInfoForm GetInstance()
        {
            // Created lazily on first request and returned unchanged on every later call. The
            // private constructor subscribes to Application.Current.MainWindow, so a main window
            // must exist before the first call.
            if (instance == null)
            {
                instance = new GisInfoForm();
            }
            return instance;
        }
        /// <summary>
        /// Last point shown from a map click or centred by the find button; btnFindCoord_Click puts
        /// it back into the coordinate boxes when centring fails.
        /// </summary>
        GPSPoint lastInfoPoint { get; set; }  
        /// <summary>
        /// When true, the activation handlers leave the window alone, so a closed (hidden) window
        /// does not come back when the application regains focus. It starts true and the Closing
        /// handler sets it true again.
        /// </summary>
        public bool IsHide { get; set; } 

        /// <summary>
        /// Конструктор
        /// </summary>
        private GisInfoForm()
        {

            // The controls must exist before the MouseMove subscription on treeInfo below.
            InitializeComponent();            
            // Hiding on deactivation and reshowing on activation keeps this topmost window from
            // floating over other applications.
            Application.Current.Deactivated += Current_Deactivated;
            Application.Current.Activated += Current_Activated;  
            // Minimizing or restoring the main window is routed to the same hide/show logic as
            // application deactivation and activation.
            Application.Current.MainWindow.StateChanged += MainWindow_StateChanged;
            IsHide = true;
            treeInfo.MouseMove += treeInfo_MouseMove;
            // Closing is intercepted so the singleton survives and can be shown again.
            Closing += GisInfoControl_Closing;  
        }

        void treeInfo_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A hidden or inactive window does not take keyboard focus on its own, so moving the
            // mouse over the tree gives it focus back.
            if (!this.IsActive) this.Focus();//if window has been deactivated, we active the window when mouse onto it
        }

        void MainWindow_StateChanged(object sender, EventArgs e)
        {
            // Only a Window sender is handled; any other sender is ignored.
            var thisWindow = sender as Window;
            if (thisWindow != null)
            {
                if (thisWindow.WindowState == WindowState.Minimized)
                {
                    // Null arguments are passed because both activation handlers ignore their
                    // parameters.
                    Current_Deactivated(null, null);
                }
                else
                    if (thisWindow.WindowState == WindowState.Maximized || thisWindow.WindowState == WindowState.Normal)
                    {
                        // States other than Minimized, Maximized and Normal fall through without
                        // any action.
                        Current_Activated(null, null);
                    }
            }
        }

        void Current_Activated(object sender, EventArgs e)
        {
            // Showing again and setting Topmost happen only while the window is logically open
            // (IsHide false).
            if (!IsHide)
            {
                Show();
                Topmost = true;
            }
        }        

        CoordinatesFormatEnum CoordinatesFormat
        {
            get
            {
                // Collapses the nine known formats into three families that also exist by name in
                // FormatsDegree. For example DDMM_GOST and DDMMSS_GOST both give DD_GOST, and GEO,
                // OST or any unlisted value gives DMS.
                switch (coordinatesFormat)
                {
                    case CoordinatesFormatEnum.DD:
                    case CoordinatesFormatEnum.DDMM:
                    case CoordinatesFormatEnum.DDMMSS:
                        return CoordinatesFormatEnum.DD;
                    case CoordinatesFormatEnum.DD_GOST:
                    case CoordinatesFormatEnum.DDMM_GOST:
                    case CoordinatesFormatEnum.DDMMSS_GOST:
                        return CoordinatesFormatEnum.DD_GOST;
                    case CoordinatesFormatEnum.DMS:
                    case CoordinatesFormatEnum.GEO:
                    case CoordinatesFormatEnum.OST:
                        return CoordinatesFormatEnum.DMS;
                    default:
                        return CoordinatesFormatEnum.DMS;
                }
            }
            // The setter stores the raw value; only the getter applies the mapping.
            set { coordinatesFormat = value; }
        }

        void Current_Deactivated(object sender, EventArgs e)
        {
            // Topmost is cleared after hiding so the window does not cover other applications
            // while the user works in them.
            if (!IsHide)
            {
                Hide();
                Topmost = false;
            }
        }

        void GisInfoControl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {            
            // The state is reset to Normal so the next Show does not open minimized or maximized.
            WindowState = WindowState.Normal;
            ClearImage();
            // Cancelling the close keeps the singleton usable; Hide and IsHide = true make it look
            // closed and stop the activation handlers from showing it again.
            e.Cancel = true;
            Hide();
            IsHide = true;
        }

        /// <summary>
        /// Copies a WinForms TreeNode and all its descendants into expanded WPF TreeViewItems by
        /// recursion, carrying only the node Text as the header. Recursion depth equals the depth
        /// of the source tree.
        /// </summary>
        TreeViewItem ConvertWinFormTreeViewItemToWPF(System.Windows.Forms.TreeNode winFormNode)
        {
            TreeViewItem itm = new TreeViewItem();
            itm.IsExpanded = true;
            itm.Header = winFormNode.Text;
            // A node with no children becomes a leaf item.
            if (winFormNode.Nodes != null && winFormNode.Nodes.Count > 0)
            {
                foreach (System.Windows.Forms.TreeNode node in winFormNode.Nodes)
                {
                    itm.Items.Add(ConvertWinFormTreeViewItemToWPF(node));
                }
            }
                
            return itm;
        }

        /// <summary>
        /// Expects obj to be a Tuple of the clicked GPSPoint and a WinForms tree of information
        /// about it. Only the children of the tuple's root node become top-level items, so the
        /// root's own text is not shown. Previous tree content and any photo are cleared before the
        /// new content is added.
        /// </summary>
        public void Value_OnGetInfoAboutClickMap(object obj)
        {
            this.WindowState = WindowState.Normal;
            this.treeInfo.Items.Clear();
            ClearImage();
            var t = obj as Tuple<GPSPoint, System.Windows.Forms.TreeNode>;
            if (obj!=null)
            {
                foreach (System.Windows.Forms.TreeNode node in t.Item2.Nodes)
                {
                    this.treeInfo.Items.Add(ConvertWinFormTreeViewItemToWPF(node));
                }
                // The clicked point is kept for btnFindCoord_Click and becomes the data context
                // that feeds the coordinate boxes.
                this.lastInfoPoint = t.Item1;
                this.SetTxtLatLon(this.lastInfoPoint);
            }
        }

        /// <summary>
        /// Loads a photo from a path or URI string into ctrImage and makes the image row and its
        /// splitter visible. new Uri throws for a relative path or a malformed string, and loading
        /// fails for a missing or corrupt file. The only caller catches these exceptions.
        /// </summary>
        void ShowImage(string path)
        {
            BitmapImage img = new BitmapImage();
            img.BeginInit();
            // OnLoad reads the whole image into memory during EndInit, so the file is not kept
            // open after loading.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.UriSource = new Uri(path);
            img.EndInit();
            ctrImage.Source = img;
            // If ClearImage has never run, the row keeps whatever height it already has.
            if (previousGridLenght.HasValue)
                rootGrid.RowDefinitions[5].Height = previousGridLenght.Value;
            ctrImage.Visibility = ctrSplitter.Visibility = System.Windows.Visibility.Visible;
            ctrImage.Stretch = System.Windows.Media.Stretch.Uniform;

        }
        /// <summary>
        /// Removes the photo, records rootGrid row 4's height in previousGridLenght, and collapses
        /// row 5 and the splitter. Every display path calls this first so a photo from an earlier
        /// selection never stays on screen.
        /// </summary>
        void ClearImage()
        {
            ctrImage.Source = null;
            previousGridLenght = this.rootGrid.RowDefinitions[4].Height;            
            this.rootGrid.RowDefinitions[5].Height = new GridLength(0);            
            ctrImage.Visibility = ctrSplitter.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Builds the tree from a list of selected map objects. Each object goes to the category
        /// node matching its runtime type or its named properties. Plain points are merged into one
        /// track summary at the end, and only non-empty categories are attached, in a fixed order.
        /// Every object also updates the coordinate boxes, so they end up showing the last object
        /// processed. Any exception is shown in a message box and logged, not thrown to the caller.
        /// </summary>
        public void Value_OnSelect(List<object> obj)
        {
            try
            {
                this.WindowState = WindowState.Normal;
                // DataTable entries are dropped by exact type match. If nothing remains, the
                // method returns before clearing the tree, so the previous content stays.
                var objLst = obj.Where(x => x.GetType() != typeof(System.Data.DataTable)).ToList();
                if (!objLst.Any()) return;

                ClearImage();

                // One header node per category. Empty ones are dropped at the end, so a category
                // appears only when at least one object was sorted into it.
                var treeViewItemMarshs = new TreeViewItem
                {
                    Header = "Маршруты",
                    IsExpanded = true
                };
                var treeViewItemFlyArea = new TreeViewItem
                {
                    Header = "Облеты",
                    IsExpanded = true
                };
                var treeViewItemPoints = new TreeViewItem
                {
                    Header = "Точки",
                    IsExpanded = true
                };
                var treeViewItemEvent = new TreeViewItem
                {
                    Header = "События",
                    IsExpanded = true
                };
                var treeViewItemMobileObjects = new TreeViewItem
                {
                    Header = "Подвижные объекты",
                    IsExpanded = true
                };

                var treeViewItemFires = new TreeViewItem
                {
                    Header = "Пожары",
                    IsExpanded = true
                };

                var treeViewItemISDMFire = new TreeViewItem
                {
                    Header = "Пожары ИСДМ-Рослесхоз",
                    IsExpanded = true
                };

                var treeViewItemMeteo = new TreeViewItem
                {
                    Header = "Метео",
                    IsExpanded = true
                };

                var treeViewItemFlightTask = new TreeViewItem
                {
                    Header = "Полетное задание",
                    IsExpanded = true

                };

                var treeViewItemDrawPhoto = new TreeViewItem
                {
                    Header = "Фотографии",
                    IsExpanded = true
                };

                var treeViewItemFireForecast = new TreeViewItem
                {
                    Header = "Прогноз пожара",
                    IsExpanded = true

                };

                var treeViewItemForestWatch = new TreeViewItem
                {
                    Header = "Лесной дозор",
                    IsExpanded = true
                };

                var treeViewItemAviaUnit = new TreeViewItem
                {
                    Header = "Авиаотделения",
                    IsExpanded = true
                };

                var treeViewItemCity = new TreeViewItem
                {
                    Header = "Населенные пункты",
                    IsExpanded = true
                };

                // Plain points keyed and sorted by timestamp so they can be summarized in time
                // order; a second point with the same DateTime is dropped and the first is kept.
                var treeViewItemDateTime = new SortedDictionary<DateTime, GPSPoint>();

                // Branches are tried in order, and each handled case ends with continue or with
                // the end of its else-if. Moving a branch changes which category wins for an
                // object that matches several tests.
                foreach (var item in objLst)
                {
                    if (item is GPSPoint)
                    {
                        var point = (GPSPoint)item;

                        // The point tests look at fixed positions in NamedProperties: a fire is
                        // recognised by the key at index 1, meteo and photo by index 0, and an
                        // aviation unit by index 2. Each test checks Count first so indexing
                        // cannot go out of range.
                        if (point.NamedProperties.Count > 1)
                        {
                            var pair = point.NamedProperties[1];

                            if (pair.Key.Contains("№ пожара"))
                            {
                                var treeViewItemFire = new TreeViewItem
                                {
                                    Header = "Пожар " + point.Name,
                                    IsExpanded = true

                                };
                                treeViewItemFires.Items.Add(treeViewItemFire);

                                foreach (var val in point.NamedProperties)
                                {
                                    treeViewItemFire.Items.Add(new TreeViewItem
                                    {
                                        Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                        IsExpanded = true
                                    });
                                }

                                SetTxtLatLon(point);
                                continue;
                            }
                        }

                        // A point counts as a weather station when its layer is "meteo" or when
                        // its first property key contains "КПО"; && binds tighter than ||, so the
                        // Count check guards only the second test.
                        if (point.LayerName == "meteo" || point.NamedProperties.Count>0 && point.NamedProperties[0].Key.Contains("КПО"))
                        {
                            var treeViewItemMeteoItem = new TreeViewItem
                            {
                                Header = "Метеостанция " + point.Name,
                                IsExpanded = true

                            };
                            treeViewItemMeteo.Items.Add(treeViewItemMeteoItem);

                            foreach (var val in point.NamedProperties)
                            {
                                treeViewItemMeteoItem.Items.Add(new TreeViewItem
                                {
                                    Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                    IsExpanded = true
                                });
                            }

                            SetTxtLatLon(point);
                            continue;
                        }

                        // A photo point is recognised by its first property key being exactly
                        // "Путь"; that property's value is the image location given to ShowImage.
                        if (point.NamedProperties.Count > 0 && point.NamedProperties[0].Key=="Путь")
                        {
                            //рисовалка фоток

                            var treeViewItemPhoto = new TreeViewItem
                            {
                                Header = "Фото: " + point.Name,
                                IsExpanded = true
                            };
                            treeViewItemDrawPhoto.Items.Add(treeViewItemPhoto);
                            treeViewItemPhoto.Items.Add(new TreeViewItem
                            {
                                Header = "Время: " + point.DateTime.ToString(),
                                IsExpanded = true
                            });
                            treeViewItemPhoto.Items.Add(new TreeViewItem
                            {
                                Header = "Местоположение: " + point.ToString("DMS"),
                                IsExpanded = true
                            });
                            treeViewItemPhoto.Items.Add(new TreeViewItem
                            {
                                Header = "Путь: " + point.NamedProperties[0].Value.ToString(),
                                IsExpanded = true
                            });
                            // A photo that cannot be loaded is logged and reported as an extra
                            // child node, so one bad file does not stop the rest of the selection
                            // from being shown.
                            try
                            {
                                ShowImage(point.NamedProperties[0].Value.ToString());
                            }
                            catch (Exception ex)
                            {
                                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                                treeViewItemPhoto.Items.Add(new TreeViewItem
                                {
                                    Header = "Ошибка: файл поврежден или отсутствует",
                                    IsExpanded = true
                                });
                            }
                            SetTxtLatLon(point);
                            continue;
                        }

                        // Forest watch points are split by the first key: "камера" gives a camera,
                        // "пожар" gives a fire, and anything else gives a post. The key that
                        // identified the kind is left out of the listed properties.
                        if (point.NamedProperties.Count > 0 && point.NamedProperties[0].Key.Contains("дозор"))
                        {
                            // Contains is an ordinal, case-sensitive test, so only the lowercase
                            // spellings match here and in the two filters below.
                            if (point.NamedProperties[0].Key.Contains("камера"))
                            {
                                var treeViewItemCamera = new TreeViewItem
                                {
                                    Header = "Камера",
                                    IsExpanded = true

                                };
                                treeViewItemForestWatch.Items.Add(treeViewItemCamera);
                                foreach (var val in point.NamedProperties.Where(x=>!x.Key.Contains("камера")).ToList())
                                {
                                    treeViewItemCamera.Items.Add(new TreeViewItem
                                    {
                                        Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                        IsExpanded = true
                                    });
                                }
                                SetTxtLatLon(point);
                                continue;
                            }

                            if (point.NamedProperties[0].Key.Contains("пожар"))
                            {
                                var treeViewItemFire = new TreeViewItem
                                {
                                    Header = "Пожар",
                                    IsExpanded = true

                                };
                                treeViewItemForestWatch.Items.Add(treeViewItemFire);
                                foreach (var val in point.NamedProperties.Where(x => !x.Key.Contains("пожар")).ToList())
                                {
                                    treeViewItemFire.Items.Add(new TreeViewItem
                                    {
                                        Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                        IsExpanded = true
                                    });
                                }
                                SetTxtLatLon(point);
                                continue;
                            }

                            {
                                // Fallback for forest watch points that are neither camera nor
                                // fire; keys containing lowercase "поо" are excluded from the
                                // listing.
                                var treeViewItemPost = new TreeViewItem
                                {
                                    Header = "ПОО",
                                    IsExpanded = true

                                };
                                treeViewItemForestWatch.Items.Add(treeViewItemPost);
                                foreach (var val in point.NamedProperties.Where(x => !x.Key.Contains("поо")).ToList())
                                {
                                    treeViewItemPost.Items.Add(new TreeViewItem
                                    {
                                        Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                        IsExpanded = true
                                    });
                                }
                                SetTxtLatLon(point);
                                continue;
                            }
                        }

                        // Settlements are recognised by the second property key containing "Код
                        // ОКАТО" and are listed under their own name.
                        if (point.NamedProperties.Count > 1 && point.NamedProperties[1].Key.Contains("Код ОКАТО"))
                        {
                            var treeViewItemCityItem = new TreeViewItem
                            {
                                Header = point.Name,
                                IsExpanded = true

                            };
                            treeViewItemCity.Items.Add(treeViewItemCityItem);
                            foreach (var val in point.NamedProperties)
                            {
                                treeViewItemCityItem.Items.Add(new TreeViewItem
                                {
                                    Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                    IsExpanded = true
                                });
                            }
                            SetTxtLatLon(point);
                            continue;
                        }

                        // Aviation units are recognised by the third property key containing "Осм.
                        // площадь".
                        if (point.NamedProperties.Count > 2 && point.NamedProperties[2].Key.Contains("Осм. площадь"))
                        {
                            var treeViewItemAviaUnitItem = new TreeViewItem
                            {
                                Header = point.Name,
                                IsExpanded = true

                            };
                            treeViewItemAviaUnit.Items.Add(treeViewItemAviaUnitItem);
                            foreach (var val in point.NamedProperties)
                            {
                                treeViewItemAviaUnitItem.Items.Add(new TreeViewItem
                                {
                                    Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                    IsExpanded = true
                                });
                            }
                            SetTxtLatLon(point);
                            continue;
                        }

                        // Points that matched no category are kept only for the combined summary;
                        // they get no node of their own.
                        if (!treeViewItemDateTime.ContainsKey(point.DateTime))
                            treeViewItemDateTime.Add(point.DateTime, (GPSPoint)item);

                        // Set even for points that go only into the summary, so the boxes follow
                        // the last object in the list.
                        SetTxtLatLon(point);
                    }
                    else if (item is GPSTrack)
                    {
                        // Each track gets its own numbered node: the number is the count of route
                        // nodes already added plus one, so tracks are numbered 1, 2, 3 in list
                        // order.
                        var track = (GPSTrack)item;

                        var treeViewItemMarshItem = new TreeViewItem
                        {
                            Header = "Маршрут " + (treeViewItemMarshs.Items.Count + 1),
                            IsExpanded = true

                        };
                        treeViewItemMarshs.Items.Add(treeViewItemMarshItem);

                        // The duration is the difference between the first and last track points
                        // as enumerated. An empty track makes First or Last throw, and the outer
                        // catch reports that.
                        var totalTime = track.TrackPoints.Last().Value.DateTime - track.TrackPoints.First().Value.DateTime;

                        // Average interval in seconds: three points spanning 10 minutes give 600 /
                        // 2 = 300.0. A one-point track gives 0 / 0 in double arithmetic, which is
                        // NaN rather than an exception.
                        var avgTimeDiff = totalTime.TotalSeconds / (track.TrackPoints.Count - 1);

                        string strTotalTime;
                        // Durations under a day use hh:mm:ss. Longer ones show days, hours and
                        // minutes without padding, so 1 day 2 h 5 min appears as "1д. 2:5".
                        if (totalTime.TotalDays < 1)
                        {
                            strTotalTime = totalTime.ToString(@"hh\:mm\:ss");
                        }
                        else
                        {
                            strTotalTime = String.Format("{0}д. {1}:{2}", totalTime.Days, totalTime.Hours, totalTime.Minutes);
                        }

                        treeViewItemMarshItem.Items.Add(new TreeViewItem
                        {
                            Header = "Первая точка: " + track.TrackPoints.First().Value.DateTime.ToString(),
                            IsExpanded = true
                        });

                        treeViewItemMarshItem.Items.Add(new TreeViewItem
                        {
                            Header = "Крайняя точка: " + track.TrackPoints.Last().Value.DateTime.ToString(),
                            IsExpanded = true
                        });

                        // Length is divided by 1000 and shown with three decimals, labelled as
                        // kilometres.
                        treeViewItemMarshItem.Items.Add(new TreeViewItem
                        {
                            Header = "Расстояние: " + (track.Length / 1000).ToString("0.000") + " км",
                            IsExpanded = true
                        });

                        treeViewItemMarshItem.Items.Add(new TreeViewItem
                        {
                            Header = "Время в пути: " + strTotalTime,
                            IsExpanded = true
                        });

                        treeViewItemMarshItem.Items.Add(new TreeViewItem
                        {
                            Header = "Точек фиксации: " + track.TrackPoints.Count.ToString(),
                            IsExpanded = true
                        });

                        treeViewItemMarshItem.Items.Add(new TreeViewItem
                        {
                            Header = "Среднее время м/у точками: " + avgTimeDiff.ToString("0.0") + " c",
                            IsExpanded = true
                        });

                        SetTxtLatLon(track.TrackPoints.First().Value);
                    }
                    else if (item is GPSFlyArea)
                    {
                        // A fly-around area is summarised from its boundary track the same way as
                        // a route, with the area in hectares and the area's own named properties
                        // added.
                        var flyArea = (GPSFlyArea)item;

                        var treeViewItemFlyAreaItem = new TreeViewItem
                        {
                            Header = "Облет " + (treeViewItemFlyArea.Items.Count + 1).ToString(),
                            IsExpanded = true

                        };
                        treeViewItemFlyArea.Items.Add(treeViewItemFlyAreaItem);

                        // The same first-to-last duration and per-interval average as for routes,
                        // with the same behaviour for a one-point or empty boundary track.
                        var totalTime = flyArea.TrackFlyArea.TrackPoints.Last().Value.DateTime - flyArea.TrackFlyArea.TrackPoints.First().Value.DateTime;
                        var avgTimeDiff = totalTime.TotalSeconds / (flyArea.TrackFlyArea.TrackPoints.Count - 1);

                        string strTotalTime;
                        if (totalTime.TotalDays < 1)
                        {
                            strTotalTime = totalTime.ToString(@"hh\:mm\:ss");
                        }
                        else
                        {
                            strTotalTime = String.Format("{0}д. {1}:{2}", totalTime.Days, totalTime.Hours, totalTime.Minutes);
                        }

                        treeViewItemFlyAreaItem.Items.Add(new TreeViewItem
                        {
                            Header = "Первая точка: " + flyArea.TrackFlyArea.TrackPoints.First().Value.DateTime.ToString(),
                            IsExpanded = true
                        });

                        treeViewItemFlyAreaItem.Items.Add(new TreeViewItem
                        {
                            Header = "Крайняя точка: " + flyArea.TrackFlyArea.TrackPoints.Last().Value.DateTime.ToString(),
                            IsExpanded = true
                        });
                        treeViewItemFlyAreaItem.Items.Add(new TreeViewItem
                        {
                            Header = "Расстояние по кромке: " + (flyArea.TrackFlyArea.Length / 1000).ToString("0.000") + " км",
                            IsExpanded = true
                        });
                        // Area is printed with one decimal and labelled in hectares.
                        treeViewItemFlyAreaItem.Items.Add(new TreeViewItem
                        {
                            Header = "Площадь: " + flyArea.Area.ToString("0.0") + " га",
                            IsExpanded = true
                        });
                        treeViewItemFlyAreaItem.Items.Add(new TreeViewItem
                        {
                            Header = "Время в пути: " + strTotalTime,
                            IsExpanded = true
                        });
                        treeViewItemFlyAreaItem.Items.Add(new TreeViewItem
                        {
                            Header = "Среднее время м/у точками: " + avgTimeDiff.ToString("0.0") + " c",
                            IsExpanded = true
                        });
                        // Unlike routes, a fly-around area also lists its own named properties
                        // after the computed rows.
                        foreach (var val in flyArea.NamedProperties)
                        {
                            treeViewItemFlyAreaItem.Items.Add(new TreeViewItem()
                            {
                                Header = $"{val.Key}: {((val.Value == null) ? "" : val.Value.ToString())}",
                                IsExpanded = true
                            });
                        }
                        SetTxtLatLon(flyArea.TrackFlyArea.TrackPoints.First().Value);
                    }
                    else if (item is IDrawMobObject)
                    {
                        // Mobile objects are listed by name with location, date and the location's
                        // named properties.
                        var mob = (IDrawMobObject)item;

                        var treeViewItemMob = new TreeViewItem
                        {
                            Header = mob.Name,
                            IsExpanded = true

                        };
                        treeViewItemMobileObjects.Items.Add(treeViewItemMob);
                        treeViewItemMob.Items.Add(new TreeViewItem
                        {
                            Header = "Местоположение: " + mob.GPSLocation.ToString("DMS"),
                            IsExpanded = true
                        });
                        treeViewItemMob.Items.Add(new TreeViewItem
                        {
                            Header = "Дата: " + mob.GPSLocation.DateTime.ToString("dd.MM.yyyy HH:mm:ss"),
                            IsExpanded = true
                        });


                        // Only DrawAbonent objects with a subscriber attached get the extra row;
                        // it shows the nickname, or the full name when the nickname is null or
                        // empty.
                        var abonentPoint = (item as DrawAbonent);
                        if (abonentPoint != null && abonentPoint.Abonent != null)
                            treeViewItemMob.Items.Add(new TreeViewItem
                            {
                                Header = "Абонент: " + (string.IsNullOrEmpty(abonentPoint.Abonent.cNick) ? abonentPoint.Abonent.cName : abonentPoint.Abonent.cNick),
                                IsExpanded = true
                            });



                        foreach (var val in mob.GPSLocation.NamedProperties)
                        {
                            treeViewItemMob.Items.Add(new TreeViewItem
                            {
                                Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                IsExpanded = true
                            });
                        }

                        SetTxtLatLon(mob.GPSLocation);
                    }
                    else if (item is GPSEventBase)
                    {
                        // Events are headed by their ToString text. The location's named
                        // properties are listed only for events whose text contains "метк" in any
                        // letter case.
                        var evt = (GPSEventBase)item;

                        var treeViewItemEventItem = new TreeViewItem
                        {
                            Header = evt.ToString(),
                            IsExpanded = true

                        };
                        treeViewItemEvent.Items.Add(treeViewItemEventItem);
                        treeViewItemEventItem.Items.Add(new TreeViewItem
                        {
                            Header = "Местоположение: " + evt.GPSLocation.ToString("DMS"),
                            IsExpanded = true
                        });
                        treeViewItemEventItem.Items.Add(new TreeViewItem
                        {
                            Header = "Время: " + evt.GPSLocation.DateTime.ToString(),
                            IsExpanded = true
                        });
                        treeViewItemEventItem.Items.Add(new TreeViewItem
                        {
                            Header = "Текст: " + evt.TextValue,
                            IsExpanded = true
                        });

                        // Lowercasing before Contains makes this test case-insensitive, unlike the
                        // forest watch tests above.
                        if (evt.ToString().ToLower().Contains("метк"))
                        {
                            foreach (var val in evt.GPSLocation.NamedProperties)
                            {
                                treeViewItemEventItem.Items.Add(new TreeViewItem
                                {
                                    Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                    IsExpanded = true
                                });
                            }
                        }
                        SetTxtLatLon(evt.GPSLocation);
                    }
                    else if (item is IDrawPolygon)
                    {
                        // Only ISDMFire and DrawFireForecast polygons are attached to a category.
                        // For other IDrawPolygon types the node is built but never added, so they
                        // only move the coordinate boxes.
                        var drpoligon = (IDrawPolygon)item;

                        var treeViewItemPolygonItem = new TreeViewItem
                        {
                            Header = drpoligon.Name,
                            IsExpanded = true

                        };


                        // The type test runs on item after the IDrawPolygon check, so these two
                        // types must also implement IDrawPolygon to reach this point.
                        if (item is ISDMFire)
                        {
                            treeViewItemISDMFire.Items.Add(treeViewItemPolygonItem);
                        }
                        else if (item is DrawFireForecast)
                        {
                            treeViewItemFireForecast.Items.Add(treeViewItemPolygonItem);
                        }


                        foreach (var val in drpoligon.NamedProperties)
                        {
                            treeViewItemPolygonItem.Items.Add(new TreeViewItem
                            {
                                Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                IsExpanded = true
                            });
                        }

                        // The coordinate boxes get the centroid of the first polygon, built with Y
                        // first and X second. A polygon set with no polygons leaves the boxes
                        // unchanged.
                        var polygon = drpoligon.Polygon.Polygons.FirstOrDefault();
                        if (polygon != null)
                        {
                            SetTxtLatLon(new GPSPoint(polygon.Centroid.Y, polygon.Centroid.X));
                        }
                    }
                    else if (item is MultiPolygon)
                    {
                        // A bare MultiPolygon is always listed as an ISDM fire and placed by the
                        // centroid of its first polygon.
                        var drpoligon = (MultiPolygon)item;

                        var treeViewItemPolygonItem = new TreeViewItem
                        {
                            Header = "Пожар ИСДМ",
                            IsExpanded = true

                        };

                        treeViewItemISDMFire.Items.Add(treeViewItemPolygonItem);

                        foreach (var val in drpoligon.NamedProperties)
                        {
                            treeViewItemPolygonItem.Items.Add(new TreeViewItem
                            {
                                Header = val.Key + ": " + (val.Value == null ? "" : val.Value.ToString()),
                                IsExpanded = true
                            });
                        }

                        var polygon = drpoligon.Polygons.FirstOrDefault();
                        if (polygon != null)
                        {
                            SetTxtLatLon(new GPSPoint(polygon.Centroid.Y, polygon.Centroid.X));
                        }
                    }
                    else if (item is DrawLine)
                    {
                        // A line counts as a flight plan only when its first named property key is
                        // "IsFlightPlan". Its turn-point count and length go straight under the
                        // single flight task header, so several plans share one node.
                        var drline = (DrawLine)item;

                        if (drline.NamedProperties != null && drline.NamedProperties.Count > 0)
                        {
                            var pair1 = drline.NamedProperties[0];
                            if (pair1.Key == "IsFlightPlan")
                            {
                                treeViewItemFlightTask.Items.Add(new TreeViewItem
                                {
                                    Header = "Поворотных точек: " + drline.Points.Count.ToString(),
                                    IsExpanded = true

                                });
                                treeViewItemFlightTask.Items.Add(new TreeViewItem
                                {
                                    Header = "Длина, км.: " + (drline.Length / 1000).ToString("0.000"),
                                    IsExpanded = true

                                });
                            }
                        }

                        // Any line, flight plan or not, moves the coordinate boxes to its first
                        // point when it has one.
                        var ptfirst = drline.Points.FirstOrDefault();
                        if (ptfirst != null)
                        {
                            SetTxtLatLon(ptfirst);
                        }
                    }
                }


                // A single plain point shows its own time and location; two or more are joined
                // into a track in timestamp order and summarised.
                if (treeViewItemDateTime.Count == 1)
                {
                    treeViewItemPoints.Items.Add(new TreeViewItem
                    {
                        Header = "Время: " + treeViewItemDateTime.First().Value.DateTime.ToString(),
                        IsExpanded = true
                    });

                    treeViewItemPoints.Items.Add(new TreeViewItem
                    {
                        Header = "Местоположение: " + treeViewItemDateTime.First().Value.ToString("DMS"),
                        IsExpanded = true
                    });
                }
                else if (treeViewItemDateTime.Count > 1)
                {
                    // The sorted dictionary gives the track its points in time order, so first and
                    // last are the earliest and latest timestamps.
                    var track = new GPSTrack("1", treeViewItemDateTime);
                    var totalTime = track.TrackPoints.Last().Value.DateTime - track.TrackPoints.First().Value.DateTime;
                    var avgTimeDiff = totalTime.TotalSeconds / (track.TrackPoints.Count - 1);

                    // Distance in km rounded to three decimals, with a midpoint going away from
                    // zero; the speed below uses this rounded value.
                    var distance = Math.Round(track.Length / 1000, 3, MidpointRounding.AwayFromZero);

                    treeViewItemPoints.Items.Add(new TreeViewItem
                    {
                        Header = "Первая точка: " + track.TrackPoints.First().Value.DateTime.ToString(),
                        IsExpanded = true
                    });

                    treeViewItemPoints.Items.Add(new TreeViewItem
                    {
                        Header = "Крайняя точка: " + track.TrackPoints.Last().Value.DateTime.ToString(),
                        IsExpanded = true
                    });

                    treeViewItemPoints.Items.Add(new TreeViewItem
                    {
                        Header = "Расстояние: " + distance.ToString() + " км",
                        IsExpanded = true
                    });

                    treeViewItemPoints.Items.Add(new TreeViewItem
                    {
                        Header = "Среднее время м/у точками: " + avgTimeDiff.ToString("0.0") + " c",
                        IsExpanded = true
                    });

                    // Speed is shown only for a positive duration, which keeps out division by
                    // zero when all timestamps are equal. For example, 12.5 km over 0.5 h gives
                    // "25 км/ч".
                    if (totalTime.TotalHours > 0)
                    {
                        treeViewItemPoints.Items.Add(new TreeViewItem
                        {
                            Header = "Расчетная скорость: " + (distance / totalTime.TotalHours).ToString("0") + " км/ч",
                            IsExpanded = true
                        });
                    }
                }

                // The tree is cleared only after all nodes are built, so an exception while
                // building leaves the previous content in place.
                treeInfo.Items.Clear();
                if (treeViewItemMobileObjects.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemMobileObjects);
                if (treeViewItemPoints.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemPoints);
                if (treeViewItemMarshs.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemMarshs);
                if (treeViewItemFlyArea.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemFlyArea);
                if (treeViewItemFires.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemFires);
                if (treeViewItemEvent.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemEvent);               
                if (treeViewItemISDMFire.Items.Count > 0)                
                    treeInfo.Items.Add(treeViewItemISDMFire);     
                if (treeViewItemMeteo.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemMeteo);      
                if (treeViewItemFlightTask.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemFlightTask);      
                if (treeViewItemDrawPhoto.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemDrawPhoto);      
                if (treeViewItemFireForecast.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemFireForecast);       
                if (treeViewItemForestWatch.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemForestWatch);   
                if (treeViewItemAviaUnit.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemAviaUnit);      
                if (treeViewItemCity.Items.Count > 0)
                    treeInfo.Items.Add(treeViewItemCity);


                // Selecting the first top-level category gives the tree an initial selection.
                if (treeInfo.Items.Count > 0)
                {
                    (treeInfo.Items[0] as TreeViewItem).IsSelected = true;
                }
            }
            catch (Exception ex)
            {
                // Errors in any branch are reported to the user and logged, not propagated to the
                // map code that called this method.
                MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
        /// <summary>
        /// A null point is ignored. Otherwise the current format setting is read again on every
        /// call, reduced by CoordinatesFormat, and parsed by name into FormatsDegree for both
        /// coordinate boxes. The point becomes rootGrid's data context, which btnFindCoord_Click
        /// reads back.
        /// </summary>
        void SetTxtLatLon(GPSPoint pnt)
        {
            if (pnt != null)
            {
                coordinatesFormat = RC.Get<CoordinateFormatAdjustmentModel>().CoordinateFormat;
                // Enum.Parse throws if FormatsDegree lacks a member with the same name as the
                // reduced format, so the two enums must keep DD, DD_GOST and DMS in step.
                var format = (FormatsDegree)Enum.Parse(typeof(FormatsDegree), CoordinatesFormat.ToString());
                CoordinateBoxBehavior.SetFormatDegree(txtLat, format);
                CoordinateBoxBehavior.SetFormatDegree(txtLon, format);

                rootGrid.DataContext = pnt;
            }
        }

        /// <summary>
        /// Centres the current map on the point in rootGrid's data context and asks the map to show
        /// information about it. Any failure, including a zero coordinate or a missing data
        /// context, is swallowed and the boxes are reset to lastInfoPoint.
        /// </summary>
        private void btnFindCoord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The MapX controller is preferred, but only while it is a MapController whose map
                // control and axMap exist; otherwise the web map controller is used.
                IMapController mapcntr = RC.Get<IMapController>("CurrentMapX");
                if (mapcntr != null)
                {
                    var mapx = mapcntr as Torsalin.Gis.MapX.MapController;
                    if (mapx == null || mapx.MapControl == null || mapx.MapControl.axMap == null)
                        mapcntr = null;
                }

                if (mapcntr == null)
                    mapcntr = RC.Get<IMapController>("CurrentWebMap");

                // With neither controller available, the click does nothing.
                if (mapcntr != null)
                {
                    var pnt = rootGrid.DataContext as GPSPoint;
                    // A latitude or longitude of exactly zero counts as "not entered" and goes to
                    // the catch block below.
                    if (pnt.Latitude == 0 || pnt.Longitude == 0)
                        throw new TorsalinException("Не указаны координаты");

                    // Updated before centring, so a later failure restores this point rather than
                    // the one shown earlier.
                    lastInfoPoint = pnt;

                    mapcntr.CenteringToObject(pnt.GetBoundingBox());
                    mapcntr.ChangeInfoAboutPoint(pnt);
                }
            }
            catch
            {
                // Writing lastInfoPoint back into the data context drops whatever the user typed
                // into the boxes.
                SetTxtLatLon(lastInfoPoint);
            }
        }
    }
}
