namespace VALVANIA.Documentation.UI.Styles
{
    /// <summary>
    ///     This type defines a type library.
    /// </summary>
    public class TypeLibraryDXNNY
    {
        /// <summary>
        ///     The [back] test field.
        /// </summary>
        internal static bool testField = false;
    }
}
