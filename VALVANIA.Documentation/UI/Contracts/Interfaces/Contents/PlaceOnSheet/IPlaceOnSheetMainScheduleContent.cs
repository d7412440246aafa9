namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheet
{
    /// <summary>
    /// Adds no members to IContent. It only gives the main-schedule placement content its own type.
    /// </summary>
    public interface IPlaceOnSheetMainScheduleContent : IContent
    {
    }
}
