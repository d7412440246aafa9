/*
 * Implements a Revit updater that, when elements are modified or added, copies values from mapped
 * source parameters to target parameters on the same element, using the document's enabled saved
 * mappings grouped by category. Execute drives a series of static steps through one Run helper,
 * and each step receives all of the run's locals by reference. Each step leaves its decision in an
 * integer state, and Execute tests that state right after the call. A run collects the changed
 * elements and builds a lookup from category to source GUID to target GUIDs. It then walks
 * categories, matching elements, source pairs and target GUIDs in nested loops, with a finally
 * around each loop that disposes its enumerator. The null test and the SetValue call are resolved
 * at runtime through dynamic call sites that are built once and cached in static fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Services.Revit.Interfaces;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal;
using Microsoft.CSharp.RuntimeBinder;

namespace VALVANIA.Mapping.BLL.Services.Revit.Updaters;

internal partial class MappingUpdater : IRevitUpdater, IUpdater
{
	/// <summary>
	/// Supplies the saved mappings for a document. Only entries whose IsOn is true are used by
	/// LoadMappings.
	/// </summary>
	private readonly SchemaMappingService _schemaMappingService;

	/// <summary>
	/// Reads source values and writes target values. Writes go through a dynamic call site, so the
	/// SetValue overload is picked from the runtime type of the value.
	/// </summary>
	private readonly ParameterService _parameterService;

	/// <summary>
	/// Built from a fixed GUID in the constructor; in this file it is read only when _updaterId is
	/// built, as the first half of that id.
	/// </summary>
	private readonly AddInId _addInId;

	/// <summary>
	/// Returned unchanged by GetUpdaterIdValue.
	/// </summary>
	private readonly UpdaterId _updaterId;

	/// <summary>
	/// The add-in id of the .addin manifest and a fixed updater id.
	/// </summary>
	internal MappingUpdater(SchemaMappingService schemaMappingService, ParameterService parameterService)
	{
		// Both services are stored as given, without a check. A null service only shows up when
		// Execute first calls it: GetMappings in LoadMappings, or GetValue in ReadSourceValue.
		// That happens only for updates that touch at least one usable element.
		_schemaMappingService = schemaMappingService;
		_parameterService = parameterService;
		// Revit identifies an updater by this pair of GUIDs, so both must stay fixed between
		// sessions. The updater id on the next line reuses _addInId, which is why this assignment
		// has to come first.
		_addInId = new AddInId(new Guid("95472ED8-35CD-471E-8A1C-9791355EBC91"));
		_updaterId = new UpdaterId(_addInId, new Guid("3f9c2a71-8d4e-4b6a-a5c2-0e7d91b4f6a3"));
	}

	/// <summary>
	/// One step of Execute; every step reads and writes the shared run state.
	/// </summary>
	private delegate void Step(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater);

	/// <summary>
	/// Runs the steps: for each enabled category of the saved mappings, each changed element of that
	/// category and each source parameter, copies the source value to every target parameter.
	/// </summary>
	public void Execute(UpdaterData data)
	{
		// All run state lives in these locals, and Run hands every one of them to each step by
		// reference. A write made by one step is therefore seen by Execute's next state test and
		// by every later step. Defaults mean "not created yet". The null enumerators are what
		// CheckTargetEnumerator and CheckElementEnumerator test inside the cleanup blocks.
		int state = 0, exitKind = 0, leaveTarget = 0;
		DocumentClosure closure = null;
		IEnumerable<ElementId> changedIds = null;
		IEnumerable<Element> elements = null, categoryElements = null;
		// Each flag records the decision of the step that also sets state; Execute's branching
		// reads state, not these flags.
		bool noElements = false, sourceMissing = false, valueIsNull = false, targetMissing = false;
		Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings = null;
		// Struct enumerators start as default and are replaced before use. LoadMappings assigns
		// mappingEnumerator and ReadCurrentElement assigns parameterMapEnumerator. Because they
		// are structs, they must only be advanced through the ref parameter. A step that copied
		// one into a local and moved the copy would leave Execute's position unchanged.
		Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator = default;
		KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry = default;
		CategoryClosure categoryClosure = null;
		Dictionary<Guid, IEnumerable<Guid>> parameterMap = null;
		IEnumerator<Element> elementEnumerator = null;
		Element element = null;
		Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator = default;
		KeyValuePair<Guid, IEnumerable<Guid>> parameterPair = default;
		Parameter sourceParameter = null, targetParameter = null;
		object value = null;
		IEnumerator<Guid> targetEnumerator = null;
		Guid targetGuid = default;

		// Calls one step with the same shared locals every time, passes null for exception, and
		// passes data and this unchanged. The cleanup steps also overwrite state. So each state
		// test in Execute must follow directly after the step that set the state it means to read.
		void Run(Step step) => step(ref state, ref exitKind, ref leaveTarget, null, ref closure, ref changedIds, ref elements, ref noElements, ref mappings, ref mappingEnumerator, ref mappingEntry, ref categoryClosure, ref categoryElements, ref parameterMap, ref elementEnumerator, ref element, ref parameterMapEnumerator, ref parameterPair, ref sourceParameter, ref sourceMissing, ref value, ref valueIsNull, ref targetEnumerator, ref targetGuid, ref targetParameter, ref targetMissing, data, this);

		// Leaves state 2 when no changed id yields a usable element, otherwise 3.
		Run(CollectChangedElements);
		if (state == 2)
		{
			// ReturnFromExecute is the last step on both exit paths. Here it runs before any
			// enumerator exists, so no cleanup block is involved.
			Run(ReturnFromExecute);
			return;
		}

		// LoadMappings runs before the outermost try. If GetMappings or the building of the lookup
		// throws, Execute is left before any enumerator cleanup. On success the state is 4 and
		// mappingEnumerator is ready.
		Run(LoadMappings);
		try
		{
			// Category loop: MoveNextMapping sets 5 while entries remain and 40 at the end. The
			// increment, MoveNextMappingAgain, makes the same test. It is needed because the
			// element loop's finally has just overwritten state with 36 or 37, so state must be
			// set again before the condition reads it.
			for (Run(MoveNextMapping); state == 5; Run(MoveNextMappingAgain))
			{
				// Sets state 6 and creates elementEnumerator before the try is entered, so the
				// finally below can count on it having been assigned for this category.
				Run(StartCategory);
				try
				{
					// Element loop: 7 while the category filter yields another element, 34 at the
					// end. Each MoveNext pulls through the deferred element query, so element
					// lookups and filters actually run here rather than in StartCategory.
					for (Run(MoveNextElement); state == 7; Run(MoveNextElement))
					{
						// Sets state 8, stores the element, and gives it a fresh parameter-map
						// enumerator that the finally below disposes.
						Run(ReadCurrentElement);
						try
						{
							// Source loop: 9 while the category's map has another source GUID, 31
							// when this element is done. The increment repeats the test after
							// either a skip (state 10 or 15) or the target loop's finally (state
							// 27 or 28), so it must always set state again itself.
							for (Run(MoveNextSourcePair); state == 9; Run(MoveNextSourcePairAgain))
							{
								// State 10 means the element has no parameter with the source
								// GUID; 11 means it was found.
								Run(ReadSourceParameter);
								// Skipping here bypasses the target loop entirely. No
								// targetEnumerator is created for this pair, and the target
								// finally is never entered.
								if (state == 10)
									continue;

								// Calls GetValue, then reports 12 if the IsTrue site is already
								// cached or 13 if it still has to be built. The next line
								// dispatches on exactly those two values.
								Run(ReadSourceValue);
								// Both steps end with 15 for a null value and 16 for a value to
								// copy. Example: on the first run with a value present, state goes
								// to 13, then CreateIsTrueSiteAndCheckValue sets 16. Later calls
								// see 12 and use CheckValue.
								Run(state == 12 ? CheckValue : CreateIsTrueSiteAndCheckValue);
								if (state == 15)
									continue;

								// Sets state 17 and assigns targetEnumerator before the try. From
								// here on, the finally below is responsible for disposing it.
								Run(StartTargetLoop);
								try
								{
									// The target loop has no increment clause, because each path
									// through the body advances targetEnumerator itself. A skip
									// calls MoveNextTarget, and both write steps call MoveNext
									// after writing. State 18 means a target GUID is current; 25
									// ends the loop.
									for (Run(MoveNextTarget); state == 18;)
									{
										// State 19 marks a target parameter the element lacks; 20
										// marks one that was found.
										Run(ReadTargetParameter);
										if (state == 19)
										{
											// This advance is required. A bare continue would test
											// state 19 against 18, leave the loop early, and drop
											// every remaining target of this source.
											Run(MoveNextTarget);
											continue;
										}

										// Sets 21 when the SetValue site exists and 22 when it
										// must be built; the next line picks the matching step.
										Run(CheckSetValueSite);
										// Both steps write the value and then advance the
										// enumerator, leaving 18 or 25 for the loop condition. One
										// value read for a source is written unchanged to each of
										// that source's targets found on the element.
										Run(state == 21 ? SetTargetValue : CreateSetValueSiteAndSetTargetValue);
									}
								}
								finally
								{
									// Runs whether the target loop ended at state 25 or a write
									// threw. It sets 27 when targetEnumerator exists and 28 when
									// it does not, and only 27 leads to disposal.
									Run(CheckTargetEnumerator);
									if (state == 27)
										Run(DisposeTargetEnumerator);
								}
							}
						}
						finally
						{
							// Disposed without a check, because parameterMapEnumerator is a struct
							// that ReadCurrentElement assigns before this try begins.
							Run(DisposeParameterMapEnumerator);
						}
					}
				}
				finally
				{
					// State 36 leads to disposal and 37 skips it. This finally also runs when an
					// inner step throws, so the element query is released on both normal and
					// failing exits.
					Run(CheckElementEnumerator);
					if (state == 36)
						Run(DisposeElementEnumerator);
				}
			}
		}
		finally
		{
			// The mapping enumerator is a struct assigned in LoadMappings before this try, so it
			// is disposed without a null check.
			Run(DisposeMappingEnumerator);
		}

		// Reached only when every loop has finished normally with state 40. An exception from any
		// step propagates out of Execute after the enclosing finally blocks have run.
		Run(ReturnFromExecute);
	}

	/// <summary>
	/// Returns the id built in the constructor, so Revit gets the same id from this instance on
	/// every call.
	/// </summary>
	public UpdaterId GetUpdaterId()
	{
		int state = 0, exitKind = 0, leaveTarget = 0;
		return GetUpdaterIdValue(ref state, ref exitKind, ref leaveTarget, this);
	}

	/// <summary>
	/// Revit reads this when ordering updaters; the value is fixed in GetChangePriorityValue and
	/// never depends on the document.
	/// </summary>
	public ChangePriority GetChangePriority()
	{
		int state = 0, exitKind = 0, leaveTarget = 0;
		return GetChangePriorityValue(ref state, ref exitKind, ref leaveTarget);
	}

	/// <summary>
	/// Returns the literal from GetUpdaterNameValue; Revit uses this name when it reports on the
	/// updater.
	/// </summary>
	public string GetUpdaterName()
	{
		int state = 0, exitKind = 0, leaveTarget = 0;
		return GetUpdaterNameValue(ref state, ref exitKind, ref leaveTarget);
	}

	/// <summary>
	/// Returns the same text as GetUpdaterName, from its own literal in
	/// GetAdditionalInformationValue.
	/// </summary>
	public string GetAdditionalInformation()
	{
		int state = 0, exitKind = 0, leaveTarget = 0;
		return GetAdditionalInformationValue(ref state, ref exitKind, ref leaveTarget);
	}

	/// <summary>
	/// Runs when the per-category element loop is left. Element enumerators come from a LINQ Where,
	/// so disposing them releases the underlying query iterator.
	/// </summary>
	private static void DisposeElementEnumerator(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// elementEnumerator comes from categoryElements.GetEnumerator in StartCategory. This step
		// runs only after CheckElementEnumerator found it non-null and set state 36.
		elementEnumerator.Dispose();
		exitKind = 45;
	}

	/// <summary>
	/// Same text as GetAdditionalInformationValue, so both report the identical string.
	/// </summary>
	private static string GetUpdaterNameValue(ref int state, ref int exitKind, ref int leaveTarget)
	{
		// This literal is separate from the one in GetAdditionalInformationValue. Renaming the
		// updater here does not change the additional information text.
		string result = "MappingUpdater";
		exitKind = 0;
		return result;
	}

	/// <summary>
	/// Reads the source value, then branches on whether the IsTrue call site is already built.
	/// State 12 reuses the cached site (CheckValue). State 13 builds it first
	/// (CreateIsTrueSiteAndCheckValue).
	/// </summary>
	private static void ReadSourceValue(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// GetValue returns object, so value can hold any runtime type. That type later picks the
		// SetValue overload through the dynamic site, so no conversion happens here.
		value = updater._parameterService.GetValue(sourceParameter);
		// 12 and 13 differ only in whether the IsTrue site must be built first. Both paths end in
		// the same null test and the same 15 or 16 result.
		state = (DynamicSites.IsTrueSite != null) ? 12 : 13;
	}

	/// <summary>
	/// Records 42 in leaveTarget so the run continues at state 42 after the current protected
	/// block's cleanup has run.
	/// </summary>
	private static void LeaveToState42(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		exitKind = 46;
		leaveTarget = 42;
	}

	/// <summary>
	/// Precondition: parameterMapEnumerator has just returned true from MoveNext. The key is the
	/// source parameter GUID and the value is its list of target GUIDs.
	/// </summary>
	private static void ReadSourceParameter(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// parameterPair is kept in shared state because StartTargetLoop later reads its Value to
		// enumerate the targets of this source.
		parameterPair = parameterMapEnumerator.Current;
		// A null result means this element has no parameter with that GUID. State 10 then skips
		// the whole mapping pair, so none of its targets are written.
		sourceParameter = element.get_Parameter(parameterPair.Key);
		sourceMissing = (sourceParameter == null);
		// State 10 sends Execute straight to the source-loop increment; 11 continues to
		// ReadSourceValue.
		state = (sourceMissing ? 10 : 11);
	}

	/// <summary>
	/// Precondition: targetEnumerator.MoveNext returned true. A target missing on this element is
	/// skipped on its own (state 19), and the remaining targets of the same source are still
	/// written.
	/// </summary>
	private static void ReadTargetParameter(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Each target GUID is looked up on the element that supplied the source value, so values
		// are copied within one element and never between elements.
		targetGuid = targetEnumerator.Current;
		targetParameter = element.get_Parameter(targetGuid);
		targetMissing = (targetParameter == null);
		// State 19 sends Execute to MoveNextTarget without a write; 20 leads to the SetValue site
		// check.
		state = (targetMissing ? 19 : 20);
	}

	private static void JumpToState14(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 14;
	}

	/// <summary>
	/// Records 33 in leaveTarget so the run continues at state 33 once the enclosing block's
	/// cleanup finishes.
	/// </summary>
	private static void LeaveToState33(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		exitKind = 46;
		leaveTarget = 33;
	}

	/// <summary>
	/// Cleanup for the per-source target loop. It runs whether that loop ended normally or early.
	/// </summary>
	private static void DisposeTargetEnumerator(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Runs from the target loop's finally only when CheckTargetEnumerator reported 27. This
		// covers a loop that reached state 25 and one left by an exception from a write.
		targetEnumerator.Dispose();
		exitKind = 45;
	}

	/// <summary>
	/// The SetValue site is built only once, on the first write. State 21 uses the cached site
	/// (SetTargetValue) and state 22 builds it (CreateSetValueSiteAndSetTargetValue).
	/// </summary>
	private static void CheckSetValueSite(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// The site is a static field shared across instances and runs. After the first write
		// anywhere in the process, every later write takes state 21.
		state = (DynamicSites.SetValueSite != null) ? 21 : 22;
	}

	private static void JumpToState24A(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 24;
	}

	private static void JumpToState33(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 33;
	}

	/// <summary>
	/// Builds the shared IsTrue site on first use, then tests whether the source value equals null.
	/// </summary>
	private static void CreateIsTrueSiteAndCheckValue(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Stored in a static field, so every later Execute call and every later value check reuse
		// the same binder site.
		DynamicSites.IsTrueSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(MappingUpdater), new CSharpArgumentInfo[1]
		{
			CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
		}));
		// Target and site are read from the field assigned just above, so the IsTrue call below
		// uses the freshly built site.
		var target = DynamicSites.IsTrueSite.Target;
		CallSite<Func<CallSite, object, bool>> arg = DynamicSites.IsTrueSite;
		// The Equals site may already exist from an earlier run even when IsTrue did not, so it is
		// created independently.
		if (DynamicSites.EqualsSite == null)
		{
			// The second argument is flagged Constant, matching the literal null passed in the
			// comparison below.
			DynamicSites.EqualsSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Equal, typeof(MappingUpdater), new CSharpArgumentInfo[2]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.Constant, null)
			}));
		}
		// The comparison goes through the runtime binder, so a user-defined == on the value's
		// runtime type is honoured. The result is an object, which is why a separate IsTrue
		// conversion to bool follows.
		object obj = DynamicSites.EqualsSite.Target(DynamicSites.EqualsSite, value, null);
		// IsTrue turns the object result of == into a bool. Example: for a string value abc, abc
		// == null yields false, so valueIsNull is false and state becomes 16.
		valueIsNull = target.Invoke(arg, obj);
		// A null source value leads to state 15, which skips every target of this pair. Targets
		// therefore keep their old value rather than being cleared.
		state = valueIsNull ? 15 : 16;
	}

	/// <summary>
	/// First step of Execute. It gathers the elements touched by this change and stops early if
	/// there are none.
	/// </summary>
	private static void CollectChangedElements(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Each run gets a fresh closure that holds this update's document. Its GetElement is the
		// selector that maps each changed id below, and LoadMappings later passes the same
		// document to GetMappings.
		closure = new DocumentClosure();
		closure.document = data.GetDocument();
		// An element reported as both modified and added is processed once. Example: modified {5,
		// 7} and added {7, 9} give {5, 7, 9}.
		changedIds = data.GetModifiedElementIds().Concat<ElementId>(data.GetAddedElementIds()).Distinct<ElementId>();
		// OfType drops ids whose lookup yields null, and the filter drops elements that are no
		// longer valid. The query is deferred, so it is re-run, lookups included, each time a
		// category filters it.
		elements = changedIds.Select(new Func<ElementId, Element>(closure.GetElement)).OfType<Element>()
			.Where(LambdaCache.IsValidFilter ?? (LambdaCache.IsValidFilter = new Func<Element, bool>(LambdaCache.Instance.IsValid)));
		// No usable elements leads to state 2, so mappings are never loaded and nothing is
		// written.
		noElements = !elements.Any<Element>();
		// Any stops at the first element that passes the filters, so this check does not look up
		// every changed id. The category loops enumerate the query again from the start.
		state = noElements ? 2 : 3;
	}

	/// <summary>
	/// Advances the current category's filtered enumerator. One call can run id lookups, the
	/// validity filter and the category filter several times until it reaches the next matching
	/// element or the end.
	/// </summary>
	private static void MoveNextElement(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// True leads to state 7, which processes the next element of the current category. False
		// leads to state 34, which ends that category's loop.
		state = elementEnumerator.MoveNext() ? 7 : 34;
	}

	/// <summary>
	/// Runs only after MoveNextElement set state 7. The element stored here is the one every source
	/// and target lookup uses until the next element is read.
	/// </summary>
	private static void ReadCurrentElement(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// The parameter-map enumerator is restarted for each element so that every element sees
		// every source pair of its category.
		element = elementEnumerator.Current;
		parameterMapEnumerator = parameterMap.GetEnumerator();
		state = 8;
	}

	/// <summary>
	/// Starts the category loop on the enumerator created by LoadMappings. Categories are visited
	/// in whatever order the dictionary enumerates them, and each visit is independent.
	/// </summary>
	private static void MoveNextMapping(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// True leads to state 5, which starts the next category. False leads to state 40, which
		// ends the run.
		state = mappingEnumerator.MoveNext() ? 5 : 40;
	}

	/// <summary>
	/// Runs once per source pair that has a non-null value, after that value is read. The target
	/// list is therefore enumerated anew for each element and each source.
	/// </summary>
	private static void StartTargetLoop(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// The target GUIDs come from a grouping. An empty list cannot occur, because each group
		// holds at least one entry.
		targetEnumerator = parameterPair.Value.GetEnumerator();
		state = 17;
	}

	private static void JumpToState23(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 23;
	}

	private static void JumpToState24B(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 24;
	}

	/// <summary>
	/// Records 38 in leaveTarget so the run continues at state 38 after cleanup of the enclosing
	/// block.
	/// </summary>
	private static void LeaveToState38(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		exitKind = 46;
		leaveTarget = 38;
	}

	private static void JumpToState30A(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 30;
	}

	/// <summary>
	/// Precondition: SetValueSite and targetParameter are set and value is not null. After writing,
	/// it advances to the next target (state 18) or ends the target loop (state 25).
	/// </summary>
	private static void SetTargetValue(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Reuses the cached site, and each call binds on the runtime type of value. One site can
		// therefore reach different SetValue overloads for different source values.
		DynamicSites.SetValueSite.Target(DynamicSites.SetValueSite, updater._parameterService, targetParameter, value);
		// Advancing here, not in the for loop, is what moves the target loop on after a write.
		// Example: targets [X, Y] give a write to X and state 18, then a write to Y and state 25.
		state = targetEnumerator.MoveNext() ? 18 : 25;
	}

	/// <summary>
	/// True leads to state 9, which reads the next source parameter. False leads to state 31, which
	/// finishes this element.
	/// </summary>
	private static void MoveNextSourcePair(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// The map is the current category's Dictionary from LoadMappings. For a map with two
		// source GUIDs this yields 9, then 9, then 31 on the same element.
		state = parameterMapEnumerator.MoveNext() ? 9 : 31;
	}

	/// <summary>
	/// The enumerator may not exist if the run failed before the category loop began, so disposal
	/// depends on this check.
	/// </summary>
	private static void CheckElementEnumerator(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = (elementEnumerator != null) ? 36 : 37;
	}

	/// <summary>
	/// Builds the lookup for the run: category id, then source GUID, then target GUIDs. Example:
	/// enabled rows (cat 1, A→X), (cat 1, A→Y) and (cat 2, B→Z) give {1: {A: [X, Y]}, 2: {B: [Z]}}.
	/// </summary>
	private static void LoadMappings(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Disabled rows are dropped before grouping, so a category whose rows are all off does not
		// appear at all. ToDictionary cannot meet a duplicate key here because GroupBy keys are
		// unique.
		mappings = updater._schemaMappingService.GetMappings(closure.document)
			.Where(LambdaCache.IsOnFilter ?? (LambdaCache.IsOnFilter = new Func<MappingSavedDTO, bool>(LambdaCache.Instance.IsOn)))
			.GroupBy(LambdaCache.CategoryIdSelector ?? (LambdaCache.CategoryIdSelector = new Func<MappingSavedDTO, long>(LambdaCache.Instance.GetCategoryId)))
			.Select(LambdaCache.CategoryGroupToPair ?? (LambdaCache.CategoryGroupToPair = new Func<IGrouping<long, MappingSavedDTO>, KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>>(LambdaCache.Instance.ToCategoryPair)))
			.ToDictionary(LambdaCache.CategoryPairKey ?? (LambdaCache.CategoryPairKey = new Func<KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>, long>(LambdaCache.Instance.GetCategoryKey)), LambdaCache.CategoryPairValue ?? (LambdaCache.CategoryPairValue = new Func<KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>>, Dictionary<Guid, IEnumerable<Guid>>>(LambdaCache.Instance.GetCategoryValue)));
		// mappings is fully built before enumeration starts, so GetMappings runs once per Execute
		// regardless of how many categories or elements follow.
		mappingEnumerator = mappings.GetEnumerator();
		state = 4;
	}

	/// <summary>
	/// Same test as CreateIsTrueSiteAndCheckValue. Precondition: IsTrueSite is already built, which
	/// is guaranteed only through the state 12 branch.
	/// </summary>
	private static void CheckValue(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// IsTrueSite is read without a null check; ReadSourceValue chooses this step only after it
		// has seen the site built.
		var target = DynamicSites.IsTrueSite.Target;
		CallSite<Func<CallSite, object, bool>> arg = DynamicSites.IsTrueSite;
		if (DynamicSites.EqualsSite == null)
		{
			DynamicSites.EqualsSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Equal, typeof(MappingUpdater), new CSharpArgumentInfo[2]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.Constant, null)
			}));
		}
		// Compares value with a literal null through the runtime binder. Both a missing value and
		// a value whose type's == reports equality with null end as 15.
		object obj = DynamicSites.EqualsSite.Target(DynamicSites.EqualsSite, value, null);
		valueIsNull = target.Invoke(arg, obj);
		// 15 makes Execute go straight to the next source pair; 16 starts the target loop.
		state = valueIsNull ? 15 : 16;
	}

	private static void EndFinallyA(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		exitKind = 45;
	}

	/// <summary>
	/// The target loop's cleanup runs only if its enumerator was created.
	/// </summary>
	private static void CheckTargetEnumerator(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Runs in the target loop's finally. The state it writes is overwritten by the source-loop
		// increment before Execute tests state again.
		state = (targetEnumerator != null) ? 27 : 28;
	}

	/// <summary>
	/// Builds the SetValue site on the first write. The service and parameter are bound by their
	/// declared types. Only the value is bound by its runtime type, which decides the SetValue
	/// overload. Any return value is discarded.
	/// </summary>
	private static void CreateSetValueSiteAndSetTargetValue(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Checked by CheckSetValueSite through its static field, so this branch runs on the first
		// write in the process. Later writes, including those in later Execute calls, go through
		// SetTargetValue.
		DynamicSites.SetValueSite = CallSite<Action<CallSite, ParameterService, Parameter, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, "SetValue", null, typeof(MappingUpdater), new CSharpArgumentInfo[3]
		{
			CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
			CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
			CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
		}));
		// The write is identical to SetTargetValue's. Binding against ParameterService's members
		// happens at this call, so a value type with no matching SetValue overload fails here with
		// a runtime binder exception.
		DynamicSites.SetValueSite.Target(DynamicSites.SetValueSite, updater._parameterService, targetParameter, value);
		state = targetEnumerator.MoveNext() ? 18 : 25;
	}

	/// <summary>
	/// Revit asks for this text separately from the updater name; here it carries no detail beyond
	/// that name.
	/// </summary>
	private static string GetAdditionalInformationValue(ref int state, ref int exitKind, ref int leaveTarget)
	{
		string result = "MappingUpdater";
		exitKind = 0;
		return result;
	}

	private static void JumpToState30B(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 30;
	}

	/// <summary>
	/// Same branch as MoveNextMapping: state 5 for the next category, state 40 when all categories
	/// are done.
	/// </summary>
	private static void MoveNextMappingAgain(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = mappingEnumerator.MoveNext() ? 5 : 40;
	}

	/// <summary>
	/// Used after a skipped missing target, so the remaining targets of the same source are still
	/// tried.
	/// </summary>
	private static void MoveNextTarget(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Also opens the target loop. The first call, in the for initializer, positions the
		// enumerator on the first target GUID, or reports 25 if there is none.
		state = targetEnumerator.MoveNext() ? 18 : 25;
	}

	private static void EndFinallyB(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		exitKind = 45;
	}

	private static void JumpToState30C(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 30;
	}

	/// <summary>
	/// Used after a missing source or a null value, moving to the next source pair of the same
	/// element.
	/// </summary>
	private static void MoveNextSourcePairAgain(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = parameterMapEnumerator.MoveNext() ? 9 : 31;
	}

	private static void JumpToState42(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 42;
	}

	/// <summary>
	/// Records 29 in leaveTarget so the run continues at state 29 after cleanup of the enclosing
	/// block.
	/// </summary>
	private static void LeaveToState29(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		exitKind = 46;
		leaveTarget = 29;
	}

	/// <summary>
	/// Each category gets its own closure object. Each Where filter therefore keeps its own
	/// category id instead of sharing one that changes.
	/// </summary>
	private static void StartCategory(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Current is read right after MoveNextMapping or MoveNextMappingAgain has set state 5, so
		// it holds a valid category entry.
		mappingEntry = mappingEnumerator.Current;
		categoryClosure = new CategoryClosure();
		categoryClosure.categoryId = mappingEntry.Key;
		// Deferred filter over the changed elements. It is evaluated when elementEnumerator starts
		// moving, which re-runs the element lookup query.
		categoryElements = elements.Where(new Func<Element, bool>(categoryClosure.IsInCategory));
		// ReadCurrentElement reads parameterMap for every element of this category, so it must be
		// set before the element loop starts.
		parameterMap = mappingEntry.Value;
		// Creating the enumerator here, before Execute's try, is what lets the finally treat it as
		// assigned. The filter itself only runs when MoveNext is called.
		elementEnumerator = categoryElements.GetEnumerator();
		state = 6;
	}

	private static void DisposeMappingEnumerator(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Called from the outermost finally. It runs after the category loop ends normally and
		// after an exception from any inner step, but not when LoadMappings itself failed.
		mappingEnumerator.Dispose();
		exitKind = 45;
	}

	private static void DisposeParameterMapEnumerator(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// Runs after each element's source loop, including when a write throws. The next element's
		// ReadCurrentElement replaces the disposed enumerator with a new one.
		parameterMapEnumerator.Dispose();
		exitKind = 45;
	}

	private static void ReturnFromExecute(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		// The final step on both exit paths of Execute; it changes no data and writes nothing to
		// the document.
		exitKind = 0;
	}

	/// <summary>
	/// Fixed priority returned every time; the value is not computed.
	/// </summary>
	private static ChangePriority GetChangePriorityValue(ref int state, ref int exitKind, ref int leaveTarget)
	{
		// Cast from an integer rather than written as a named member. The priority Revit applies
		// is whichever ChangePriority member has that value.
		ChangePriority result = (ChangePriority)6;
		exitKind = 0;
		return result;
	}

	private static UpdaterId GetUpdaterIdValue(ref int state, ref int exitKind, ref int leaveTarget, MappingUpdater updater)
	{
		// Returns the instance built in the constructor. Another MappingUpdater would carry an id
		// made from the same two GUIDs.
		UpdaterId updaterId = updater._updaterId;
		exitKind = 0;
		return updaterId;
	}

	private static void JumpToState39(ref int state, ref int exitKind, ref int leaveTarget, Exception exception, ref DocumentClosure closure, ref IEnumerable<ElementId> changedIds, ref IEnumerable<Element> elements, ref bool noElements, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>> mappings, ref Dictionary<long, Dictionary<Guid, IEnumerable<Guid>>>.Enumerator mappingEnumerator, ref KeyValuePair<long, Dictionary<Guid, IEnumerable<Guid>>> mappingEntry, ref CategoryClosure categoryClosure, ref IEnumerable<Element> categoryElements, ref Dictionary<Guid, IEnumerable<Guid>> parameterMap, ref IEnumerator<Element> elementEnumerator, ref Element element, ref Dictionary<Guid, IEnumerable<Guid>>.Enumerator parameterMapEnumerator, ref KeyValuePair<Guid, IEnumerable<Guid>> parameterPair, ref Parameter sourceParameter, ref bool sourceMissing, ref object value, ref bool valueIsNull, ref IEnumerator<Guid> targetEnumerator, ref Guid targetGuid, ref Parameter targetParameter, ref bool targetMissing, UpdaterData data, MappingUpdater updater)
	{
		state = 39;
	}
}
