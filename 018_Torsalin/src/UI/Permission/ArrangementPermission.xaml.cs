/*
 * Presents an arrangement tree of menu items and, for the selected item, the user groups whose
 * visibility flags apply to it, reading everything from in-memory lists held in the page's fields.
 * Tree wrappers resolve captions and children by matching each item's menu id against
 * srcAccessListTypes, while group rows read their flag from srcAccessListModels. Selecting a tree
 * node rebuilds the group list, and the copy button takes the flags shown in that list and writes
 * them onto the access-list rows of every tracked descendant. The cancel button opens a modal
 * information dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Torsalin.GenUI.Controls;

using Data.Common.Model;

using Torsalin.MetaData;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.Enums;

namespace Torsalin.UI.Permission
{
    public partial class ArrangementPermission : PersistablePageContent
    {
        /// <summary>
        /// Wraps one arrangement item for tree binding; every property looks up the access type
        /// whose AccessListId equals the item's menu id, so the item data must be
        /// ArrangementItemMenuData and a matching type must exist.
        /// </summary>
        private class ArrangementItemModel:INotifyPropertyChanged
        {
            internal readonly ArrangementItem arrangementItem = null;
            readonly IList<AccessListType> srcAccessListTypes = null;

            public ArrangementItemModel(ArrangementItem aiMenu, IList<AccessListType> acts)
            {
                this.arrangementItem = aiMenu;
                this.srcAccessListTypes = acts;
            }

            public string Name
            {
                get { return this.srcAccessListTypes.Where(it => it.AccessListId == ((ArrangementItemMenuData)this.arrangementItem.ItemData).MenuId).FirstOrDefault().Caption; }
            }

            public String Caption
            {
                get
                {
                    // Maps the matching type's one-letter class code to a display label; any other
                    // code yields the fixed prefix followed by the code, and a null code yields
                    // the prefix alone.
                    string ss = this.srcAccessListTypes.Where(it => it.AccessListId == ((ArrangementItemMenuData)this.arrangementItem.ItemData).MenuId).FirstOrDefault().ClassType;
                    if (ss != null)
                    {
                        if (ss == "Ф")
                        {
                            return "Форма";
                        }
                        else if (ss == "П")
                        {
                            return "Папка";
                        }
                        else if (ss == "К")
                        {
                            return "Коулекция";
                        }
                        else
                        {
                            return "Неопределенный тип " + ss;
                        }
                    }
                    return "Неопределенный тип " + ss;
                }
            }

            public List<ArrangementItem> Items
            {
                get
                {

                    // Keeps only children whose matching access type has a PermissionTrack, so
                    // untracked entries and their subtrees never appear in the tree; a new list is
                    // built on every read.
                    return this.arrangementItem.Childs.Where(it => this.srcAccessListTypes.Where(itt => itt.AccessListId == ((ArrangementItemMenuData)it.ItemData).MenuId).FirstOrDefault().PermissionTrack != null).ToList();
                }
            }

            public bool IsSelected
            {
                get
                {
                    // True when the item's access type carries a PermissionTrack, the same test
                    // used to filter Items.
                    return this.srcAccessListTypes.Where(it => it.AccessListId == ((ArrangementItemMenuData)this.arrangementItem.ItemData).MenuId).FirstOrDefault().PermissionTrack != null;
                }
                set
                {

                }
            }





            PropertyChangedEventHandler pce;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { pce = (PropertyChangedEventHandler)Delegate.Combine(pce, value); }
                remove { pce = (PropertyChangedEventHandler)Delegate.Remove(pce, value); }
            }

        }

        /// <summary>
        /// One row in the group list; it holds the whole access-list model list plus the object
        /// type and guid, and IsVisible re-finds its own row by object type, object guid and group
        /// id, so a row matching all three must exist.
        /// </summary>
        private class UserGroupModel : INotifyPropertyChanged
        {
            readonly UserGroup usergroup = null;
            readonly IList<AccessListModel> srcTouchedACL = null;
            readonly string objectType;
            readonly Guid objectGuid;

            public UserGroupModel(UserGroup usergroup, IList<AccessListModel> srcAccessListModels, string objectType, Guid objectGuid)
            {
                this.usergroup = usergroup;
                this.srcTouchedACL = srcAccessListModels;
                this.objectType = objectType;
                this.objectGuid = objectGuid;
            }
            public Guid UserGroupId
            {
                get { return this.usergroup.UserGroupId; }
            }
            public string Name
            {
                get { return this.usergroup.Name; }
            }
            public bool IsVisible
            {
                get
                {
                    return this.srcTouchedACL.Where(it => it.ObjectType == this.objectType && it.ObjectGuid == this.objectGuid && it.UserGroupId == this.usergroup.UserGroupId).FirstOrDefault().IsVisible;
                }
                set
                {



                }
            }

            PropertyChangedEventHandler pce;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { pce = (PropertyChangedEventHandler)Delegate.Combine(pce, value); }
                remove { pce = (PropertyChangedEventHandler)Delegate.Remove(pce, value); }
            }
        }

        /// <summary>
        /// Flat row tying a user group to an access list and the object it covers; IsVisible is the
        /// flag that the copy operation overwrites.
        /// </summary>
        private class AccessListModel
        {
            public Guid UserGroupId { get; set; }
            public string Name { get; set; }
            public bool IsVisible { get; set; }
            public Guid? AccessListId { get; set; }

            public string ObjectType { get; set; }
            public Guid? ObjectGuid { get; set; }
        }
        private IUser currentUser;
        private readonly IClientContext clientContext;
        List<string> srcConfigurations;
        readonly List<ArrangementItem> srcArrangementItems;
        IList<AccessListType> srcAccessListTypes;
        IList<AccessList> srcAccessLists;
        IList<UserGroup> srcUserGroups;


        IList<AccessListModel> srcAccessListModels;

        public ArrangementPermission()
        {
            this.InitializeComponent();
        }

        public override void Initialize(object data)
        {


        }

        public override bool Save()
        {
            return true;
        }

        void o_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {


        }

        private void initiilize()
        {







        }

        private void save2sql()
        {


        }




        /// <summary>
        /// Walks the filtered children of aiMenu; for each child it sets IsVisible on every
        /// access-list row whose AccessListId equals the child's menu id, taking the value from
        /// ugSource by group id, then recurses into that child. For example, with ugSource {A:
        /// true, B: false} and a child whose menu id has rows for A and B, those rows become true
        /// and false. ugSource must hold every group that has a row for any descendant, or the
        /// lookup throws KeyNotFoundException.
        /// </summary>
        private void CopyRightsToChild(ArrangementItemModel aiMenu, ArrangementItem aiTree, Dictionary<Guid, bool> ugSource)
        {
            if (aiMenu.Items != null)
            {


                //REVERSE CONSTRUCTION BECAUSE childs ordered by Sort property and in except case disordered items occure in Window
                for (var indexCount = aiMenu.Items.Count; --indexCount >= 0;)
                {
                    var el = aiMenu.Items[indexCount];
                    {
                        this.srcAccessListModels.Where(it => it.AccessListId == ((ArrangementItemMenuData)el.ItemData).MenuId).ToList().ForEach(item => { item.IsVisible = ugSource[item.UserGroupId]; });


                        // Wrapping the child again means the grandchildren pass through the same
                        // PermissionTrack filter, so the copy stops at untracked nodes.
                        this.CopyRightsToChild(new ArrangementItemModel(el, this.srcAccessListTypes), el, ugSource);


                    }
                }



            }
        }

        private void ctrArrangementTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if (this.ctrArrangementTree.SelectedValue != null && this.ctrArrangementTree.SelectedValue is ArrangementItemModel)
            {
                ArrangementItemModel aim = (ArrangementItemModel)this.ctrArrangementTree.SelectedValue;
                // Builds one group row per access-list row for the selected menu id, pairing it
                // with the user group of the same id; ObjectGuid is cast to Guid, so those rows
                // need a non-null ObjectGuid.
                this.ctrUserGroups.ItemsSource = this.srcAccessListModels.Where(it => it.AccessListId == ((ArrangementItemMenuData)aim.arrangementItem.ItemData).MenuId).Select(it => new UserGroupModel(this.srcUserGroups.Where(itt => itt.UserGroupId == it.UserGroupId).FirstOrDefault(), this.srcAccessListModels, it.ObjectType, (Guid)it.ObjectGuid)).ToList();
            }
            else
            {
                // Clearing the source empties the group list when nothing, or something other than
                // an ArrangementItemModel, is selected.
                this.ctrUserGroups.ItemsSource = null;
            }

        }

        private void ctrSave_Click(object sender, RoutedEventArgs e)
        {
            this.save2sql();
        }

        private void ctrCancel_Click(object sender, RoutedEventArgs e)
        {
            // Builds a borderless, fixed-size modal window hosting InfoPopupWindow; ShowDialog
            // blocks until it closes.
            System.Windows.Window about = new System.Windows.Window();

            about.Title = "Информация";
            about.Background = Brushes.White;
            about.ResizeMode = ResizeMode.NoResize;
            about.Width = 500;
            about.Height = 200;
            about.ShowInTaskbar = false; // Don't show the dialog in the Taskbar
            about.WindowStartupLocation = WindowStartupLocation.CenterScreen; // Center the dialog on the screen
            about.BorderBrush = new SolidColorBrush(Colors.Khaki);
            about.BorderThickness = new Thickness(5);
            about.WindowStyle = WindowStyle.None;
            about.Content = new InfoPopupWindow();
            
            about.ShowDialog(); // Show the dialog as a modal window
        }

        private void ctrCopyRightsToChild_Click(object sender, RoutedEventArgs e)
        {
            if (this.ctrArrangementTree.SelectedValue != null && this.ctrArrangementTree.SelectedValue is ArrangementItemModel)
            {
                ArrangementItemModel aim = (ArrangementItemModel)this.ctrArrangementTree.SelectedValue;
                // Copying only runs when the selected node has at least one tracked child.
                if (aim.Items != null && aim.Items.Count() > 0)
                {
                    Dictionary<Guid, bool> src = new Dictionary<Guid, bool>();
                    // Snapshot of the flags currently shown for the selected node, keyed by group
                    // id; Dictionary.Add throws if the same group appears twice.
                    foreach (UserGroupModel el in this.ctrUserGroups.Items)
                    {
                        src.Add(el.UserGroupId, el.IsVisible);
                    }

                    // The change lands in srcAccessListModels; a descendant node shows the new
                    // flags when it is selected, since selection rebuilds the group list from
                    // those rows.
                    this.CopyRightsToChild(aim, aim.arrangementItem, src);
                }

            }
        }
    }




}
