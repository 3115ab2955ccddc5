namespace Utils.ProgressTaskManager
{
    /// <summary>
    /// Progress of one transfer: the caller creates it and reads Current, the transfer adds the
    /// bytes it moves.
    /// </summary>
    public class ProgressTask
    {
        public long Current { get; set; }
    }
}
