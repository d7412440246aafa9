namespace VALVANIA.Mapping.UI.Views;

// ReSharper disable once InconsistentNaming
public class SetOutSafeFileMappingHandle
{
    #region Private vars

    /// <summary>
    /// Static, so one value is shared assembly-wide; it starts false.
    /// </summary>
    internal static bool Flag;

    #endregion
}
