/*
 * Exposes a business-logic message text taken from the shared translation resources.
 */
namespace VALVANIA.Documentation.BLL.Services.Localization
{
    /// <summary>
    /// Сообщения сервисов бизнес-логики
    /// </summary>
    internal static class BLLMessage
    {
        /// <summary>
        /// Read anew on each access, so the text follows whatever Translation.Culture is set then.
        /// </summary>
        internal static string imposubleNavigationView => Resx.Translation.ErrorChangeView;
    }
}
