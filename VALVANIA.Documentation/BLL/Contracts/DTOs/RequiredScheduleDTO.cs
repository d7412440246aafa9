/*
 * Carries the name of one required schedule, as returned in a list by IDataService.
 */
namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class RequiredScheduleDTO
{
    public string Name { get; set; }

    string name;//Имя обязательной сети

    private string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }
}
