/*
 * Keeps a list of editors registered by name and page type, and opens editors as UI pages. Each
 * public OpenEditor overload first looks for an EditorDefinition in the local list. If none is
 * found there, it asks the server's configuration manager. All overloads then pass the definition
 * to the private overload, which builds an EditorPage for definitions containing parts, or
 * otherwise hands a PageInfo to the page manager. Execute drives the same path from an open-editor
 * action, and LinkEntity keeps a per-context-type set of entities compared by reference.
 */
using System.Collections.Generic;
using System.Linq;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.Server;
using Torsalin.Common.Notification;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.GenUI.Data;

namespace Torsalin.GenUI.Services
{
    public class EditorManager : IEditorManager, IActionExecutor, IEditorBuilder
    {
        /// <summary>
        /// Pairs an editor name with either a page type (from Register) or a server
        /// EditorDefinition; the constructor used decides which one is set, and the other stays
        /// null.
        /// </summary>
        private class EditorHolder
        {
            public EditorHolder(string name, string type)
            {
                Name = name;
                Type = type;
            }

            public EditorHolder(string name, EditorDefinition configuration)
            {
                Name = name;
                Configuration = configuration;
            }

            public string Name { get; private set; }

            public string Type { get; private set; }

            public EditorDefinition Configuration { get; private set; }
        }

        #region Fields

        /// <summary>
        /// Order matters: every lookup takes the first entry with a matching name, and names are
        /// not required to be unique.
        /// </summary>
        private readonly List<EditorHolder> editors;

        /// <summary>
        /// Entities linked to each data context type (by reference).
        /// </summary>
        private readonly Dictionary<System.Type, List<object>> linkedEntities = new Dictionary<System.Type, List<object>>();

        #endregion

        #region Constructor

