namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Views
{
    /// <summary>
    /// Adds no members to IView. It only gives the collect-schedule window its own type.
    /// </summary>
    public interface ICollectScheduleView : IView
    {
    }
}
