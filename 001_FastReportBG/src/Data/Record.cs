namespace FastReport.BG.Data
{
    /// <summary>
    /// A single data item: its caption, numeric value and user data.
    /// </summary>
    public interface IRecord
    {
        string Text { get; set; }
        double Value { get; set; }
        object Tag { get; set; }
    }

    public interface IRecordOwner
    {
        IRecord Record { get; }
    }
}