        public EditorManager()
        {
            editors = new List<EditorHolder>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds without checking for an existing name, so registering "A" twice leaves two entries,
        /// and OpenEditor then uses the first one.
        /// </summary>
        public void Register(string name, string type )
        {
            editors.Add(new EditorHolder(name, type));
        }

        /// <summary>
        /// Removes only the first entry of that name; after two registrations of "A", one
        /// Unregister leaves Exists("A") true.
        /// </summary>
        public void Unregister(string name)
        {
            var info = editors.FirstOrDefault(x => x.Name == name);
            if (info != null)
                editors.Remove(info);
        }

        public bool Exists(string name)
        {
            return editors.Any(x => x.Name == name);
        }

        public void OpenEditor(string name, object data, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null)
        {
            OpenEditor(name, data, Enums.CardEditMode.Default, new Dictionary<string, object>(), customProvider, nextToActive, partName);
        }

        public void OpenEditor(string name, object data, Enums.CardEditMode editMode, Dictionary<string, object> args, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null)
        {
            // The local list wins; the server is asked only when no local entry has this name.
            var editorHolder = editors.FirstOrDefault(x => x.Name == name) ?? GetConfigurationFromServer(name);

            // An editor registered by type name opens a page of that type.
            var configuration = editorHolder?.Configuration ?? (editorHolder?.Type == null ? null : new EditorDefinition { Name = editorHolder.Name, Type = editorHolder.Type });
            // A server definition is used as is; a holder with neither configuration nor type
            // gives null, and the call below then opens nothing.
            OpenEditor(configuration, data, editMode, args, customProvider, nextToActive, partName);
        }

        public void OpenEditor(string dodName, EditorKind editorKind, object data, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null)
        {
            OpenEditor(dodName, editorKind, data, Enums.CardEditMode.Default, new Dictionary<string, object>(), customProvider, nextToActive, partName);
        }

        public void OpenEditor(string dodName, EditorKind editorKind, object data, Enums.CardEditMode editMode, Dictionary<string, object> args, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null)
        {
            // A local entry matches only when it carries a configuration of the requested kind;
            // otherwise the server is asked for that kind.
            EditorHolder editorHolder = editors.FirstOrDefault(x => x.Name == dodName && x.Configuration != null && x.Configuration.EditorKind == editorKind) ?? GetConfigurationFromServer(dodName, editorKind);
            OpenEditor(editorHolder?.Configuration, data, editMode, args, customProvider, nextToActive, partName);
        }

        /// <summary>
        /// The editor definition of this name from the server's configuration; null when there is none.
        /// </summary>
        private EditorHolder GetConfigurationFromServer(string name)
        {
            // If GetUnsafe yields null, the ?. skips the lookup; a result that is not an
            // EditorDefinition becomes null through as. The empty string is passed as the
            // object-definition name, so the lookup is by editor name alone.
            var definition = RC.GetUnsafe<IGenUIConfigurationManager>()?.GetConfiguration(ConfigurationConsumerType.Editor, string.Empty, name) as EditorDefinition;
            return definition == null ? null : new EditorHolder(name, definition);
        }

        /// <summary>
        /// The server's editor of this kind for the object definition; null when there is none.
        /// </summary>
        private EditorHolder GetConfigurationFromServer(string dodName, EditorKind editorKind)
        {
            // The kind's name serves as the configuration name; a returned definition of another
            // kind is rejected, so a caller asking for one kind never receives a different one.
            var definition = RC.GetUnsafe<IGenUIConfigurationManager>()?.GetConfiguration(ConfigurationConsumerType.Editor, dodName, editorKind.ToString()) as EditorDefinition;
            return definition == null || definition.EditorKind != editorKind ? null : new EditorHolder(dodName, definition);
        }

        /// <summary>
        /// Opens the editor's page (its Type) as a tab keyed by the editor name; the page is
        /// initialized with the data, edit mode and arguments. An unknown editor opens nothing.
        /// </summary>
        private void OpenEditor(EditorDefinition editorDefinition, object data, Enums.CardEditMode editMode, Dictionary<string, object> args, IObjectProvider customProvider = null, bool nextToActive = true, string partName = null)
        {
            if (editorDefinition == null)
                return;
            // An editor made of parts opens as an EditorPage built from its definition; an open
            // page showing the same data is brought forward instead.
            if (editorDefinition.Items != null && editorDefinition.Items.OfType<Torsalin.MetaData.Configuration.Part.PartDefinition>().Any())
            {
                var pageManager = RC.Get<IUIPageManager>();
                // With null data there is nothing to match against, so a new page is always built.
                var openPage = data == null ? null : pageManager.Find(editorDefinition.Name, data);
                if (openPage != null)
                {
                    openPage.Activate();
                    return;
                }
                var page = Build(editorDefinition);
                // The provider is assigned before Initialize is called, so it is already in place
                // while the page initializes.
                page.ObjectProvider = customProvider;
                page.Initialize(data, editMode, args);
                pageManager.Open(page, nextToActive);
                return;
            }
            // partName reaches the page only on this path, as ExtraData; ID and Key both carry the
            // editor name.
            var pageInfo = new PageInfo
            {
                ID = editorDefinition.Name,
                Key = editorDefinition.Name,
                Caption = editorDefinition.Caption,
                Type = editorDefinition.Type,
                ExtraData = partName,
                // The tabs compare the first data element to find an open page of the same data.
                Data = new System.Collections.ArrayList { data, editMode, args, customProvider }
            };
            RC.Get<IUIPageManager>().Open(pageInfo, nextToActive);
        }

        /// <summary>
        /// Records the entity under contextType once, by reference identity rather than Equals: it
        /// returns true when added and false when that same instance is already linked, so two
        /// equal but distinct objects are both kept. The list for a type is created on its first
        /// use.
        /// </summary>
        public bool LinkEntity(System.Type contextType, object entity)
        {
            List<object> entities;
            if (!linkedEntities.TryGetValue(contextType, out entities))
                linkedEntities[contextType] = entities = new List<object>();
            if (entities.Any(x => ReferenceEquals(x, entity)))
                return false;
            entities.Add(entity);
            return true;
        }

        /// <summary>
        /// The page of an editor made of parts.
        /// </summary>
        public IUIPageContent Build(EditorDefinition editorDefinition)
        {
            // Each call creates a new page from the definition; nothing is cached.
            return new Torsalin.GenUI.Controls.EditorPage(editorDefinition);
        }

        public void Execute(IActionUnit action)
        {
            // The action must be an OpenEditorsAction; any other type makes this cast throw
            // InvalidCastException.
            var openEditor = (OpenEditorsAction)action;

            // Parameters become args keyed by Name, so two parameters with the same name make
            // ToDictionary throw; nextToActive is false here, unlike the default of the public
            // overloads.
            OpenEditor(openEditor.EditorName, openEditor.EditModel, openEditor.EditMode, openEditor.ActionParam.ToDictionary(x => x.Name, y => y.Value), nextToActive: false );

        }

        #endregion
    }
}
