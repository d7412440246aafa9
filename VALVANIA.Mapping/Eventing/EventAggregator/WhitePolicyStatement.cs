/*
 * Holds one static switch, false by default, that only code in this assembly can change.
 */
namespace VALVANIA.Mapping.Eventing.EventAggregator;
public class WhitePolicyStatement { internal static bool IsEnabled = false; }
