namespace Vision.Data
{
    /// <summary>
    /// Kinds of display message; written to XML by name.
    /// </summary>
    public enum MessageTypes
    {
        Unknown,
        Text,
        Quick,
        Data,
        Monitor,
        Report,
        Scene,
        FilmStrip,
        Transition,
        ExternalFile,
        MediaStream
    }

    /// <summary>
    /// Transition effect between messages; written to XML as its number.
    /// </summary>
    public enum TransitionModes
    {
        None
    }

    /// <summary>
    /// How a monitor message shows its data.
    /// </summary>
    public enum DataViewModes
    {
        ListView,
        TableView
    }

    /// <summary>
    /// What a flat panel title segment shows.
    /// </summary>
    public enum TitleTypes
    {
        None,
        Text,
        Time,
        Image
    }

    /// <summary>
    /// How often a scheduled message is printed.
    /// </summary>
    public enum AutoPrintInterval
    {
        None,
        Daily,
        Weekly,
        Monthly
    }

    /// <summary>
    /// Where a scheduled print goes.
    /// </summary>
    public enum PrintDestination
    {
        Printer
    }

    /// <summary>
    /// File format of a scheduled print saved to a file.
    /// </summary>
    public enum FileType
    {
        html
    }
}
