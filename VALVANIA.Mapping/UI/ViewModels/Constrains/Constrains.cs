namespace VALVANIA.Mapping.UI.ViewModels.Constrains
{
}
