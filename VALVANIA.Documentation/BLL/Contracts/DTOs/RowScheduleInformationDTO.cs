/*
 * Describes one line of a schedule, from its identifying text through amount, unit and mass to
 * grouping and notes. GroupScheduleInformationDTO collects these rows. The public auto-properties
 * carry the data, and the private fields below are a separate store reached only through the
 * private Get and Set methods.
 */
using VALVANIA.Documentation.BLL.Contracts.Enums;

namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class RowScheduleInformationDTO
{
    /// <summary>
    /// Kept as text, so numbering such as 1.2 is carried exactly as written rather than parsed.
    /// </summary>
    public string Number { get; set; }
    public string VendorCode { get; set; }
    public string Nomination { get; set; }
    /// <summary>
    /// Amount has no unit of its own; Unit gives its text label and UnitType gives its kind from
    /// ScheduleUnitTypeEnum.
    /// </summary>
    public double Amount { get; set; }
    public string Unit { get; set; }
    /// <summary>
    /// Defaults to ScheduleUnitTypeEnum.None, the first member with value 0, when not set.
    /// </summary>
    public ScheduleUnitTypeEnum UnitType { get; set; }
    /// <summary>
    /// A double that defaults to 0 when not set, so an unset mass cannot be told apart from a real
    /// zero.
    /// </summary>
    public double Mass { get; set; }
    public string GroupName { get; set; }
    public string Mark { get; set; }
    public string Manufacturer { get; set; }
    public string Note { get; set; }
    public string Level { get; set; }

    /// <summary>
    /// An int, unlike the double Amount property, so a fractional amount such as 2.5 cannot be
    /// stored here.
    /// </summary>
    int quantity;//Количество
    string name;//Имя
    string catalogName;
    double weight;//Вес
    string equipmentType;
    /// <summary>
    /// Stock is the value that SaveStockForVALVANIASchedule writes back to Revit as (kpsName,
    /// value) pairs.
    /// </summary>
    double stock;
    string comment;
    string description;
    string manufacturerCode;
    string manufacturer;
    string unitName;
    /// <summary>
    /// Separate from the UnitType property; SetUnitType does not change what UnitType returns.
    /// </summary>
    ScheduleUnitTypeEnum unitType;

    private double GetWeight()
    {
        return weight;
    }

    private void SetEquipmentType(string value)
    {
        equipmentType = value;
    }

    private void SetName(string value)
    {
        name = value;
    }

    private string GetName()
    {
        return name;
    }

    private void SetManufacturerCode(string value)
    {
        manufacturerCode = value;
    }

    private string GetManufacturerCode()
    {
        return manufacturerCode;
    }

    private double GetStock()
    {
        return stock;
    }

    private int GetQuantity()
    {
        return quantity;
    }

    private string GetUnitName()
    {
        return unitName;
    }

    private void SetManufacturer(string value)
    {
        manufacturer = value;
    }

    private void SetDescription(string value)
    {
        description = value;
    }

    private void SetCatalogName(string value)
    {
        catalogName = value;
    }

    private string GetEquipmentType()
    {
        return equipmentType;
    }

    private string GetDescription()
    {
        return description;
    }

    private string GetCatalogName()
    {
        return catalogName;
    }

    private void SetQuantity(int value)
    {
        quantity = value;
    }

    private void SetUnitName(string value)
    {
        unitName = value;
    }

    private void SetComment(string value)
    {
        comment = value;
    }

    private string GetManufacturer()
    {
        return manufacturer;
    }

    private void SetUnitType(ScheduleUnitTypeEnum value)
    {
        unitType = value;
    }

    private ScheduleUnitTypeEnum GetUnitType()
    {
        return unitType;
    }

    private string GetComment()
    {
        return comment;
    }

    private void SetStock(double value)
    {
        stock = value;
    }

    private void SetWeight(double value)
    {
        weight = value;
    }
}
