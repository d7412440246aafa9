namespace VALVANIA.Documentation.DAL.Models.Inputs
{
    /// <summary>
    /// Row of the required schedule list
    /// </summary>
    public class RequiredSchedule
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
