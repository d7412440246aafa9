// Ignore Spelling: Sheets

using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;

using Autodesk.Revit.DB;

using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.BLL.Services.Revit.Bases;
using VALVANIA.Documentation.BLL.Services.Revit.Datas;
using VALVANIA.Documentation.BLL.Services.Revit.ExtensionMethods;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal;

namespace VALVANIA.Documentation.BLL.Services.Revit
{
	/// <summary>
	/// Wraps the open Revit project for the application's callers, built from a UIApplication that
	/// also seeds a RevitLocalServices bundle which does the element collection, loading,
	/// scheduling and sheet work. Read methods return lightweight DTOs carrying names and invariant
	/// ids. Each method that changes the model runs its body through the transaction builder, using
	/// the chain InitializeComponent, SetName, SetEvents, SetFunction and Raise, and passes the
	/// caller's event callbacks along. Ids handed out by GetSheets and GetSchedules are later
	/// converted back to ElementIds by PlaceOnSheetSchedule.
	/// </summary>
	public class RevitService : BaseRevit, IRevitService
	{
		private readonly RevitLocalServices _localServices;

		public RevitService(UIApplication uiApplication)
		{
			this._uIApplication = uiApplication;
			this._localServices = new RevitLocalServices(uiApplication);
		}

		#region Public methods
		/// <summary>
		/// The returned "sheets" are title block family types, not ViewSheets, each named "family :
		/// type".
		/// </summary>
		public IEnumerable<SheetDTO> GetSheets() => this._localServices.CollectorService.GetAllFamilySymbolsByCategory(this.Document, BuiltInCategory.OST_TitleBlocks).Select(x => this.GetSheet(x));

		public bool IsProjectPresetLoaded(ProjectPresetDTO presetDTO) => this._localServices.LoadElementsService.IsFamilyLoaded(this.Document, presetDTO.AnnotationFamilyName);

		public void LoadProjectPreset(ProjectPresetDTO presetDTO, TransactionEventDTO events = null)
		{
			// The annotation family is loaded only when missing, so calling this repeatedly does
			// not reload it.
			this._localServices.TransactionBuider.InitializeComponent().SetName(Localization.Resx.Translation.RevitTransactionNameProjectSetup).SetEvents(events).SetFunction<Boolean>(() =>
			{
				if (this._localServices.LoadElementsService.IsFamilyLoaded(this.Document, presetDTO.AnnotationFamilyName) == false)
					this._localServices.LoadElementsService.LoadFamily(this.Document, presetDTO.AnnotationFilePath, true);
				this.Document.Regenerate();
				return true;
			}).Raise();
		}

		public IEnumerable<ScheduleDTO> GetSchedules() => this._localServices.CollectorService.GetElements<ViewSchedule>(this.Document).Select(x => this.GetSchedule(x));

		public IEnumerable<ScheduleDTO> GetSchedules(IEnumerable<String> names) => this._localServices.CollectorService.GetElementsByNames<ViewSchedule>(this.Document, names).Select(x => this.GetSchedule(x));

		public IEnumerable<IEnumerable<String>> GetDataFromSchedule(String scheduleName)
		{
			// An unknown name raises a plain Exception, not a RevitException.
			ViewSchedule? schedule = this._localServices.CollectorService.GetElementByName<ViewSchedule>(this.Document, scheduleName) as ViewSchedule ?? throw new Exception(scheduleName + " doesn't exist in project");

			return this._localServices.SheduleInformationService.GetDataFromSchedule(schedule);
		}

		public void SaveStockForVALVANIASchedule(IEnumerable<(String kpsName, Double value)> stocksToSave, TransactionEventDTO events = null)
		{
			// The stock pairs are handed to the stock service as given, with no filtering or
			// de-duplication here.
			this._localServices.TransactionBuider.InitializeComponent().SetName(Localization.Resx.Translation.RevitTransactionNameSaveStockForMainSchedule).SetEvents(events).SetFunction<Boolean>(() =>
			{
				this._localServices.SchemaScheduleStockService.SaveStock(this.Document, stocksToSave);
				return true;
			}).Raise();
		}

		/// <summary>
		/// Runs outside any transaction. On success both completion callbacks receive true. A
		/// failure is wrapped with a localized message and reported only through OnException, never
		/// rethrown.
		/// </summary>
		public void ChangeActiveView(Int32 viewId, TransactionEventDTO events = null)
		{
			try
			{
				this._localServices.ViewService.ChangeView(this.UIDocument, viewId);
				events?.OnBeforeComplete?.Invoke(this, true);
				events?.OnComplete?.Invoke(this, true);
			}
			catch (Exception ex)
			{
				Exception exception = new Exception(Localization.Resx.Translation.ErrorChangeView, ex);
				events?.OnException?.Invoke(this, exception);
			}
		}

