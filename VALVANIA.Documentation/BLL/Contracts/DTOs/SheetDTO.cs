/*
 * Identifies a sheet by name and long Id; it is passed as the first and next sheet when schedules
 * are placed on sheets.
 */
namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class SheetDTO
{
    public string Name { get; set; }
    public long Id { get; set; }

    string name;//Имя листа
    int viewId;//ViewId

    private void SetViewId(int value)
    {
        viewId = value;
    }

    private int GetViewId()
    {
        return viewId;
    }

    private string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }
}
