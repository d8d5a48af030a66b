/*
 * Shows photos in a tree with a zoomable preview and a property grid, and puts their GPS positions
 * on a map. OpenImagesFromImageFile turns on Ctrl multi-selection the first time it runs. It then
 * starts LoadPhotoToDrawing on a background STA thread while a wait window is shown. That thread
 * collects Photopoints from a file dialog, a folder of .jpg files or a single path. It adds tree
 * nodes and menu items through the Dispatcher and passes the coordinates to DrawPoints. Selecting
 * a node loads its image, and every later property edit on it goes to SaveService.
 */
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.EntityModel;
using Data.Gis.Model.Layer;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Source;
using Torsalin.GenUI;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.Gis.Mapping.Common;
using Torsalin.UI.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Services;
using Point = System.Windows.Point;

namespace Priravo.Bkpo.UI.Controls.Photo
{
  public partial class PhotoViewer : PersistablePageContent, IEventSubscriber
  {
    /// <summary>
    /// Holds one entry per photo that has a latitude. It is cleared and refilled on each load, and
    /// a click runs ShowOnMapCommand.
    /// </summary>
    public ObservableCollection<MenuItem> ShowMenuItems { get; }

    #region Commands

    private RelayCommand<object> showOnMapCommand;

    /// <summary>
    /// Команда перейти на карте
    /// </summary>
    public RelayCommand<object> ShowOnMapCommand => showOnMapCommand;
    /// <summary>
    /// Always allows the command; derived classes can override this to disable it.
    /// </summary>
    protected virtual bool ShowOnMapCanExecute(object obj) => true;

    #endregion
    
    /// <summary>
    /// The ImageProperty of the selected tree node, so its edits can be forwarded to SaveService.
    /// </summary>
    private ImageProperty currImgProp = null;

    private bool multiSelectionAllowed = false;

    /// <summary>
    /// A non-public TreeView property. AllowMultiSelection raises it while it reselects earlier
    /// items, then sets it back to its previous value.
    /// </summary>
    private static readonly PropertyInfo IsSelectionChangeActiveProperty = typeof(TreeView).GetProperty(
      "IsSelectionChangeActive",
      BindingFlags.NonPublic | BindingFlags.Instance
      );


    public PhotoViewer()
    {

      // ShowMenuItems and the command are created before InitializeComponent so they already exist
      // when the XAML content is built.
      showOnMapCommand = new RelayCommand<object>(
        (obj) => ShowOnMap(obj),
        ShowOnMapCanExecute
      );
      ShowMenuItems = new ObservableCollection<MenuItem>();

      InitializeComponent();
    }

    public override void PageContentLoaded()
    {

    }

    public override void PageContentUnloaded()
    {

    }



    /// <summary>
    /// Uses the new node's Tag. Removing the handler before adding it stops a node that is selected
    /// again from getting a second handler, so one edit gives one SaveService call.
    /// </summary>
    private void treeImageName_SelectedItemChanged(
      object sender, 
      RoutedPropertyChangedEventArgs<object> e
      )
    {
      if (treeImageName.SelectedItem != null)
      {
        currImgProp = ((ImageProperty)((TreeViewItem)e.NewValue).Tag);
        currImgProp.PropertyChanged -= currImgProp_PropertyChanged;
        currImgProp.PropertyChanged += currImgProp_PropertyChanged;
        OpenFile(currImgProp.ImgPath);
        propGrid.SelectedObject = currImgProp;
      }
    }

    /// <summary>
    /// Loads the image on the calling thread. With BitmapCacheOption.OnLoad the file is read in
    /// full during EndInit, so it is not held open afterwards. The zoom is refitted before and
    /// after the new source is set.
    /// </summary>
    private void OpenFile(string path)
    {
      zoomCtr.ZoomFitAndCenter(true);
      waitContainer.Visibility = Visibility.Visible;
      BitmapImage bitmapImage = new BitmapImage();
      bitmapImage.BeginInit();
      bitmapImage.UriSource = new Uri(path, UriKind.Absolute);
      bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
      imgContainer.BeginInit();
      imgContainer.Source = bitmapImage;
      bitmapImage.EndInit();
      imgContainer.EndInit();
      waitContainer.Visibility = Visibility.Hidden;
      zoomCtr.ZoomFitAndCenter(true);
    }

