/*
 * Supplies delegates that filter Revit elements and mapping records, and that reshape mappings
 * into per-category lookup tables. The static constructor creates a single Instance, which is the
 * target of every delegate. Each public wrapper starts three zeroed ref counters and forwards to a
 * static core method. The static Func fields cache those delegates, and BuildCategoryPair fills
 * the ones it uses on its first call. The main result pairs a category id with a dictionary from
 * each Shared GUID to the VALVANIA GUIDs mapped from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.BLL.Services.Revit.Updaters;

internal partial class MappingUpdater
{
	[Serializable]
	private sealed partial class LambdaCache
	{
		/// <summary>
		/// Shared target for all cached delegates. It is assigned once in the static constructor,
		/// so it is set before any static member is used.
		/// </summary>
		public static LambdaCache Instance;

		public static Func<Element, bool> IsValidFilter;

		public static Func<MappingSavedDTO, bool> IsOnFilter;

		public static Func<MappingSavedDTO, long> CategoryIdSelector;

		public static Func<MappingSavedDTO, Guid> SharedSelector;

		public static Func<MappingSavedDTO, Guid> MappedSelector;

		/// <summary>
		/// Turns one Shared-keyed group of VALVANIA GUIDs into a key/value pair. BuildCategoryPair
		/// fills it lazily, together with GuidPairKey and GuidPairValue.
		/// </summary>
		public static Func<IGrouping<Guid, Guid>, KeyValuePair<Guid, IEnumerable<Guid>>> GuidGroupToPair;

		public static Func<KeyValuePair<Guid, IEnumerable<Guid>>, Guid> GuidPairKey;

		public static Func<KeyValuePair<Guid, IEnumerable<Guid>>, IEnumerable<Guid>> GuidPairValue;

		/// <summary>
		/// Delegate shape that turns a category-keyed group of mappings into the category id and
		/// its Shared-to-VALVANIA dictionary, matching ToCategoryPair.
		/// </summary>
		public static Func<IGrouping<long, MappingSavedDTO>, KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>> CategoryGroupToPair;

		public static Func<KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>, long> CategoryPairKey;

		public static Func<KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>, Dictionary<Guid, IEnumerable<Guid>>> CategoryPairValue;

		/// <summary>
		/// Runs before the first use of any static field, so Instance is not null when
		/// BuildCategoryPair binds delegates to it.
		/// </summary>
		static LambdaCache()
		{
			int state = 0, exitKind = 0, leaveTarget = 0;
			CreateInstance(ref state, ref exitKind, ref leaveTarget);
		}

		/// <summary>
		/// Accepts an element only when it is not null, its Id is not null, and Revit still reports
		/// it as a valid object.
		/// </summary>
		internal bool IsValid(Element element)
		{
			int state = 0, exitKind = 0, leaveTarget = 0;
			CheckElement(ref state, ref exitKind, ref leaveTarget, element);
			// State 3 means the element passed the null check. State 5 skips this step, so the Id
			// of a null element is never read.
			if (state == 3)
				CheckElementId(ref state, ref exitKind, ref leaveTarget, element);
			// Only state 4 reaches IsValidObject. For example, a non-null element with a null Id
			// goes from state 3 to state 5 and returns false. An element with an Id that Revit no
			// longer reports as valid goes from 3 to 4 and returns IsValidObject, which is false.
			return state == 4
				? SelectIsValidObject(ref state, ref exitKind, ref leaveTarget, element)
				: RejectElement(ref state, ref exitKind, ref leaveTarget, element);
		}

		internal bool IsOn(MappingSavedDTO mapping) { int s = 0, e = 0, l = 0; return SelectIsOn(ref s, ref e, ref l, mapping); }

		internal long GetCategoryId(MappingSavedDTO mapping) { int s = 0, e = 0, l = 0; return SelectCategoryId(ref s, ref e, ref l, mapping); }

		internal KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> ToCategoryPair(IGrouping<long, MappingSavedDTO> group) { int s = 0, e = 0, l = 0; return BuildCategoryPair(ref s, ref e, ref l, group); }

		internal long GetCategoryKey(KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> pair) { int s = 0, e = 0, l = 0; return SelectCategoryKey(ref s, ref e, ref l, ref pair); }

		internal Dictionary<Guid, IEnumerable<Guid>> GetCategoryValue(KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> pair) { int s = 0, e = 0, l = 0; return SelectCategoryValue(ref s, ref e, ref l, ref pair); }

		internal Guid GetShared(MappingSavedDTO mapping) { int s = 0, e = 0, l = 0; return SelectShared(ref s, ref e, ref l, mapping); }

		internal Guid GetMapped(MappingSavedDTO mapping) { int s = 0, e = 0, l = 0; return SelectMapped(ref s, ref e, ref l, mapping); }

		internal KeyValuePair<Guid, IEnumerable<Guid>> ToGuidPair(IGrouping<Guid, Guid> group) { int s = 0, e = 0, l = 0; return CreateGuidPair(ref s, ref e, ref l, group); }

		internal Guid GetGuidKey(KeyValuePair<Guid, IEnumerable<Guid>> pair) { int s = 0, e = 0, l = 0; return SelectGuidKey(ref s, ref e, ref l, ref pair); }

		internal IEnumerable<Guid> GetGuidValue(KeyValuePair<Guid, IEnumerable<Guid>> pair) { int s = 0, e = 0, l = 0; return SelectGuidValue(ref s, ref e, ref l, ref pair); }

		private static long SelectCategoryId(ref int state, ref int exitKind, ref int leaveTarget, MappingSavedDTO mapping)
		{
			long categoryId = mapping.CategoryId;
			exitKind = 0;
			return categoryId;
		}

		private static KeyValuePair<Guid, IEnumerable<Guid>> CreateGuidPair(ref int state, ref int exitKind, ref int leaveTarget, IGrouping<Guid, Guid> group)
		{
			// The group itself serves as the value sequence, so the value holds the grouped
			// elements rather than the key.
			KeyValuePair<Guid, IEnumerable<Guid>> result = new KeyValuePair<Guid, IEnumerable<Guid>>(group.Key, group);
			exitKind = 0;
			return result;
		}

		private static void CreateInstance(ref int state, ref int exitKind, ref int leaveTarget)
		{
			Instance = new LambdaCache();
			exitKind = 2;
		}

		private static bool RejectElement(ref int state, ref int exitKind, ref int leaveTarget, Element element)
		{
			bool result = false;
			exitKind = 0;
			return result;
		}

		private static bool SelectIsValidObject(ref int state, ref int exitKind, ref int leaveTarget, Element element)
		{
			bool result = element.IsValidObject;
			exitKind = 0;
			return result;
		}

		private static long SelectCategoryKey(ref int state, ref int exitKind, ref int leaveTarget, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> pair)
		{
			long result = pair.Key;
			exitKind = 0;
			return result;
		}

		private static Dictionary<Guid, IEnumerable<Guid>> SelectCategoryValue(ref int state, ref int exitKind, ref int leaveTarget, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> pair)
		{
			Dictionary<Guid, IEnumerable<Guid>> result = pair.Value;
			exitKind = 0;
			return result;
		}

		private static bool CheckElementId(ref int state, ref int exitKind, ref int leaveTarget, Element element)
		{
			// Runs only after CheckElement has set state 3. State 4 lets IsValid read
			// IsValidObject, and state 5 sends it to RejectElement.
			state = (element.Id != null) ? 4 : 5;
			return false;
		}

		private static Guid SelectShared(ref int state, ref int exitKind, ref int leaveTarget, MappingSavedDTO mapping)
		{
			Guid result = mapping.Shared;
			exitKind = 0;
			return result;
		}

		/// <summary>
		/// Reads the VALVANIA property. It is used as the target GUID in each source-to-targets
		/// group.
		/// </summary>
		private static Guid SelectMapped(ref int state, ref int exitKind, ref int leaveTarget, MappingSavedDTO mapping)
		{
			Guid result = mapping.VALVANIA;
			exitKind = 0;
			return result;
		}

		private static bool CheckElement(ref int state, ref int exitKind, ref int leaveTarget, Element element)
		{
			// First step of IsValid: state 3 moves on to the Id check, and state 5 rejects at
			// once. IsValid ignores the bool return, so only state carries the outcome.
			state = (element != null) ? 3 : 5;
			return false;
		}

		private static IEnumerable<Guid> SelectGuidValue(ref int state, ref int exitKind, ref int leaveTarget, ref KeyValuePair<Guid, IEnumerable<Guid>> pair)
		{
			IEnumerable<Guid> result = pair.Value;
			exitKind = 0;
			return result;
		}

		private static Guid SelectGuidKey(ref int state, ref int exitKind, ref int leaveTarget, ref KeyValuePair<Guid, IEnumerable<Guid>> pair)
		{
			Guid result = pair.Key;
			exitKind = 0;
			return result;
		}

		private static bool SelectIsOn(ref int state, ref int exitKind, ref int leaveTarget, MappingSavedDTO mapping)
		{
			bool result = mapping.IsOn;
			exitKind = 0;
			return result;
		}

		private static KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> BuildCategoryPair(ref int state, ref int exitKind, ref int leaveTarget, IGrouping<long, MappingSavedDTO> group)
		{
			// Groups one category's mappings by Shared, keeps only each mapping's VALVANIA GUID,
			// and builds a dictionary keyed by Shared. Keys cannot collide because GroupBy yields
			// each distinct Shared once. For example, (S1,V1), (S1,V2) and (S2,V3) in category 7
			// give 7 -> {S1: [V1, V2], S2: [V3]}. Each ?? creates a delegate on Instance only
			// while its cached field is null, then stores it for later calls.
			KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> result = new KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>(group.Key, group
				.GroupBy(SharedSelector ?? (SharedSelector = new Func<MappingSavedDTO, Guid>(Instance.GetShared)), MappedSelector ?? (MappedSelector = new Func<MappingSavedDTO, Guid>(Instance.GetMapped)))
				.Select(GuidGroupToPair ?? (GuidGroupToPair = new Func<IGrouping<Guid, Guid>, KeyValuePair<Guid, IEnumerable<Guid>>>(Instance.ToGuidPair)))
				.ToDictionary(GuidPairKey ?? (GuidPairKey = new Func<KeyValuePair<Guid, IEnumerable<Guid>>, Guid>(Instance.GetGuidKey)), GuidPairValue ?? (GuidPairValue = new Func<KeyValuePair<Guid, IEnumerable<Guid>>, IEnumerable<Guid>>(Instance.GetGuidValue))));
			exitKind = 0;
			return result;
		}
	}
}