		/// <summary>
		/// Numbers new sheets after the highest existing "VALVANIA" sheet number plus one, or from
		/// 1 if none exist; a suffix that does not parse counts as 0. The first sheet uses the
		/// first title block, and each later sheet uses the next title block until every row of
		/// schedule.Data is placed. FillSheet returns the index of the next unplaced row. Runs in
		/// one transaction, and callbacks receive the first sheet's id.
		/// </summary>
		public void PlaceOnSheetSchedule(ScheduleDTO schedule, String annotationFamilyName, SheetDTO firstSheet, SheetDTO nextSheet, TransactionEventDTO<Int32> events = null)
		{
			this._localServices.TransactionBuider.InitializeComponent().SetName(Localization.Resx.Translation.RevitTransactionNamePlaceOnSheetSchedule).SetEvents(events).SetFunction<Int32>(() =>
			{
				try
				{
					if (this._localServices.LoadElementsService.IsFamilyLoaded(this.Document, annotationFamilyName) == false) throw new RevitException(Localization.Resx.Translation.ErrorAnnotationSymbolNotLoad);

					FamilySymbol annotation = this._localServices.CollectorService.GetAllFamilySymbolsByCategory(this.Document, BuiltInCategory.OST_GenericAnnotation).FirstOrDefault(x => x.FamilyName == annotationFamilyName) ?? throw new RevitException(Localization.Resx.Translation.ErrorAnnotationSymbolNotLoad);

					IEnumerable<Int32> existingSheetNumbers = this._localServices.CollectorService.GetElements<ViewSheet>(this.Document).OfType<ViewSheet>().Select(s => s.SheetNumber).Where(x => x.StartsWith("VALVANIA")).Select(x => x.Replace("VALVANIA", "")).Select(x =>
					{
						try
						{
							return Int32.Parse(x);
						}
						catch (Exception)
						{
							return 0;
						}
					});

					Int32 sheetNumber = existingSheetNumbers.Any() ? existingSheetNumbers.Max() + 1 : 1;

					ElementId firstSheetElementId = firstSheet.Id.ConvertToElementId();
					if (this.Document.GetElement(firstSheetElementId) is null) throw new RevitException(Localization.Resx.Translation.ErrorFirstSheetNotFound);

					ElementId nextSheetElementId = nextSheet.Id.ConvertToElementId();
					if (this.Document.GetElement(nextSheetElementId) is null) throw new RevitException(Localization.Resx.Translation.ErrorNextSheetNotFound);

					Int32 counter = 1;
					Int32 index = 0;

					ViewSheet firstViewSheet = this._localServices.ViewSheetService.CreateViewSheet(this.Document, firstSheetElementId, String.Concat(schedule.Name, " ", counter++.ToString("000")), String.Concat("VALVANIA", sheetNumber++.ToString("000"))) ?? throw new RevitException(Localization.Resx.Translation.ErrorFirstScheetCanNotPlace);
					this.Document.Regenerate();

					SheetScheduleGeometryData firstSheetGeometry = this._localServices.ViewSheetService.GetFirstSheetGeometry(firstViewSheet, null, ViewSheetService._widthReserve, ViewSheetService._heightReserve) ?? throw new RevitException(Localization.Resx.Translation.ErrorCanNotBeGettedFromScheet);

					index = this._localServices.ViewSheetService.FillSheet(this.Document, firstViewSheet, annotation, schedule.Data, firstSheetGeometry, index);
					this.Document.Regenerate();

					while (index < schedule.Data.Count())
					{
						ViewSheet nextViewSheet = this._localServices.ViewSheetService.CreateViewSheet(this.Document, nextSheetElementId, String.Concat(schedule.Name, " ", counter++.ToString("000")), String.Concat("VALVANIA", sheetNumber++.ToString("000"))) ?? throw new RevitException(Localization.Resx.Translation.ErrorNextScheetCanNotPlace);
						this.Document.Regenerate();

						SheetScheduleGeometryData nextSheetGeometry = this._localServices.ViewSheetService.GetNextSheetGeometry(nextViewSheet, null, ViewSheetService._widthReserve, ViewSheetService._heightReserve) ?? throw new RevitException(Localization.Resx.Translation.ErrorCanNotBeGettedFromScheet);

						index = this._localServices.ViewSheetService.FillSheet(this.Document, nextViewSheet, annotation, schedule.Data, nextSheetGeometry, index);
						this.Document.Regenerate();
					}

					return (Int32)firstViewSheet.Id.InvariantValue();
				}
				catch (RevitException)
				{
					throw;
				}
				catch (Exception ex)
				{
					throw new Exception(Localization.Resx.Translation.ErrorScheduleCanNotPlaceOnSheet, ex);
				}
			}).Raise();
		}

