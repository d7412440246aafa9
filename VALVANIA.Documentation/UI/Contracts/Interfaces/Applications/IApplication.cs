using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Applications
{
    /// <summary>
    /// Application of a window: the window shows its Content.
    /// </summary>
    public interface IApplication
    {
        IContent Content { get; }
    }
}
