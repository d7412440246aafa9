/// <summary>
/// Holds one static boolean that code in the same assembly can read and set.
/// </summary>
public class OleAutBinderLastImmediateValue
{


    /// <summary>
    /// Starts false, as an unassigned static bool defaults to false.
    /// </summary>
    internal static bool Flag;
}
