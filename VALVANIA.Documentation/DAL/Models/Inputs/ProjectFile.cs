namespace VALVANIA.Documentation.DAL.Models.Inputs
{
    /// <summary>
    /// Stored file: name with extension, the extension alone and the content
    /// </summary>
    public class ProjectFile
    {
        public string Name { get; set; }
        public string Extension { get; set; }
        public byte[] Bytes { get; set; }
    }
}
