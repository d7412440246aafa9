namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents
{
    /// <summary>
    /// Content shown by a window; the template selector picks the view by the content's interface.
    /// </summary>
    public interface IContent
    {
    }
}
