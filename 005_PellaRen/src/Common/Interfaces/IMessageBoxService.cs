namespace PellaRen.Common.Interfaces
{
    /// <summary>
    /// Shows messages to the operator; until AllowShowing is set they wait.
    /// </summary>
    public interface IMessageBoxService
    {
        bool AllowShowing { get; set; }

        void ShowMessage(string title, string message);
    }
}
