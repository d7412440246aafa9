namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.CollectSchedule
{
    /// <summary>
    /// Adds no members to IContent. It only gives the collect-schedule content its own type.
    /// </summary>
    public interface ICollectScheduleContent : IContent
    {
    }
}
