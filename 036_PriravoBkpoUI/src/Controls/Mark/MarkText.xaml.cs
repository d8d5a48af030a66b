/*
 * Dialog for picking or typing a comment for a pressed GPS point. The constructor keeps the point,
 * the navigation data and a callback, and on load builds quick-pick buttons from
 * MarkHelper.LoadData. Clicking a button reads that mark by id from YasenService and copies its
 * name into the comment box. OK rejects texts over 255 characters, otherwise passes point,
 * navigation data and text to the callback and closes; Cancel closes only.
 */
using System;
using Data.Galretia.Model.Old;
using System.Linq;
using System.Windows;
using Priravo.Bkpo.Mapx;
using Priravo.Bkpo.UI.i18n;
using Priravo.Client;
using Data.Gis.Model.Gps;
using Data.Galretia.Client;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.Mark
{
  /// <summary>
  /// MarkText.xaml 的交互逻辑
  /// </summary>
  public partial class MarkText
  {
    private gpsPoint pressedPnt;
    private NavigationData naviData;
    private Action<gpsPoint, NavigationData, string> saveCallBack;

    public MarkText(gpsPoint pressedPnt, NavigationData naviData, Action<gpsPoint, NavigationData, string> saveCallBack)
    {
      this.pressedPnt = pressedPnt;
      this.naviData = naviData;
      this.saveCallBack = saveCallBack;
      InitializeComponent();
      Loaded += MarkTextLoaded;
    }

    private MarkText()
    {

    }

    private void MarkTextLoaded(object sender, RoutedEventArgs e)
    {
      LoadButtons();
    }


    private void LoadButtons()
    {
      // Load texts and activate
      var qsets = MarkHelper.LoadData();

      // SingleOrDefault throws if several entries have isElder 1; with none, no elder button is
      // added.
      var eldest = qsets.SingleOrDefault(x => x.isElder == 1);
      if (eldest != null)
      {
        var btn = new Button
        {
          Content = eldest.markName,
          Margin = new Thickness(1),
          Width = 120,
          IsEnabled = true,
          Tag = eldest.markID
        };

        btn.Click += btn_Click;
        this.wrapContainer.Children.Add(btn);
      }

      // Load other activated texts
      var normals = qsets.SingleOrDefault(x => x.isElder == 0);
      if (normals != null)
      {
        foreach (var sets in normals.markChildren)
        {
          // Children with state 0 are skipped, so only active texts show.
          if (sets.state == 0) continue;
          var btn = new Button
          {
            Content = sets.markName,
            Margin = new Thickness(1),
            Width = 120,
            IsEnabled = true,
            Tag = sets.markID
          };

          btn.Click += btn_Click;
          this.wrapContainer.Children.Add(btn);
        }
      }

      this.wrapContainer.UpdateLayout();
    }

    private void btn_Click(object sender, RoutedEventArgs e)
    {
      // Tag holds the markID set in LoadButtons, so ToString and int.Parse give that id back.
      var targetId = int.Parse((sender as Button).Tag.ToString());
      string content;

      // The using block disposes the service once the name has been read.
      using (var yasen = new YasenService())
      {
        var row = yasen.MarkGet(targetId);
        content = row.markName;
      }

      this.txtComment.Text = content;
    }

    private void ButtonOK_Click(object sender, RoutedEventArgs e)
    {
      // A 256-character text is rejected with an error and the dialog stays open; exactly 255
      // passes.
      if (this.txtComment.Text.Length > 255)
      {
        UIMessageBox.ShowClosingMessageBox(
          i18n.Lang.MarkTooLarge,
          Lang.Error,
          MessageBoxImage.Error);
        return;
      }

      // With no callback the text is dropped, but the dialog still closes.
      saveCallBack?.Invoke(this.pressedPnt, this.naviData, this.txtComment.Text);

      this.Close();
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
