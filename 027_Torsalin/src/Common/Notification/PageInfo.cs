using System;

namespace Torsalin.Common.Notification
{
    /// <summary>
    /// This class describe control ( page ) where EditList or Main Form are. 
    /// This class needed for check what page's been unloaded and not close tree
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// Service id 
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// form caption
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Telerik strong ot old version
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// service  
        /// </summary>
        public string Service { get; set; }
        /// <summary>
        /// Method-constructor
        /// </summary>
        public string Method { get; set; }
        /// <summary>
        /// data before add feature
        /// </summary>
        public string ExtraData { get; set; }
        /// <summary>
        /// Extra Data to XML Report
        /// </summary>
        public string ExtraDescription { get; set; }
        /// <summary>
        /// Key of the open page (tab)
        /// </summary>
        public string Key { get; set; }
        private Type pageType;
        /// <summary>
        /// Type of the page's control; when not set, the type named by Type
        /// </summary>
        public Type PageType
        {
            get { return pageType ?? (string.IsNullOrEmpty(Type) ? null : System.Type.GetType(Type, false)); }
            set { pageType = value; }
        }
        /// <summary>
        /// Data the page was opened with
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// How the page is shown
        /// </summary>
        public WindowControlTypes Input { get; set; }
        /// <summary>
        /// Only the ID takes part in the text form; two pages with the same ID but different
        /// captions or services print identically.
        /// </summary>
        public override string ToString()
        {
            // An empty or null ID gives "()", so log lines still show that a page was described.
            return string.Format("({0})", ID);
        }

    }
}
