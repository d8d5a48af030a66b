/*
 * Lets the user view and change the MapX display styles held by a MapController: for each mobile
 * object (symbol, label, track and fly area), plus shared styles for the flight plan and ISDM
 * objects. Load fills the tree from MobileObjectsStyle and selects the first node. AfterSelect
 * then stores that entry in CurrentMobObj and repaints the per-object panels. Each Paint handler
 * turns a stored style string back into a Style and draws a sample. Each Click handler opens the
 * matching Pick dialog and writes the re-serialized string back; per-object changes are then
 * passed to OnSetStyleToMobObj.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Data.Gis.Model.BaseObject;
using MapXLib;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using System.IO;

namespace Torsalin.Gis.MapX.Controls
{
    public partial class ctStyleSelector : UserControl
    {
        /// <summary>
        /// Parameterless constructor leaves ParentMapController null, and Load then skips filling
        /// the tree.
        /// </summary>
        public ctStyleSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the controller whose MobileObjectsStyle, FlightPlanStyle and ISDMStyle the
        /// handlers below read and write.
        /// </summary>
        public ctStyleSelector(MapController ParentMapController)
        {
            InitializeComponent();

            this.ParentMapController = ParentMapController;
        }

        /// <summary>
        /// Source and target of the styles shown here; only the constructor sets it.
        /// </summary>
        private MapController ParentMapController { get; set; }

        /// <summary>
        /// Выбранный в списке мобильный объект
        /// </summary>
        private IDrawMobObject CurrentMobObj;

        /// <summary>
        /// Идентификатор для стиля трека точки маршрута задания
        /// </summary>
        private string constIdForFlPl = "FlightPlanStyle";

        /// <summary>
        /// Обновляет состояние подвижных объектов
        /// </summary>
        public void RefreshDrawStyles()
        {
            // Reruns the Load handler so the tree and panels reflect the controller's current
            // contents; the handler ignores the sender and the empty args.
            ctStyleSelector_Load(this, new EventArgs());
        }

        public void ctStyleSelector_Load(object sender, EventArgs e)
        {
            // Clearing first means repeated loads through RefreshDrawStyles replace the list
            // instead of appending to it. CurrentMobObj is not reset here and keeps its value
            // until a node is selected.
            treeMOlist.Nodes.Clear();

            //Подвижные объекты
            if (ParentMapController != null)
            {
                // Entries are sorted by Label under the default string ordering, so the node
                // selected below is the one with the smallest label.
                foreach (var p in ParentMapController.MobileObjectsStyle.OrderBy(x => x.Value.Label))
                {
                    var treeItem = new TreeNode();
                    // Nick is preferred as display text, falling back to Label when Nick is null
                    // or empty; for example, an empty Nick with Label "A12" shows "A12".
                    treeItem.Text = string.IsNullOrEmpty(p.Value.Nick) ? p.Value.Label : p.Value.Nick;
                    // The dictionary key goes into Name because AfterSelect and AfterCheck look
                    // the object up again by e.Node.Name.
                    treeItem.Name = p.Key;
                    // Checked mirrors autocentering membership: any non-empty AutoCenteringGroup
                    // ticks the box. It is set before the node joins the tree, so loading does not
                    // raise AfterCheck.
                    treeItem.Checked = !string.IsNullOrEmpty(p.Value.AutoCenteringGroup);
                    treeMOlist.Nodes.Add(treeItem);
                }

                // Panel1 is the split container's fixed panel, so the 250-pixel list width is kept
                // when the control is resized.
                ctrSplitCont.SplitterDistance = 250;

                if (treeMOlist.Nodes.Count > 0)
                {
                    // Setting SelectedNode raises AfterSelect, which loads CurrentMobObj and
                    // repaints the per-object panels; with no entries nothing is selected.
                    treeMOlist.SelectedNode = treeMOlist.Nodes[0];
                }
            }            

            //Стили на маршрут задания
            pnlFlightPlanLine.Invalidate();
            // Invalidate only queues a repaint; the Paint handlers below read FlightPlanStyle and
            // ISDMStyle at the moment they run.
            pnlFlightPlanPoint.Invalidate();
            pnlFlightPlanText.Invalidate();

            //Стили на объекты ИСДМ
            pnlISDM.Invalidate();
            pnlISDMText.Invalidate();
        }

        private void treeMOlist_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeMOlist.Nodes.Count > 0)
            {
                // Makes the selected node's object the target of every per-object Paint and Click
                // handler, looked up by the key stored in Name.
                this.CurrentMobObj = ParentMapController.MobileObjectsStyle[e.Node.Name];

                // Repaints the six per-object panels so they show the newly selected object's
                // symbol, label, track and fly area samples.
                pnlSymbol.Invalidate();
                pnlText.Invalidate();
                pnlLine.Invalidate();
                pnlPoint.Invalidate();
                pnlFlyArea.Invalidate();
                pnlFlyAreaText.Invalidate();
            }
        }        

        #region Стили мобильного объекта

        /// <summary>
        /// Deserialize rebuilds a MapX Style from the object's stored string, keyed by its ID, and
        /// a symbol sample is drawn straight into the panel's native device context.
        /// </summary>
        private void pnlSymbol_Paint(object sender, PaintEventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style symbolStyle = StyleWork.Deserialize(CurrentMobObj.Style, CurrentMobObj.ID);
                Rectangle symbolRect = new RectangleClass();
                // The sample area is inset 5 pixels from the top-left; for the 85-pixel panel, Set
                // receives 5, 5, 80, 80.
                symbolRect.Set(5, 5, this.pnlSymbol.Width - 5, this.pnlSymbol.Height - 5);
                // GetHdc hands the panel's device context to MapX as an integer handle, and
                // ReleaseHdc must follow because the Graphics cannot draw while that handle is
                // held.
                symbolStyle.DrawSymbolSample(e.Graphics.GetHdc().ToInt32(), symbolRect);
                e.Graphics.ReleaseHdc();
            }
        }        

        /// <summary>
        /// Deserializes a fresh Style and lets the user edit it in the MapX symbol dialog. Only
        /// when PickSymbol returns true does it store the result, repaint and notify the
        /// controller.
        /// </summary>
        private void pnlSymbol_Click(object sender, EventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style symbolStyle = StyleWork.Deserialize(CurrentMobObj.Style, CurrentMobObj.ID);
                if (symbolStyle.PickSymbol())
                {
                    // Writing the serialized string back is what keeps the choice, because the
                    // local Style is dropped when the handler returns.
                    CurrentMobObj.Style = StyleWork.Serialize(symbolStyle);
                    this.pnlSymbol.Invalidate();
                    
                    // Hands the changed object to the controller so it can act on the new style;
                    // the flight plan and ISDM handlers make no such call.
                    ParentMapController.OnSetStyleToMobObj(CurrentMobObj);
                }
            }
        }

        /// <summary>
        /// Reads the same Style string as the symbol panel, but draws a text sample with a fixed
        /// caption.
        /// </summary>
        private void pnlText_Paint(object sender, PaintEventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style textStyle = StyleWork.Deserialize(CurrentMobObj.Style, CurrentMobObj.ID);
                Rectangle textRect = new RectangleClass();
                textRect.Set(5, 5, this.pnlText.Width - 5, this.pnlText.Height - 5);
                textStyle.DrawTextSample(e.Graphics.GetHdc().ToInt32(), textRect, "Подпись");
                e.Graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// Symbol and label both live in CurrentMobObj.Style, so PickText edits the text settings
        /// of the same serialized style that pnlSymbol shows.
        /// </summary>
        private void pnlText_Click(object sender, EventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style textStyle = StyleWork.Deserialize(CurrentMobObj.Style, CurrentMobObj.ID);
                if (textStyle.PickText())
                {
                    CurrentMobObj.Style = StyleWork.Serialize(textStyle);
                    this.pnlText.Invalidate();

                    ParentMapController.OnSetStyleToMobObj(CurrentMobObj);
                }
            }
        }

        #endregion

        #region Стили трека

        /// <summary>
        /// Track samples come from TrackStyle: this panel draws a line sample, and pnlPoint draws a
        /// symbol sample from the same string.
        /// </summary>
        private void pnlLine_Paint(object sender, PaintEventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style trackStyle = StyleWork.Deserialize(CurrentMobObj.TrackStyle, CurrentMobObj.ID);
                Rectangle trackRect = new RectangleClass();
                trackRect.Set(5, 5, this.pnlLine.Width - 5, this.pnlLine.Height - 5);
                trackStyle.DrawLineSample(e.Graphics.GetHdc().ToInt32(), trackRect);
                e.Graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// PickLine here and PickSymbol in pnlPoint_Click both write back to TrackStyle, so track
        /// line and track point edits update one stored string.
        /// </summary>
        private void pnlLine_Click(object sender, EventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style trackStyle = StyleWork.Deserialize(CurrentMobObj.TrackStyle, CurrentMobObj.ID);
                if (trackStyle.PickLine())
                {
                    CurrentMobObj.TrackStyle = StyleWork.Serialize(trackStyle);
                    this.pnlLine.Invalidate();

                    ParentMapController.OnSetStyleToMobObj(CurrentMobObj);
                }
            }
        }

        private void pnlPoint_Paint(object sender, PaintEventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style pointStyle = StyleWork.Deserialize(CurrentMobObj.TrackStyle, CurrentMobObj.ID);
                Rectangle pointRect = new RectangleClass();
                pointRect.Set(5, 5, this.pnlPoint.Width - 5, this.pnlPoint.Height - 5);
                pointStyle.DrawSymbolSample(e.Graphics.GetHdc().ToInt32(), pointRect);
                e.Graphics.ReleaseHdc();
            }
        }

        private void pnlPoint_Click(object sender, EventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style pointStyle = StyleWork.Deserialize(CurrentMobObj.TrackStyle, CurrentMobObj.ID);
                if (pointStyle.PickSymbol())
                {
                    CurrentMobObj.TrackStyle = StyleWork.Serialize(pointStyle);
                    this.pnlPoint.Invalidate();

                    ParentMapController.OnSetStyleToMobObj(CurrentMobObj);
                }
            }
        }

        #endregion

        #region Стили зоны

        /// <summary>
        /// Fly area samples come from FlyAreaStyle: this panel draws a region sample, and
        /// pnlFlyAreaText draws a text sample from the same string.
        /// </summary>
        private void pnlFlyArea_Paint(object sender, PaintEventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style areaBorderStyle = StyleWork.Deserialize(CurrentMobObj.FlyAreaStyle, CurrentMobObj.ID);
                Rectangle areaBorderRect = new RectangleClass();
                areaBorderRect.Set(5, 5, this.pnlFlyArea.Width - 5, this.pnlFlyArea.Height - 5);
                areaBorderStyle.DrawRegionSample(e.Graphics.GetHdc().ToInt32(), areaBorderRect);
                e.Graphics.ReleaseHdc();
            }
        }
        
        private void pnlFlyArea_Click(object sender, EventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style areaBorderStyle = StyleWork.Deserialize(CurrentMobObj.FlyAreaStyle, CurrentMobObj.ID);
                if (areaBorderStyle.PickRegion())
                {
                    CurrentMobObj.FlyAreaStyle = StyleWork.Serialize(areaBorderStyle);
                    this.pnlFlyArea.Invalidate();

                    ParentMapController.OnSetStyleToMobObj(CurrentMobObj);
                }
            }
        }

        /// <summary>
        /// The sample rectangle is sized from pnlFlyArea, which the designer gives the same
        /// 85-pixel size as this panel.
        /// </summary>
        private void pnlFlyAreaText_Paint(object sender, PaintEventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style areaTextStyle = StyleWork.Deserialize(CurrentMobObj.FlyAreaStyle, CurrentMobObj.ID);
                Rectangle areaTextRect = new RectangleClass();
                areaTextRect.Set(5, 5, this.pnlFlyArea.Width - 5, this.pnlFlyArea.Height - 5);
                areaTextStyle.DrawTextSample(e.Graphics.GetHdc().ToInt32(), areaTextRect, "Подпись");
                e.Graphics.ReleaseHdc();
            }
        }

        private void pnlFlyAreaText_Click(object sender, EventArgs e)
        {
            if (CurrentMobObj != null)
            {
                Style areaTextStyle = StyleWork.Deserialize(CurrentMobObj.FlyAreaStyle, CurrentMobObj.ID);
                if (areaTextStyle.PickText())
                {
                    CurrentMobObj.FlyAreaStyle = StyleWork.Serialize(areaTextStyle);
                    this.pnlFlyAreaText.Invalidate();

                    ParentMapController.OnSetStyleToMobObj(CurrentMobObj);
                }
            }
        }

        #endregion

        #region Стили маршрута задания

        /// <summary>
        /// Flight plan samples read the single FlightPlanStyle string on the controller,
        /// deserialized under the fixed ID in constIdForFlPl; a null string leaves the panel blank.
        /// </summary>
        private void pnlFlightPlanLine_Paint(object sender, PaintEventArgs e)
        {
            if(ParentMapController.FlightPlanStyle != null)
            {
                Rectangle trackRect = new RectangleClass();
                Style trackStyle = StyleWork.Deserialize(ParentMapController.FlightPlanStyle, constIdForFlPl);
                trackRect.Set(5, 5, this.pnlFlightPlanLine.Width - 5, this.pnlFlightPlanLine.Height - 5);
                trackStyle.DrawLineSample(e.Graphics.GetHdc().ToInt32(), trackRect);
                e.Graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// Line, point and text edits all rewrite FlightPlanStyle on the controller, and no
        /// OnSetStyleToMobObj call follows, unlike the per-object handlers.
        /// </summary>
        private void pnlFlightPlanLine_Click(object sender, EventArgs e)
        {
            if (ParentMapController.FlightPlanStyle != null)
            {
                Style trackStyle = StyleWork.Deserialize(ParentMapController.FlightPlanStyle, constIdForFlPl);
                if (trackStyle.PickLine())
                {
                    ParentMapController.FlightPlanStyle = StyleWork.Serialize(trackStyle);
                    this.pnlFlightPlanLine.Invalidate();
                }
            }
        }

        private void pnlFlightPlanPoint_Paint(object sender, PaintEventArgs e)
        {
            if (ParentMapController.FlightPlanStyle != null)
            {
                Rectangle trackRect = new RectangleClass();
                Style pointStyle = StyleWork.Deserialize(ParentMapController.FlightPlanStyle, constIdForFlPl);
                trackRect.Set(5, 5, this.pnlFlightPlanPoint.Width - 5, this.pnlFlightPlanPoint.Height - 5);
                pointStyle.DrawSymbolSample(e.Graphics.GetHdc().ToInt32(), trackRect);
                e.Graphics.ReleaseHdc();
            }
        }

        private void pnlFlightPlanPoint_Click(object sender, EventArgs e)
        {
            if (ParentMapController.FlightPlanStyle != null)
            {
                Style trackStyle = StyleWork.Deserialize(ParentMapController.FlightPlanStyle, constIdForFlPl);
                if (trackStyle.PickSymbol())
                {
                    ParentMapController.FlightPlanStyle = StyleWork.Serialize(trackStyle);
                    this.pnlFlightPlanPoint.Invalidate();
                }
            }
        }
        

        private void pnlFlightPlanText_Paint(object sender, PaintEventArgs e)
        {
            if (ParentMapController.FlightPlanStyle != null)
            {
                Style textStyle = StyleWork.Deserialize(ParentMapController.FlightPlanStyle, constIdForFlPl);
                Rectangle textRect = new RectangleClass();
                textRect.Set(5, 5, this.pnlFlightPlanText.Width - 5, this.pnlFlightPlanText.Height - 5);
                textStyle.DrawTextSample(e.Graphics.GetHdc().ToInt32(), textRect, "Подпись");
                e.Graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// After a successful pick only this panel is invalidated; the line and point panels show
        /// the new string the next time they paint.
        /// </summary>
        private void pnlFlightPlanText_Click(object sender, EventArgs e)
        {
            if (ParentMapController.FlightPlanStyle != null)
            {
                Style textStyle = StyleWork.Deserialize(ParentMapController.FlightPlanStyle, constIdForFlPl);
                if (textStyle.PickText())
                {
                    ParentMapController.FlightPlanStyle = StyleWork.Serialize(textStyle);
                    this.pnlFlightPlanText.Invalidate();
                }
            }
        }

        #endregion

        #region Стили ИСДМ

        /// <summary>
        /// ISDM samples use the controller's ISDMStyle, deserialized under the literal ID
        /// "ISDMStyle", and both the region panel and the text panel read it.
        /// </summary>
        private void pnlISMD_Paint(object sender, PaintEventArgs e)
        {
            if (ParentMapController.ISDMStyle != null)
            {
                Style trackStyle = StyleWork.Deserialize(ParentMapController.ISDMStyle, "ISDMStyle");
                Rectangle trackRect = new RectangleClass();
                trackRect.Set(5, 5, this.pnlISDM.Width - 5, this.pnlISDM.Height - 5);
                trackStyle.DrawRegionSample(e.Graphics.GetHdc().ToInt32(), trackRect);
                e.Graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// PickRegion edits the region settings, and the whole style is written back to ISDMStyle;
        /// nothing is stored if the dialog returns false.
        /// </summary>
        private void pnlISMD_Click(object sender, EventArgs e)
        {
            if (ParentMapController.ISDMStyle != null)
            {
                Style trackStyle = StyleWork.Deserialize(ParentMapController.ISDMStyle, "ISDMStyle");
                if (trackStyle.PickRegion())
                {
                    ParentMapController.ISDMStyle = StyleWork.Serialize(trackStyle);
                    this.pnlISDM.Invalidate();
                }
            }
        }

        private void pnlISMDText_Paint(object sender, PaintEventArgs e)
        {
            if (ParentMapController.ISDMStyle != null)
            {
                Style textStyle = StyleWork.Deserialize(ParentMapController.ISDMStyle, "ISDMStyle");
                Rectangle textRect = new RectangleClass();
                textRect.Set(5, 5, this.pnlISDMText.Width - 5, this.pnlISDMText.Height - 5);
                textStyle.DrawTextSample(e.Graphics.GetHdc().ToInt32(), textRect, "Подпись");
                e.Graphics.ReleaseHdc();
            }
        }

        private void pnlISMDText_Click(object sender, EventArgs e)
        {
            if (ParentMapController.ISDMStyle != null)
            {
                Style textStyle = StyleWork.Deserialize(ParentMapController.ISDMStyle, "ISDMStyle");
                if (textStyle.PickText())
                {
                    ParentMapController.ISDMStyle = StyleWork.Serialize(textStyle);
                    this.pnlISDMText.Invalidate();
                }
            }
        }
        #endregion

        #region ContextMenuStrip

        /// <summary>
        /// Сохраняет стиль выбранной группы в файл
        /// </summary>
        private void сохранитьСтильВФайлToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any failure inside, including a missing style, ends in a message box instead of
            // escaping the click handler.
            try
            {
                // All five group boxes share contextMenuStrip1, so SourceControl tells which group
                // was right-clicked, and that group's Tag chooses the style to save.
                GroupBox gr = ((((sender as ToolStripItem).Owner as ContextMenuStrip).SourceControl) as GroupBox);

                var sf = new SaveFileDialog();
                sf.Filter = "XML Files|*.xml";

                // A cancelled dialog does nothing; the group and its style are checked only after
                // a file name is chosen.
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    string data = null;
                    // A source that is not a tagged GroupBox, or a Tag other than the five set in
                    // the designer, leaves data null and leads to the UIException below.
                    if (gr != null && gr.Tag != null)
                    {
                        string t = gr.Tag.ToString();
                        // The mobile object group saves CurrentMobObj.Style and the track group
                        // saves CurrentMobObj.TrackStyle.
                        if (t == "mobobj")
                        {
                            data = (string)CurrentMobObj.Style;
                        }
                        else if (t == "track")
                        {
                            data = (string)CurrentMobObj.TrackStyle;
                        }
                        else if (t == "area")
                        {
                            // The area group saves FlyAreaStyle, while the isdm and flightplan
                            // groups save the shared strings on the controller, not the selected
                            // object's.
                            data = (string)CurrentMobObj.FlyAreaStyle;
                        }
                        else if (t == "isdm")
                        {
                            data = (string)ParentMapController.ISDMStyle;
                        }
                        else if (t == "flightplan")
                        {
                            data = (string)ParentMapController.FlightPlanStyle;
                        }
                    }

                    if (!string.IsNullOrEmpty(data))
                    {
                        // WriteAllText replaces an existing file, so the file holds one style
                        // string.
                        File.WriteAllText(sf.FileName, data);
                    }
                    else
                    {
                        // A null or empty style is reported through UIException so that the catch
                        // below shows its UIMessage to the user.
                        throw new UIException("Стиль отсутствует.");
                    }
                }
            }
            catch (UIException uiex)
            {
                MessageBox.Show(uiex.UIMessage);
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged through the ILog obtained from RC, then the user
                // gets a short message pointing to the log.
                RC.Get<ILog>().Error(ex, true);

                MessageBox.Show("Ошибка сохранения стиля объекта. Подробности в логе.");
            }
        }

        #endregion

        private void treeMOlist_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checking a node puts its object into "group1", and unchecking sets an empty string,
            // matching Load, which checks any node with a non-empty group.
            ParentMapController.MobileObjectsStyle[e.Node.Name].AutoCenteringGroup = e.Node.Checked ? "group1" : "";
            // Passes the same dictionary entry to the controller, so the autocentering change
            // reaches it the same way a style change does.
            ParentMapController.OnSetStyleToMobObj(ParentMapController.MobileObjectsStyle[e.Node.Name]);
        }
    }
}
