namespace CALTETIX.Softphone.DataMeeting.Common
{
    /// <summary>
    /// Selected is 0, so default(PrimaryStatus) is Selected.
    /// </summary>
    public enum PrimaryStatus
    {
        Selected,
        Focused
    }

    public delegate void FileSavedHandler(object sender, FileSavedEventArgs e);
}