    /// <summary>
    /// Passes each change on the selected image's properties on to SaveService.
    /// </summary>
    private void currImgProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ImageProperty copy = sender as ImageProperty;
      SaveService.NewProperty(copy);
    }


    /// <summary>
    /// The string "null" tells LoadPhotoToDrawing to ask for files through a dialog instead of
    /// using a path.
    /// </summary>
    private void addButton_Click(object sender, RoutedEventArgs e)
    {
      OpenImagesFromImageFile("null");
    }

    /// <summary>
    /// Открыть каринки из имаи, имя передается в едиторе (перевдится в ним и проставлено в аргументах)
    /// </summary>
    /// <param name="imageFilePath"></param>
    public void OpenImagesFromImageFile(string imageFilePath)
    {
      // The SelectedItemChanged handler with its selection list is attached only on the first call.
      if (!multiSelectionAllowed)
      {
        AllowMultiSelection(treeImageName);
        multiSelectionAllowed = true;
      }
      WaitWindow ww = new WaitWindow("Загрузка фото...", true);
      Thread engThread = new Thread(LoadPhotoToDrawing);
      // Configure thread 
      engThread.IsBackground = true;
      engThread.Priority = ThreadPriority.BelowNormal; //-V3019
      // STA is needed because the worker thread opens an OpenFileDialog and message boxes.
      engThread.SetApartmentState(ApartmentState.STA);
      // The tree and the source string are packed in this order, and LoadPhotoToDrawing unpacks
      // them by index.
      engThread.Start(new object[] { treeImageName, imageFilePath });

      ww.Show();
      // Double-clicking the tree refits the preview to the view.
      treeImageName.MouseDoubleClick += (_, __) => zoomCtr.ZoomFitAndCenter(true);
    }

    /// <summary>
    /// The parameter must be an IMapController. Its active layer is replaced by a new PhotoLayer
    /// built from the tree.
    /// </summary>
    private void ShowOnMap(object mapC)
    {
      ((IMapController)mapC).ActiveLayer = new PhotoLayer(treeImageName);
    }

