using System.Collections.Generic;
using Torsalin.GenUI.Enums;

namespace Torsalin.GenUI.Data
{
    /// <summary>
    /// Action that opens an editor with an object in an edit mode; its parameters become the
    /// editor's arguments.
    /// </summary>
    public class OpenEditorsAction : ActionUnit
    {
        public OpenEditorsAction(string editorName, object editModel, CardEditMode editMode)
            : base("OpenEditor", editorName, new Dictionary<string, object>())
        {
            this.EditorName = editorName;
            this.EditModel = editModel;
            this.EditMode = editMode;
            this.ActionParam = new List<OpenEditorsActionParameter>();
        }

        public string EditorName { get; set; }

        public object EditModel { get; set; }

        public CardEditMode EditMode { get; set; }

        public List<OpenEditorsActionParameter> ActionParam { get; private set; }
    }

    /// <summary>
    /// A named argument of the opened editor.
    /// </summary>
    public class OpenEditorsActionParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
