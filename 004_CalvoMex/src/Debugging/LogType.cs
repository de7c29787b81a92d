namespace CalvoMex.Debugging
{
    /// <summary>
    /// Kind of a log line.
    /// </summary>
    public enum LogType
    {
        Info,
        Error,
        Exception
    }
}
