/*
 * Shows a side panel with a checkbox tree that switches map layer visibility for the parent
 * MapController. UpdateTree builds two group nodes from LayerCollection: one for StaticTable
 * layers and one for Static layers, each leaf checked to match its layer's current Visible value.
 * Checking any node sets Visible on the matching Map.Layers entries and then calls SaveDefaultSet.
 * On Load the panel sets its header, subscribes the handler and builds the tree, so
 * MapParentContoller must be assigned before the control loads.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Data.Gis.Model;

namespace Torsalin.Gis.MapX.Controls
{
    public partial class ctUserLayer : ctSidePanel
    {
        public MapController MapParentContoller{ get; set; }

        public ctUserLayer()
        {
            InitializeComponent();
        }
        public ctUserLayer(MapController MapParentContoller)        
        {
            InitializeComponent();
            this.MapParentContoller = MapParentContoller;
        }

        private void treeLayers_AfterCheck(object sender, TreeViewEventArgs e)
        {                
            // Group nodes are recognised by their text. Setting child.Checked below raises
            // AfterCheck again for each child, which sets that layer's Visible by Name and calls
            // SaveDefaultSet once more per child.
            if (e.Node.Text == "Основные")
            {
                foreach (var s in MapParentContoller.LayerCollection.Where(kvp => kvp.Value == Data.Gis.Model.MapController.LayerType.StaticTable).Select(kvp => kvp.Key))
                {
                    MapParentContoller.Map.Layers[s].Visible = e.Node.Checked;
                }
                foreach (TreeNode child in e.Node.Nodes)
                {
                    child.Checked = e.Node.Checked;
                }
            }
            else if (e.Node.Text == "Карта")
            {
                foreach (var s in MapParentContoller.LayerCollection.Where(kvp => kvp.Value == Data.Gis.Model.MapController.LayerType.Static).Select(kvp => kvp.Key))
                {
                    MapParentContoller.Map.Layers[s].Visible = e.Node.Checked;
                }
                foreach (TreeNode child in e.Node.Nodes)
                {
                    child.Checked = e.Node.Checked;
                }                
            }
            else
            {
                // Leaf nodes carry the layer key in Name, as set by UpdateTree.
                MapParentContoller.Map.Layers[e.Node.Name].Visible = e.Node.Checked;
            }
            MapParentContoller.SaveDefaultSet();
        }
       
        public void UpdateTree()
        {
            // Without a controller, the existing nodes stay as they are.
            if (MapParentContoller == null) return;
           
            treeLayers.Nodes.Clear();

            var staticTables = MapParentContoller.LayerCollection.Where(kvp => kvp.Value == Data.Gis.Model.MapController.LayerType.StaticTable)
                    .Select(kvp => kvp.Key);

            var root = new TreeNode("Основные");
            // Group nodes start checked whatever their children's state is.
            root.Checked = true;

            foreach (var s in staticTables)
            {
                // StaticTable keys with no matching StaticTablesDict property get no node.
                // Matching properties must carry DisplayNameAttribute, which supplies the label.
                var prop = typeof(Data.Gis.Model.MapController.StaticTablesDict).GetProperty(s);
                if (prop == null) continue;
                
                var name = ((System.ComponentModel.DisplayNameAttribute)Attribute.GetCustomAttribute(prop, typeof(System.ComponentModel.DisplayNameAttribute))).DisplayName;
                var t = new TreeNode(name);
                t.Name = s;
                t.Checked = MapParentContoller.Map.Layers[s].Visible;
                root.Nodes.Add(t);
            }

            var root2 = new TreeNode("Карта");
            root2.Checked = true;

            foreach (var s2 in MapParentContoller.LayerCollection.Where(kvp => kvp.Value == Data.Gis.Model.MapController.LayerType.Static)
                    .Select(kvp => kvp.Key))
            {
                // Static layers are labelled with their key.
                var t2 = new TreeNode(s2)   ;
                t2.Name = s2;
                t2.Checked = MapParentContoller.Map.Layers[s2].Visible;
                root2.Nodes.Add(t2);
            }
                   

            treeLayers.Nodes.Add(root);
            treeLayers.Nodes.Add(root2);
            treeLayers.ExpandAll();
            treeLayers.SelectedNode = root;
        }


        public void UpdateObjCount()
        {
        }

        private void ctUserLayer_Load(object sender, EventArgs e)
        {
            HeadText = "Видимость слоев";
            // The handler is attached before the tree is built.
            treeLayers.AfterCheck += treeLayers_AfterCheck;
            UpdateTree();
        }

       
    }
}
