namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheetSchedule
{
    /// <summary>
    /// Adds no members to IContent. It only gives the schedule placement content its own type.
    /// </summary>
    public interface IPlaceOnSheetScheduleContent : IContent
    {
    }
}