    /// <summary>
    /// Загрузка фотографий и отрисовка точек на карту.
    /// Процесс выполняет в отдельном потоке, т.к. занимает много времени
    /// </summary>
    private void LoadPhotoToDrawing(object arg)
    {
      try
      {
        Object[] argList = (Object[])arg;

        TreeView treeView = (TreeView)argList[0];
        String imageSource = (String)argList[1];

        // This runs on the worker thread, so the tree, the toggle and the menu list are cleared on
        // their own UI thread.
        treeView.Dispatcher.Invoke(new Action(() =>
        {
          ShowMenuItems.Clear();
          btnGeoTag.IsChecked = false;
          treeView.Items.Clear();
        }));

        List<Photopoint> photopoints = (new List<Photopoint>());
        // The "null" sentinel from addButton_Click selects the file-dialog branch.
        if (imageSource.Equals("null"))
        {
          int fileCount = 1;
          System.Windows.Forms.OpenFileDialog f = new System.Windows.Forms.OpenFileDialog();
          f.Filter = Constants.PHOTO_FILE_FILTER;
          f.Multiselect = true;
          if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            fileCount = f.FileNames.Length;
            String[] fileNames = f.FileNames;
            foreach (String path in fileNames)
            {
              var info = EntityService.GetFromFile(path);
              Photopoint pP = new Photopoint { Info = info, ImgPath = path };
              photopoints.Add(pP);
            }
          }
          // If the dialog is cancelled or no file is chosen, only a log entry is written.
          if (photopoints.Count > 0)
          {
            if (fileCount != photopoints.Count)
            {
              MessageBox.Show("Информация не найдена", "Внимание", MessageBoxButton.OK,
                MessageBoxImage.Information);
            }
          }
          else
          {
            FileService.WriteLog("Информация не найдена");
          }
        }
        else
        {

          // A folder source reads only .jpg files in its top level and keeps only those whose
          // Latitude is not null.
          if (Directory.Exists(imageSource))
          {
            string[] paths = Directory.GetFiles(imageSource, "*.jpg");
            foreach (String path in paths)
            {
              var info = EntityService.GetFromFile(path);
              Photopoint pP = new Photopoint { Info = info, ImgPath = path };
              if (info.Latitude != null)
              {
                photopoints.Add(pP);
              }
            }
          }
          else
          {
            imageSource = imageSource.Replace(@"/", @"\");
            if (!imageSource.Contains(@"\\"))
              imageSource = imageSource.Replace(@"\", @"\\");
            imageSource = imageSource.Replace('\\', '/');
            imageSource = SaveService.FixPath(imageSource);
            if(File.Exists(imageSource))
            {
              photopoints.Add(new Photopoint {
                Info = EntityService.GetFromFile(imageSource),
                ImgPath = imageSource
              });
            }
            else
            {
              FileService.WriteLog("Nothing is fond");
            }
          }
        }

        // Captured for the summary message at the end.
        int photopointsCount = photopoints.Count;
        List<GPSPoint> pntsToDraw = new List<GPSPoint>();
        foreach (Photopoint pP in photopoints)
        {
          // Photos without a latitude get no tree node, menu item or map point.
          if (pP.Info.Latitude != null)
          {
            // Invoke is synchronous, so pntsToDraw is filled on the UI thread before this loop
            // continues and before DrawPoints reads it.
            treeView.Dispatcher.Invoke(new Action(() =>
            {
              TreeViewItem item = new TreeViewItem
              {
                Header = SaveService.GetLastWord(pP.ImgPath),
                Tag = new ImageProperty(pP)
              };

              treeView.Items.Add(item);

              if (ShowMenuItems != null)
              {
                if (pP.Info.Latitude != null)
                {
                  // GPSPoint is built with longitude first.
                  pntsToDraw.Add(new GPSPoint(pP.Info.Longitude, pP.Info.Latitude));
                  MenuItem mi = new MenuItem
                  {
                    Header = SaveService.GetLastWord(pP.ImgPath),
                    Tag = pP.Info
                  };
                  mi.Click += ShowOnMapCommand.ExecuteMethod;
                  ShowMenuItems.Add(mi);
                }
              }
            }));
          }
        }
        
        // The total photo count is passed so DrawPoints can warn when some photos had no
        // coordinates.
        DrawPoints(pntsToDraw, (IMapController)argList[2], photopoints.Count);
        treeView.Dispatcher.Invoke(new Action(() =>
          {
            // Every top-level node is expanded only after all of them have been added.
            treeView.Measure(new System.Windows.Size(1000, 600));
            foreach (TreeViewItem item in treeView.Items)
            {
              item.IsExpanded = true;
            }
          }),null);

        // The summary appears only when more than Constants.ALL_PHOTO_MIN photos were loaded.
        if (photopoints.Count > Constants.ALL_PHOTO_MIN)
        {
          MessageBox.Show("Импортированно " + photopointsCount + @" фотографий\точек",
            "Загрузка завершена", MessageBoxButton.OK, MessageBoxImage.Information);

        }

      }
      catch (Exception ex)
      {
        // Shows the inner exception's message when there is one. The message is logged and shown,
        // and the thread ends without rethrowing.
        if (ex.InnerException != null)
        {
          FileService.WriteLog(ex.InnerException.Message);
          MessageBox.Show(ex.InnerException.Message, @"Внимание!!!", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else
        {
          FileService.WriteLog(ex.Message);
          MessageBox.Show(ex.Message, @"Внимание!!!", MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    private void DrawPoints(List<GPSPoint> pntsToDraw, IMapController mapC, int allPhoto)
    {

      // Nothing is drawn unless CheckLayerActial returns true.
      if (mapC.CheckLayerActial())
      {
        // Below ALL_PHOTO_MIN points, a PhotoLayer built from the tree draws itself. Otherwise a
        // new layer is filled point by point, with progress reported for each point.
        if (pntsToDraw.Count < Constants.ALL_PHOTO_MIN)
        {
          var layer = new PhotoLayer(treeImageName);
          layer.DrowContent(mapC);
          mapC.ActiveLayer = layer;
        }
        else
        {
          // Each map call runs on the map controller's dispatcher because this method is called
          // from the worker thread.
          IMap map = mapC.Dispatcher.Invoke(() => mapC.GetMap());

          ILayer layer = mapC.Dispatcher.Invoke(() => map.CreateLayer("PhotoLayer"));
          layer.ProgressUpdate(pntsToDraw.Count);
          foreach (var point in pntsToDraw)
          {
            // A point at exactly 0,0 is skipped and not drawn.
            if (point.Latitude == 0.0 && point.Longitude == 0.0) continue;

            // ConvertCoord takes latitude first, unlike the GPSPoint constructor.
            IPoint ipoint = mapC.Dispatcher.Invoke(
              () => map.ConvertCoord(point.Latitude, point.Longitude)
            );
            mapC.Dispatcher.Invoke(() => layer.AddPoint(ipoint.X, ipoint.Y, System.Drawing.Color.Blue));
            layer.ProgressUpdate();
          }
          mapC.Dispatcher.Invoke(() =>
          {
            mapC.ActiveLayer = layer;
          });
          layer.ProgressErase();
          // Above ALL_PHOTO_WITH_NORMAL_VIEW points the map is measured at its current location;
          // otherwise it is moved to its center.
          if (pntsToDraw.Count > Constants.ALL_PHOTO_WITH_NORMAL_VIEW)
            map.Measure(map.Location);
          else
            map.Location = map.MapCenter;
        }

        // Warns when fewer points were drawable than photos were counted.
        if (pntsToDraw.Count < allPhoto)
          MessageBox.Show("Информация в некоторых фотографиях\\точках отсутствует", @"Внимание", MessageBoxButton.OK,
            MessageBoxImage.Information);
      }
    }

    /// <summary>
    /// Only the OpenFile event is handled, and its argument must be an image path string. Other
    /// event types are ignored.
    /// </summary>
    public void Notify(string eventType, object args)
    {
      switch (eventType)
      {
        case GenUIEventTypes.OpenFile:
          OpenFile((string)args);
          break;
      }
    }

    /// <summary>
    /// Reports success with nothing to write, since edits reach SaveService as they happen.
    /// </summary>
    public override bool Save()
    {
      return true;
    }

    /// <summary>
    /// Включает возможность MultiSelection для TreeView
    /// TreeView по умолчанию это запрещает
    /// </summary>
    /// <param name="treeView">Дерево к которому нужно применить</param>
    public static void AllowMultiSelection(TreeView treeView)
    {
      // Выделенные items
      List<TreeViewItem> selectedItems = new List<TreeViewItem>();

      // selectedItems is captured by this handler, so each call attaches a separate handler with
      // its own list.
      treeView.SelectedItemChanged += (s, e) =>
      {
        TreeViewItem treeViewItem = treeView.SelectedItem as TreeViewItem;
        if (treeViewItem == null)
          return;

        // С Ctrl сохраняем прежнее выделение
        if (Keyboard.Modifiers == ModifierKeys.Control)
        {
          // The flag's current value is saved and raised while the earlier items are reselected,
          // then restored.
          object isActive = IsSelectionChangeActiveProperty.GetValue(treeView, null);
          IsSelectionChangeActiveProperty.SetValue(treeView, true, null);
          selectedItems.ForEach(item => item.IsSelected = true);
          IsSelectionChangeActiveProperty.SetValue(treeView, isActive, null);
        }
        else
        {
          // Without Ctrl, every remembered item except the clicked one is deselected and the list
          // starts over.
          selectedItems.ForEach(item => item.IsSelected = item == treeViewItem);
          selectedItems.Clear();
        }

        // The new item toggles: it is added if it is not in the list yet, and unselected and
        // removed if it already is.
        if (!selectedItems.Contains(treeViewItem))
        {
          selectedItems.Add(treeViewItem);
        }
        else
        {
          treeViewItem.IsSelected = false;
          selectedItems.Remove(treeViewItem);
        }
      };
    }
  }
}
