namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// A row of the events widget, kept as JSON in the preferences.
    /// </summary>
    public class WidgetRec
    {
        /// <summary>
        /// Stored as JSON, so renaming these properties leaves existing rows unreadable.
        /// </summary>
        public WidgetType WidgetType { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
    }
}
