/*
 * Reads the body section of a Revit schedule view into plain data. GetDataFromSchedule returns
 * rows as lists of cell strings and renumbers the item rows. GetDataFromVALVANIASchedule maps
 * fixed column positions into RowScheduleInformationDTO objects and uses GetUnitType to classify
 * each unit string. Both methods call RefreshData first, so the cells they read reflect the
 * schedule's current data.
 */
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal
{
    /// <summary>
    /// Контрукция элемента список строк спока элементов со свойствами
    /// </summary>
    internal class SheduleInformationService
    {
        /// <summary>
        /// Assumes the body has at least two columns, because listRow[1] is read for every row. A
        /// row with empty first and second cells is dropped. A row with only an empty second cell
        /// is kept unchanged as a heading. A row with text in its second cell is an item, and its
        /// first cell is overwritten with a running number.
        /// </summary>
        internal IEnumerable<IEnumerable<string>> GetDataFromSchedule(ViewSchedule schedule)
        {
            schedule.RefreshData();
            var tableData = schedule.GetTableData();
            var sectionData = tableData.GetSectionData(SectionType.Body);
            var numberRows = sectionData.NumberOfRows;
            var numberColumns = sectionData.NumberOfColumns;
            ICollection<IEnumerable<string>> result = new List<IEnumerable<string>>();
            var itemNumber = 0;
            for (var i = 0; i < numberRows; i++)
            {
                var listRow = new List<string>();
                for (var j = 0; j < numberColumns; j++)
                {
                    try
                    {
                        listRow.Add(schedule.GetCellText(SectionType.Body, i, j));
                    }
                    catch
                    {
                        // A cell that throws is stored as an empty string, so every row keeps
                        // exactly numberColumns entries and column indices stay aligned.
                        listRow.Add("");
                    }
                }

                if (string.IsNullOrEmpty(listRow[1]))
                {
                    if (string.IsNullOrEmpty(listRow[0]))
                    {
                        continue;
                    }

                    result.Add(listRow);
                }
                else
                {
                    // The number counts items only, headings left out. After one heading and two
                    // items, the next item gets "3".
                    listRow[0] = (++itemNumber).ToString();
                    result.Add(listRow);
                }
            }

            return result;
        }

        /// <summary>
        /// The loop starts at body row 2, so rows 0 and 1 are never read. Column 0 is also not
        /// read, because Number comes from orderNumber instead. For example, body row 2 becomes
        /// Number "1" and body row 5 becomes "4".
        /// </summary>
        internal IEnumerable<RowScheduleInformationDTO> GetDataFromVALVANIASchedule(ViewSchedule schedule)
        {
            schedule.RefreshData();
            var tableData = schedule.GetTableData();
            var sectionData = tableData.GetSectionData(SectionType.Body);
            var numberRows = sectionData.NumberOfRows;
            ICollection<RowScheduleInformationDTO> result = new List<RowScheduleInformationDTO>();
            var orderNumber = 1;
            for (var i = 2; i < numberRows; i++)
            {
                var rowDataRevit = new RowScheduleInformationDTO
                {
                    Number = orderNumber.ToString(),
                    VendorCode = schedule.GetCellText(SectionType.Body, i, 1),
                    Nomination = schedule.GetCellText(SectionType.Body, i, 2),
                    Unit = schedule.GetCellText(SectionType.Body, i, 4),
                    GroupName = schedule.GetCellText(SectionType.Body, i, 6),
                    Mark = schedule.GetCellText(SectionType.Body, i, 7),
                    Manufacturer = schedule.GetCellText(SectionType.Body, i, 8),
                    Note = schedule.GetCellText(SectionType.Body, i, 9),
                    Level = schedule.GetCellText(SectionType.Body, i, 10)
                };
                // The unit text is classified here, so a row whose amount or mass fails to parse
                // still carries its UnitType.
                rowDataRevit.UnitType = GetUnitType(rowDataRevit.Unit);
                try
                {
                    // Commas become dots before parsing with the invariant culture, so "12,5"
                    // yields 12.5. Text that fails to parse leaves Amount as the DTO sets it, and
                    // the row is still added.
                    rowDataRevit.Amount = double.Parse(schedule.GetCellText(SectionType.Body, i, 3).Replace(',', '.'),
                        CultureInfo.InvariantCulture);
                }
                catch
                {
                }

                try
                {
                    // Column 5 gets the same comma-to-dot parse as the amount, and a parse failure
                    // leaves Mass as the DTO sets it.
                    var massText = schedule.GetCellText(SectionType.Body, i, 5);
                    rowDataRevit.Mass = double.Parse(massText.Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                catch
                {
                }

                result.Add(rowDataRevit);
                orderNumber++;
            }

            return result;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so any other spelling or spacing yields None.
        /// </summary>
        private ScheduleUnitTypeEnum GetUnitType(string unit)
        {
            // Null or empty unit text maps to None before the switch is reached.
            if (string.IsNullOrEmpty(unit))
            {
                return ScheduleUnitTypeEnum.None;
            }

            // Each unit type accepts one Cyrillic and one Latin abbreviation. Every spelling
            // except "м" and "m" must end in a dot, so "kg" without the dot yields None.
            return unit switch
            {
                "м" => ScheduleUnitTypeEnum.Length,
                "m" => ScheduleUnitTypeEnum.Length,
                "кг." => ScheduleUnitTypeEnum.Mass,
                "kg." => ScheduleUnitTypeEnum.Mass,
                "уп." => ScheduleUnitTypeEnum.Packaging,
                "pkg." => ScheduleUnitTypeEnum.Packaging,
                "шт." => ScheduleUnitTypeEnum.Pieces,
                "pcs." => ScheduleUnitTypeEnum.Pieces,
                _ => ScheduleUnitTypeEnum.None
            };
        }
    }
}
