/// <summary>
/// Holds one static on/off flag, false until code in this assembly sets it.
/// </summary>
public class OemNone {
  internal static bool Enabled;
}
