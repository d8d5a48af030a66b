/*
 * Lets the user enter a mark name and stores it as a MarkEventType, using the same text for code
 * and name, only if no record already has that name. The Save button runs Save, which looks up the
 * name and, when it is free, writes the record in a transaction, all inside one OrmLite
 * connection. On success the optional update callback runs and the page closes with its Data. On a
 * duplicate an error box is shown and the page stays open. Cancel closes without saving.
 */
using System;
using Data.Galretia.Model.Old;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using Priravo.Bkpo.UI.i18n;
using Priravo.Client;
using Priravo.Client.Settings;
using Data.Common.Helper;
using Data.Common.Model;
using Data.Common.Service;
using Data.Galretia.Client;
using Torsalin.GenUI.Controls;

namespace Priravo.Bkpo.UI.Controls.Mark
{
  /// <summary>
  /// MarkCard.xaml 的交互逻辑
  /// </summary>
  public partial class MarkCard : UIPageContent
  {
    private Action udpateMethod;

    public MarkCard()
    {
      InitializeComponent();
      base.Loaded += MarkCardLoaded;
    }

    private void MarkCardLoaded(object sender, RoutedEventArgs e)
    {
      // Focus goes to the name box on load so the user can type at once.
      this.txtMarkName.Focus();
      this.Title = i18n.Lang.MarkCard;
    }

    public override void Initialize(object data)
    {

    }

    private bool Save()
    {
      // 检测是否重名
      var newMark = new MarkEventType()
      {
        markCode = this.txtMarkName.Text,
        markName = this.txtMarkName.Text,
        userID = 0,
      };

      MarkEventType stillno = null;
      OrmLite.Connection((db) =>
      {
        // SingleOrDefault throws if more than one stored row already has this name.
        stillno = db.Select<MarkEventType>(c => c.markName == newMark.markName).SingleOrDefault();
        if (stillno == null)
        {
          //保存Mark信息
          newMark.markCode = newMark.markName;
          db.UseTransaction((tdb) =>
          {
            if (newMark.markID <= 0)
            {
              //create
              newMark.userID = 0;
              tdb.Save(newMark, true);
            }
            else
            {
              tdb.Update(newMark);
            }
          });
        }
      });


      // stillno is filled inside the connection lambda, so non-null here means the name was taken
      // and nothing was written.
      if (stillno == null)
      {
        udpateMethod?.Invoke();

        return true;
      }

      UIMessageBox.ShowClosingMessageBox(i18n.Lang.MarkAlreadyExist, Lang.Error);
      return false;
    }

    private void ctrSave_Click(object sender, RoutedEventArgs e)
    {
      if (Save())
      {
        this.CloseUIPageContent(this.Data);
      }
    }

    private void ctrCancel_Click(object sender, RoutedEventArgs e)
    {
      this.CloseUIPageContent(this.Data);
    }
  }
}
