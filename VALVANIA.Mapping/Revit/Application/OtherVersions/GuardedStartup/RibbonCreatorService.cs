/*
 * Builds the add-in's Revit ribbon panel and its one push button, which runs MappingCommand, and
 * keeps the button so its texts can be re-translated later. CreateRibbonPanelDocumentation finds
 * or creates the panel and registers the button in _buttons under its id. UpdateTranslation reads
 * that same id back, so it only works after the panel has been built. Button icons come from PNG
 * resources embedded in this assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;

using TButtonAvailability = VALVANIA.Mapping.Revit.Commands.ButtonAvailability.RibbonButtonAvailability;

namespace VALVANIA.Mapping.Revit.Application;

internal class RibbonCreatorService {
	private readonly UIControlledApplication _application;
	private readonly IEventAggregator _eventAggregator;

	private readonly Dictionary<string, RibbonButton> _buttons;
	private RibbonPanel _ribbonPanelDocumentation;

	internal void CreateRibbonPanelDocumentation(string tabName) {
		// A panel already named in either English or Russian is reused, and a new one with the
		// translated title is made only when neither is found.
		_ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
			.FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");
		if(_ribbonPanelDocumentation is null)
			_ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);

		string buttonID;
		PushButtonData pushButtonDataMapping;
		PushButton pushButtonMapping;

		#region Mapping

		// The id is also the base name of the icon files and the key that UpdateTranslation looks
		// up in _buttons.
		buttonID = "valvania.mapping.Mapping";
		pushButtonDataMapping = CreateButton<MappingCommand, TButtonAvailability>(
			buttonID, Translation.RevitButtonNameMapping, Translation.RevitButtonTooltipMapping, buttonID);

		#endregion

		if(pushButtonDataMapping is not null) {
			pushButtonMapping = _ribbonPanelDocumentation.AddItem(pushButtonDataMapping) as PushButton;
			if(pushButtonMapping is not null)
				_buttons.Add(buttonID, pushButtonMapping);
		}
	}

	private void UpdateTranslation() {
		try {
			if(_ribbonPanelDocumentation is not null)
				_ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;

			// If the button was never registered, the indexer throws KeyNotFoundException, which
			// the empty catch swallows, so the panel title still changes.
			_buttons["valvania.mapping.Mapping"].ItemText = Translation.RevitButtonNameMapping;
			_buttons["valvania.mapping.Mapping"].ToolTip = Translation.RevitButtonTooltipMapping;
		}
		catch(Exception) {
		}
	}

	/// <summary>
	/// Создать кнопку
	/// </summary>
	/// <typeparam name="T1">Класс внешней команды Revit</typeparam>
	/// <typeparam name="T2">Класс доступности кнопки</typeparam>
	/// <param name="idButton">id кнопки</param>
	/// <param name="buttonName">Название кнопки</param>
	/// <param name="buttonToolTip">Всплывающая подсказка кнопки</param>
	/// <param name="imageName">Название картинки для кнопки.</param>
	private PushButtonData CreateButton<T1, T2> (string idButton, string buttonName, string buttonToolTip, string imageName)
		where T1 : IExternalCommand
		where T2 : IExternalCommandAvailability {
		// Revit loads the command later by assembly path and full type name, and resolves the
		// availability class by its full name.
		return new(idButton,
			buttonName,
			typeof(T1).Assembly.Location,
			typeof(T1).FullName) {
			ToolTip = buttonToolTip,
			AvailabilityClassName = typeof(T2).FullName,
			LargeImage = GetImageResource(imageName + ".png"),
			Image = GetImageResource(imageName + "_mini.png")
		};
	}

	/// <summary>
	/// Возвращает картинку для ресурса в сборке, если ресурс не найден, выбрасывается исключение
	/// </summary>
	private ImageSource GetImageResource (string path) {
		Assembly assemblyCurrent = typeof(RibbonCreatorService).Assembly;
		string assemblyName = assemblyCurrent.GetName().Name;
		// Drops the last five characters of the assembly name to build the resource prefix, so
		// "Foo.Bar.Abcde" gives "Foo.Bar.Resources.Images.ButtonImages.<path>"; a name shorter
		// than five characters makes Remove throw.
		Stream stream = assemblyCurrent.GetManifestResourceStream(assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + path);
		if(stream is null)
			throw new Exception($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{path} not found");

		return BitmapFrame.Create(stream);
	}
}
