/*
 * Builds the spreadsheet styles for a two-part table, a gray bold header band and a white body, by
 * appending three fonts, two fills, twelve borders and twenty-six cell formats to the workbook's
 * stylesheet. Each new element's position in its collection becomes its id. The collection's count
 * attribute is set to the current child count just before the append and read back after it. Later
 * formats refer to fonts, fills and borders by those ids, so the blocks must run in the order
 * written. The cell-format ids are gathered into one CellStyleData for header cells and one for
 * body cells, each with a nested LastStyle holding the variants whose borders have a medium bottom
 * edge. The stylesheet is saved before the ids are packaged, and everything is handed back through
 * ref parameters rather than the return value.
 */
using System;
using System.Linq;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using Color = DocumentFormat.OpenXml.Spreadsheet.Color;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService : IExcelService
    {
        /// <summary>
        /// Fills the many ref parameters as outputs: every created font, fill, border and cell
        /// format together with its id, plus headerStyle, bodyStyle and the styles tuple. The ids
        /// are only meaningful in the stylesheet of stylesPart, which must be non-null or the first
        /// statement throws a NullReferenceException. Nothing checks for earlier entries, so
        /// calling it twice on the same part appends a second full set whose ids follow the first
        /// set's. The body has no branches: it sets state to 95 and returns null on its single
        /// path.
        /// </summary>
        private static (CellStyleData HeaderData, CellStyleData ScheduleData)? BuildCellStyles(ref int state, ref int step, ref int index,
            ref WorkbookStylesPart stylesPart, ref bool handled, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? previousStyles, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref Stylesheet stylesheet,
            ref Fonts fonts, ref Fills fills, ref NumberingFormats numberingFormats, ref Borders borders, ref CellFormats cellFormats, ref Font boldFont,
            ref uint boldFontId, ref Font regularFont, ref uint regularFontId, ref Font hiddenFont, ref uint hiddenFontId, ref Fill grayFill, ref uint grayFillId, ref Fill whiteFill,
            ref uint whiteFillId, ref uint integerFormatId, ref uint decimalFormatId, ref Border border, ref Border dottedBorder, ref uint dottedBorderId, ref Border leftMediumBorder, ref uint leftMediumBorderId,
            ref Border rightMediumBorder, ref uint rightMediumBorderId, ref Border bottomMediumBorder, ref uint bottomMediumBorderId, ref Border leftBottomMediumBorder, ref uint leftBottomMediumBorderId, ref Border rightBottomMediumBorder, ref uint rightBottomMediumBorderId,
            ref Border middleBorder, ref uint middleBorderId, ref Border leftEdgeBorder, ref uint leftEdgeBorderId, ref Border rightEdgeBorder, ref uint rightEdgeBorderId, ref Border leftEdgeBottomBorder, ref uint leftEdgeBottomBorderId,
            ref Border middleBottomBorder, ref uint middleBottomBorderId, ref Border rightEdgeBottomBorder, ref uint rightEdgeBottomBorderId, ref CellFormat headerNumberCellFormat, ref uint headerNumberCellFormatId, ref CellFormat headerLastNumberCellFormat,
            ref uint headerLastNumberCellFormatId, ref CellFormat headerVendorCodeCellFormat, ref uint headerVendorCodeCellFormatId, ref CellFormat headerLastVendorCodeCellFormat, ref uint headerLastVendorCodeCellFormatId, ref CellFormat headerNominationCellFormat, ref uint headerNominationCellFormatId,
            ref CellFormat headerLastNominationCellFormat, ref uint headerLastNominationCellFormatId, ref CellFormat headerAmountCellFormat, ref uint headerAmountCellFormatId, ref CellFormat headerLastAmountCellFormat, ref uint headerLastAmountCellFormatId, ref CellFormat headerUnitCellFormat,
            ref uint headerUnitCellFormatId, ref CellFormat headerLastUnitCellFormat, ref uint headerLastUnitCellFormatId, ref CellFormat headerMassCellFormat, ref uint headerMassCellFormatId, ref CellFormat headerLastMassCellFormat, ref uint headerLastMassCellFormatId,
            ref CellFormat bodyNumberCellFormat, ref uint bodyNumberCellFormatId, ref CellFormat bodyLastNumberCellFormat, ref uint bodyLastNumberCellFormatId, ref CellFormat bodyVendorCodeCellFormat, ref uint bodyVendorCodeCellFormatId, ref CellFormat bodyLastVendorCodeCellFormat,
            ref uint bodyLastVendorCodeCellFormatId, ref CellFormat bodyNominationCellFormat, ref uint bodyNominationCellFormatId, ref CellFormat bodyLastNominationCellFormat, ref uint bodyLastNominationCellFormatId, ref CellFormat bodyAmountCellFormat, ref uint bodyAmountCellFormatId,
            ref CellFormat bodyLastAmountCellFormat, ref uint bodyLastAmountCellFormatId, ref CellFormat bodyAmountBitDepthCellFormat, ref uint bodyAmountBitDepthCellFormatId, ref CellFormat bodyLastAmountBitDepthCellFormat, ref uint bodyLastAmountBitDepthCellFormatId, ref CellFormat bodyUnitCellFormat,
            ref uint bodyUnitCellFormatId, ref CellFormat bodyLastUnitCellFormat, ref uint bodyLastUnitCellFormatId, ref CellFormat bodyMassCellFormat, ref uint bodyMassCellFormatId, ref CellFormat bodyLastMassCellFormat, ref uint bodyLastMassCellFormatId,
            ref CellStyleData headerStyle, ref CellStyleData bodyStyle, WorkbookPart workbookPart)
        {
            // Reuses the stylesheet already on the part when there is one, so the new entries are
            // added after any styles already present rather than replacing them; a new one is set
            // on the part.
            stylesheet = stylesPart.Stylesheet ??= new Stylesheet();

            // Each collection is taken from the stylesheet when present, so the indices computed
            // below count from the existing entries; a missing one is created on the stylesheet.
            fonts = stylesheet.Fonts ??= new Fonts();
            fills = stylesheet.Fills ??= new Fills();
            // The numbering-formats collection is fetched or created here, but no entry is
            // appended to it below. The two number-format ids set further down therefore do not
            // index into this collection.
            numberingFormats = stylesheet.NumberingFormats ??= new NumberingFormats();
            borders = stylesheet.Borders ??= new Borders();
            cellFormats = stylesheet.CellFormats ??= new CellFormats();

            // A 12-point black Verdana bold font. It is used by every header cell format except
            // the two unit formats.
            boldFont = new Font
            {
                Color = new Color { Rgb = "000000" },
                FontSize = new FontSize { Val = 12 },
                FontName = new FontName { Val = "Verdana" },
                Bold = new Bold()
            };
            // Stores the child count before the append, which is exactly the zero-based index the
            // new font will take. For example, a stylesheet that already holds 2 fonts gets Count
            // = 2 here, the bold font lands at index 2, and boldFontId becomes 2.
            fonts.Count = UInt32Value.FromUInt32((uint)fonts.ChildElements.Count);
            // Append adds the child element but leaves the Count attribute as set on the line
            // above. That is what lets the next line read back the new element's index.
            fonts.Append(boldFont);
            // Count was assigned two lines earlier, so it is never null at this cast. The id
            // stored is the index the bold font occupies in the fonts collection.
            boldFontId = (uint)fonts.Count;

            // Same font as the bold one without the Bold child. Every body cell format uses it.
            regularFont = new Font
            {
                Color = new Color { Rgb = "000000" },
                FontSize = new FontSize { Val = 12 },
                FontName = new FontName { Val = "Verdana" }
            };
            // Now one higher than for the bold font. Continuing the example of 2 existing fonts,
            // Count = 3 and regularFontId becomes 3.
            fonts.Count = UInt32Value.FromUInt32((uint)fonts.ChildElements.Count);
            fonts.Append(regularFont);
            // Must be read after the append above and before the next font block overwrites Count.
            regularFontId = (uint)fonts.Count;

            // A size-1 font whose colour string matches the gray fill's. On a gray header cell its
            // text is drawn in the same colour as the background. Only the two header unit formats
            // use it.
            hiddenFont = new Font
            {
                Color = new Color { Rgb = "DCDCDC" },
                FontSize = new FontSize { Val = 1 },
                FontName = new FontName { Val = "Verdana" }
            };
            // Same index scheme once more. With 2 fonts present at the start, hiddenFontId ends up
            // as 4 and the collection holds 5 fonts.
            fonts.Count = UInt32Value.FromUInt32((uint)fonts.ChildElements.Count);
            fonts.Append(hiddenFont);
            hiddenFontId = (uint)fonts.Count;

            // A solid pattern fill paints the cell with its foreground colour. Every header cell
            // format uses this fill.
            grayFill = new Fill(new PatternFill(new ForegroundColor { Rgb = new HexBinaryValue { Value = "DCDCDC" } })
            { PatternType = PatternValues.Solid });
            // Fills follow the same count-then-append scheme as fonts. The id is the index the
            // gray fill takes among the fills already on the stylesheet.
            fills.Count = UInt32Value.FromUInt32((uint)fills.ChildElements.Count);
            fills.Append(grayFill);
            grayFillId = (uint)fills.Count;

            // The white solid fill. Every body cell format uses it.
            whiteFill = new Fill(new PatternFill(new ForegroundColor { Rgb = new HexBinaryValue { Value = "FFFFFF" } })
            { PatternType = PatternValues.Solid });
            // With the gray fill just appended, this Count is one above the one stored for the
            // gray fill. The white fill's id is therefore always the gray fill's id plus one.
            fills.Count = UInt32Value.FromUInt32((uint)fills.ChildElements.Count);
            fills.Append(whiteFill);
            whiteFillId = (uint)fills.Count;

            // Nothing is appended for this id, so it has to name a number format the spreadsheet
            // format already defines. All header formats with a NumberFormatId use it, as do the
            // body formats other than the bit-depth and mass ones.
            integerFormatId = 1;
            // Also refers to a predefined number format rather than an appended one. It is used by
            // the body AmountBitDepth and Mass formats and their Last variants.
            decimalFormatId = 4;

            // The shared local border is reassigned by each block below. Each block copies its
            // value into a named ref parameter right after appending. This first one is a dotted
            // box on all four sides, used by the body's inner columns.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted }
            };
            // Borders use the same index scheme as fonts and fills. If the stylesheet held no
            // borders before, this dotted box gets id 0 and the twelve borders below run from 0 to
            // 11 in the order written.
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            // Copies the reference out before the local is reused by the next block. After the
            // method returns, border itself refers to the last border built, the right-edge bottom
            // one.
            dottedBorder = border;
            dottedBorderId = (uint)borders.Count;

            // Medium left edge with dotted top, right and bottom. It is used by the body's first
            // column, the Number format.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            leftMediumBorder = border;
            leftMediumBorderId = (uint)borders.Count;

            // The mirror of the previous border, with the medium line on the right. It is used by
            // the body Mass format.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            rightMediumBorder = border;
            rightMediumBorderId = (uint)borders.Count;

            // Dotted on three sides with a medium bottom. It is used by the Last variants of the
            // body's inner columns.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            bottomMediumBorder = border;
            bottomMediumBorderId = (uint)borders.Count;

            // Medium left and bottom. It is used by the body's last Number format, where the left
            // edge and the bottom edge meet.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            leftBottomMediumBorder = border;
            leftBottomMediumBorderId = (uint)borders.Count;

            // Medium right and bottom. It is used by the body's last Mass format.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            rightBottomMediumBorder = border;
            rightBottomMediumBorderId = (uint)borders.Count;

            // Only top and bottom children are set, both dotted. Header cells using it therefore
            // draw no vertical lines of their own, unlike the body's dotted box.
            border = new Border
            {
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            middleBorder = border;
            middleBorderId = (uint)borders.Count;

            // Medium left with dotted top and bottom and no right side. It is used by the header
            // Number format.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            leftEdgeBorder = border;
            leftEdgeBorderId = (uint)borders.Count;

            // Medium right with dotted top and bottom and no left side. It is used by the header
            // Mass format.
            border = new Border
            {
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            rightEdgeBorder = border;
            rightEdgeBorderId = (uint)borders.Count;

            // Like the left-edge border but with a medium bottom. It is used by the header's last
            // Number format.
            border = new Border
            {
                LeftBorder = new LeftBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium }
            };
            // Ten borders have been appended before this one. With no borders present at the
            // start, this one gets id 10.
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            leftEdgeBottomBorder = border;
            leftEdgeBottomBorderId = (uint)borders.Count;

            // Dotted top and medium bottom with no sides. It is used by the Last variants of the
            // header's inner columns.
            border = new Border
            {
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            middleBottomBorder = border;
            middleBottomBorderId = (uint)borders.Count;

            // Dotted top with medium right and bottom. It is the twelfth and final border, used by
            // the header's last Mass format.
            border = new Border
            {
                TopBorder = new TopBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Dotted },
                RightBorder = new RightBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium },
                BottomBorder = new BottomBorder(new Color { Rgb = "000000" }) { Style = BorderStyleValues.Medium }
            };
            borders.Count = UInt32Value.FromUInt32((uint)borders.ChildElements.Count);
            borders.Append(border);
            rightEdgeBottomBorder = border;
            rightEdgeBottomBorderId = (uint)borders.Count;

            // The header Number format is the only one of the twenty-six without a NumberFormatId.
            // Its Last variant below does set the integer format. It combines the bold font, the
            // gray fill and the left-edge border, centred both ways with wrapped text.
            CellFormat cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                BorderId = leftEdgeBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerNumberCellFormat = cellFormat;
            // Cell formats use the same count-then-append scheme. With an empty collection, the
            // formats get ids 0 to 25 in the order they are appended here, starting with this one
            // at 0.
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerNumberCellFormat);
            headerNumberCellFormatId = (uint)cellFormats.Count;

            // Differs from the header Number format by its medium-bottom left-edge border and by
            // carrying the integer number format.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = leftEdgeBottomBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerLastNumberCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerLastNumberCellFormat);
            headerLastNumberCellFormatId = (uint)cellFormats.Count;

            // The header VendorCode, Nomination and Amount formats below have identical content.
            // Each is appended as its own entry and gets its own id, so editing one block changes
            // only the cells that use that id.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerVendorCodeCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerVendorCodeCellFormat);
            headerVendorCodeCellFormatId = (uint)cellFormats.Count;

            // Same as the header VendorCode format but with the middle-bottom border, giving a
            // medium line under the cell.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBottomBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerLastVendorCodeCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerLastVendorCodeCellFormat);
            headerLastVendorCodeCellFormatId = (uint)cellFormats.Count;

            // Content identical to the header VendorCode format, appended as a separate entry with
            // its own id.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerNominationCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerNominationCellFormat);
            headerNominationCellFormatId = (uint)cellFormats.Count;

            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBottomBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerLastNominationCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerLastNominationCellFormat);
            headerLastNominationCellFormatId = (uint)cellFormats.Count;

            // Content identical to the header VendorCode and Nomination formats, appended
            // separately. The header style below also uses this id for AmountBitDeth.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerAmountCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerAmountCellFormat);
            headerAmountCellFormatId = (uint)cellFormats.Count;

            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBottomBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerLastAmountCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerLastAmountCellFormat);
            headerLastAmountCellFormatId = (uint)cellFormats.Count;

            // The header Unit format swaps in the hidden font and aligns left and top instead of
            // centring. Its text is tiny and shares the gray fill's colour.
            cellFormat = new CellFormat
            {
                FontId = hiddenFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Left,
                    Vertical = VerticalAlignmentValues.Top,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerUnitCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerUnitCellFormat);
            headerUnitCellFormatId = (uint)cellFormats.Count;

            // The Last variant of the header Unit format keeps the hidden font and left-top
            // alignment. Only its border changes to the middle-bottom one.
            cellFormat = new CellFormat
            {
                FontId = hiddenFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = middleBottomBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Left,
                    Vertical = VerticalAlignmentValues.Top,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerLastUnitCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerLastUnitCellFormat);
            headerLastUnitCellFormatId = (uint)cellFormats.Count;

            // Bold gray header cell for the last column, bounded on the right by the medium
            // right-edge border.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = rightEdgeBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerMassCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerMassCellFormat);
            headerMassCellFormatId = (uint)cellFormats.Count;

            // The header format in the twelfth position, closing the header group. With an empty
            // collection it gets id 11, and the body formats start at 12.
            cellFormat = new CellFormat
            {
                FontId = boldFontId,
                FillId = grayFillId,
                NumberFormatId = integerFormatId,
                BorderId = rightEdgeBottomBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            headerLastMassCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(headerLastMassCellFormat);
            headerLastMassCellFormatId = (uint)cellFormats.Count;

            // The body formats that follow all use the regular font, the white fill and the
            // integer format unless stated otherwise. This first one takes the medium-left border
            // for the first column.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = leftMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyNumberCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyNumberCellFormat);
            bodyNumberCellFormatId = (uint)cellFormats.Count;

            // Body Number format with medium left and bottom edges, matching the left column's
            // closing corner.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = leftBottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastNumberCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastNumberCellFormat);
            bodyLastNumberCellFormatId = (uint)cellFormats.Count;

            // Dotted box for the body VendorCode column, centred. Its content is the same as the
            // body Amount and Unit formats appended later, each with its own id.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = dottedBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyVendorCodeCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyVendorCodeCellFormat);
            bodyVendorCodeCellFormatId = (uint)cellFormats.Count;

            // Last variant of the body VendorCode format, with a medium bottom edge.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = bottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastVendorCodeCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastVendorCodeCellFormat);
            bodyLastVendorCodeCellFormatId = (uint)cellFormats.Count;

            // The body Nomination formats are the only body formats aligned left horizontally. All
            // the others are centred.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = dottedBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Left,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyNominationCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyNominationCellFormat);
            bodyNominationCellFormatId = (uint)cellFormats.Count;

            // Left-aligned like the other body Nomination format, but with a medium bottom edge.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = bottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Left,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastNominationCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastNominationCellFormat);
            bodyLastNominationCellFormatId = (uint)cellFormats.Count;

            // Same content as the body VendorCode format. It is appended separately so that the
            // Amount cells keep an id of their own.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = dottedBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyAmountCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyAmountCellFormat);
            bodyAmountCellFormatId = (uint)cellFormats.Count;

            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = bottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastAmountCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastAmountCellFormat);
            bodyLastAmountCellFormatId = (uint)cellFormats.Count;

            // Same as the body Amount format except that it uses the decimal number format. In the
            // body style below it fills the AmountBitDeth slot.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = decimalFormatId,
                BorderId = dottedBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyAmountBitDepthCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyAmountBitDepthCellFormat);
            bodyAmountBitDepthCellFormatId = (uint)cellFormats.Count;

            // Last variant of the body AmountBitDepth format, with the decimal format and a medium
            // bottom edge.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = decimalFormatId,
                BorderId = bottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastAmountBitDepthCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastAmountBitDepthCellFormat);
            bodyLastAmountBitDepthCellFormatId = (uint)cellFormats.Count;

            // Same content as the body VendorCode and Amount formats. Unlike the header Unit
            // formats, it uses the regular visible font.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = dottedBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyUnitCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyUnitCellFormat);
            bodyUnitCellFormatId = (uint)cellFormats.Count;

            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = integerFormatId,
                BorderId = bottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastUnitCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastUnitCellFormat);
            bodyLastUnitCellFormatId = (uint)cellFormats.Count;

            // Body Mass uses the decimal format and the medium-right border for the last column.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = decimalFormatId,
                BorderId = rightMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyMassCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyMassCellFormat);
            bodyMassCellFormatId = (uint)cellFormats.Count;

            // The final cell format appended. With an empty collection at the start it takes id
            // 25, making 26 cell formats in all.
            cellFormat = new CellFormat
            {
                FontId = regularFontId,
                FillId = whiteFillId,
                NumberFormatId = decimalFormatId,
                BorderId = rightBottomMediumBorderId,
                Alignment = new Alignment
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = new BooleanValue { Value = true }
                }
            };
            bodyLastMassCellFormat = cellFormat;
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            cellFormats.Append(bodyLastMassCellFormat);
            bodyLastMassCellFormatId = (uint)cellFormats.Count;

            // Run after the last append so that the cellFormats count attribute equals its real
            // child count, for example 26 when the collection started empty. Without this line the
            // attribute would stay one below the child count, as set before the final append.
            cellFormats.Count = UInt32Value.FromUInt32((uint)cellFormats.ChildElements.Count);
            // Writes the in-memory stylesheet, including every element appended above, back into
            // the styles part.
            stylesheet.Save();

            // Header ids for the table's columns. AmountBitDeth reuses the header Amount ids
            // because no separate header bit-depth format is built. The nested LastStyle carries
            // the ids of the formats with medium bottom edges.
            headerStyle = new CellStyleData
            {
                Number = headerNumberCellFormatId,
                VendorCode = headerVendorCodeCellFormatId,
                Nomination = headerNominationCellFormatId,
                Amount = headerAmountCellFormatId,
                AmountBitDeth = headerAmountCellFormatId,
                Unit = headerUnitCellFormatId,
                Mass = headerMassCellFormatId,
                LastStyle = new CellStyleData
                {
                    Number = headerLastNumberCellFormatId,
                    VendorCode = headerLastVendorCodeCellFormatId,
                    Nomination = headerLastNominationCellFormatId,
                    Amount = headerLastAmountCellFormatId,
                    AmountBitDeth = headerLastAmountCellFormatId,
                    Unit = headerLastUnitCellFormatId,
                    Mass = headerLastMassCellFormatId
                }
            };

            // Body ids, where every slot including AmountBitDeth has its own format. LastStyle
            // again holds the medium-bottom variants.
            bodyStyle = new CellStyleData
            {
                Number = bodyNumberCellFormatId,
                VendorCode = bodyVendorCodeCellFormatId,
                Nomination = bodyNominationCellFormatId,
                Amount = bodyAmountCellFormatId,
                AmountBitDeth = bodyAmountBitDepthCellFormatId,
                Unit = bodyUnitCellFormatId,
                Mass = bodyMassCellFormatId,
                LastStyle = new CellStyleData
                {
                    Number = bodyLastNumberCellFormatId,
                    VendorCode = bodyLastVendorCodeCellFormatId,
                    Nomination = bodyLastNominationCellFormatId,
                    Amount = bodyLastAmountCellFormatId,
                    AmountBitDeth = bodyLastAmountBitDepthCellFormatId,
                    Unit = bodyLastUnitCellFormatId,
                    Mass = bodyLastMassCellFormatId
                }
            };

            // Pairs the header and body data in the order the tuple names them: HeaderData first,
            // ScheduleData second.
            styles = (headerStyle, bodyStyle);

            // Leaves the shared state value at 95 for the caller, which receives it through the
            // ref parameter. This is the only assignment to state in the method.
            state = 95;

            // The method returns null on its only path. Callers must take the built styles from
            // the styles parameter or from headerStyle and bodyStyle, not from the return value.
            return null;
        }
    }
}
