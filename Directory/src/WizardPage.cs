using System.ComponentModel;

namespace Directory
{
    /// <summary>
    /// The six possible pages for the wizard.
    /// </summary>
    public enum WizardPage
    {
        /// <summary>
        /// The first step, determine the location to import.
        /// </summary>
        [Description("Import location")]
        ImportLocation,

        /// <summary>
        /// The second step.  Map fields in comma seperated value (CSV) document to the fields used when importing.
        /// </summary>
        [Description("Map CSV fields to directory contact fields")]
        MapFields,

        /// <summary>
        /// The first step when exporting contacts.  Determine where to save the results.
        /// </summary>
        [Description("Export location")]
        ExportLocation,

        /// <summary>
        /// The second step when exporting.  Determine which fields of the directory to export.
        /// </summary>
        [Description("Select DirectoryList fields to export")]
        SelectFields,

        /// <summary>
        /// The last page when importing, displays the final import information.
        /// </summary>
        [Description("Directory import complete")]
        FinishImport,
        
        /// <summary>
        /// The last page of exporting.
        /// </summary>
        [Description("Directory export complete")]
        FinishExport,
    }
}
