/*
 * Writes the heading row of the exported spreadsheet table, with each label taken from the
 * Translation resources so the headings follow the localized strings.
 */
using System;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Exceptions;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService : IExcelService
    {
        /// <summary>
        /// Adds six heading cells through InsertCellWithValue. Each CellData keeps 2 as its first
        /// argument while the second runs from 1 to 6, so adding or reordering columns means
        /// editing these pairs.
        /// </summary>
        private void WriteTableHeader(SheetData sheetData)
        {
            // Every heading is inserted with the CellValues.String cell type.
            InsertCellWithValue(sheetData, new CellData(2, 1), Translation.ExcelColumnNameNumber, CellValues.String);
            InsertCellWithValue(sheetData, new CellData(2, 2), Translation.ExcelColumnNameVendorCode, CellValues.String);
            InsertCellWithValue(sheetData, new CellData(2, 3), Translation.ExcelColumnNameNomination, CellValues.String);
            InsertCellWithValue(sheetData, new CellData(2, 4), Translation.ExcelColumnNameAmount, CellValues.String);
            InsertCellWithValue(sheetData, new CellData(2, 5), Translation.ExcelColumnNameUnits, CellValues.String);
            InsertCellWithValue(sheetData, new CellData(2, 6), Translation.ExcelColumnNameМass, CellValues.String);
        }
    }
}
