/*
 * Adds a parameterless Fill, returning a bool, to the partial application contract.
 */
namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Applications
{
    public partial interface IApplication
    {
        bool Fill();
    }
}