		/// <summary>
		/// Any existing copy of the schedule is deleted, then it is copied in fresh from the
		/// temporary document, which is closed without saving even if the copy fails. Rows are
		/// grouped by GroupName, and each group takes its saved stock, or 0 when none is saved. The
		/// imported schedule is deleted again before returning. RevitExceptions pass through
		/// unchanged, while any other exception is wrapped.
		/// </summary>
		public void GetDataFromMainSchedule(String tempDocumentFile, String scheduleName, TransactionEventDTO<MainScheduleInformationDTO> events = null)
		{
			this._localServices.TransactionBuider.InitializeComponent().SetName(Localization.Resx.Translation.RevitTransactionNameGetDataFromMainSchedule).SetEvents(events).SetFunction<MainScheduleInformationDTO>(() =>
			{
				try
				{
					if (this._localServices.LoadElementsService.IsScheduleLoaded(this.Document, scheduleName))
						this._localServices.LoadElementsService.DeleteSchedule(this.Document, scheduleName);

					if (this._localServices.LoadElementsService.IsScheduleLoaded(this.Document, scheduleName) == false)
					{
						Document tempDocument = this.UIApplication.Application.OpenDocumentFile(tempDocumentFile);
						try
						{
							this._localServices.LoadElementsService.LoadSchedule(this.Document, tempDocument, scheduleName);
						}
						finally
						{
							tempDocument?.Close(false);
						}
						this.Document.Regenerate();
					}

					if (this._localServices.LoadElementsService.IsScheduleLoaded(this.Document, scheduleName) == false) throw new RevitException(Translation.ErrorMainScheduleCanNotLoad);

					ViewSchedule? schedule = this._localServices.CollectorService.GetElementByName<ViewSchedule>(this.Document, scheduleName) as ViewSchedule ?? throw new RevitException(Translation.ErrorMainScheduleCanNotLoad);

					IEnumerable<RowScheduleInformationDTO> data = this._localServices.SheduleInformationService.GetDataFromVALVANIASchedule(schedule);

					IEnumerable<(String Key, Double Stock)> stocks = this._localServices.SchemaScheduleStockService.GetSavedStockForVALVANIASchedule(this.Document);

					IEnumerable<String> filled = stocks.Select(x => x.Key);

					ICollection<GroupScheduleInformationDTO> groups = new List<GroupScheduleInformationDTO>();

					foreach (KeyValuePair<String, IEnumerable<RowScheduleInformationDTO>> group in data.GroupBy(x => x.GroupName).Select(x => new KeyValuePair<String, IEnumerable<RowScheduleInformationDTO>>(x.Key, x)))
					{
						groups.Add(new GroupScheduleInformationDTO()
						{
							Name = group.Key,
							Stock = filled.Contains(group.Key) ? stocks.FirstOrDefault(y => y.Key == group.Key).Stock : default,
							Rows = group.Value
						});
					}

					this._localServices.LoadElementsService.DeleteSchedule(this.Document, scheduleName);

					return new MainScheduleInformationDTO
					{
						Name = scheduleName,
						Groups = groups
					};
				}
				catch (RevitException)
				{
					throw;
				}
				catch (Exception ex)
				{
					throw new Exception(Localization.Resx.Translation.ErrorCanNotGetInforamtionFromMainSchedule, ex);
				}
			}).Raise();
		}
		#endregion
		#region Private methods

		/// <summary>
		/// PlaceOnSheetSchedule converts this Id back into an ElementId and uses it as the title
		/// block.
		/// </summary>
		private SheetDTO GetSheet(FamilySymbol symbol) => new()
		{
			Name = symbol.FamilyName + " : " + symbol.Name,
			Id = symbol.Id.InvariantValue(),
		};

		private ScheduleDTO GetSchedule(Element schedule) => new()
		{
			Name = schedule.Name,
			Id = schedule.Id.InvariantValue(),
		};
		#endregion
	}
}
