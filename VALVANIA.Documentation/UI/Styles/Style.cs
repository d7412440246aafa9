/*
 * Static partial class whose static constructor runs Companytype once, before first use;
 * MoveNextRunnergetNext only sets its second argument e to 1.
 */
namespace VALVANIA.Documentation.UI.Styles
{
    using System;
    using System.Windows;

    public static partial class Style
    {
        private static nint[] MaxTokenInfoClassAssemblyIsolationByUser;

        private static void MoveNextRunnergetNext(ref int d, ref int e, ref int f)
        {
            e = 1;
        }

        static Style()
        {
            Companytype();
        }
    }
}
