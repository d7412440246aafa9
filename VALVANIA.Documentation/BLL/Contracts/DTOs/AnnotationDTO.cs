/*
 * Holds an annotation file name privately, read and written only through private accessor methods.
 */
namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class AnnotationDTO
{
    string fileName; //Имя файла аннотации
    private void SetFileName(string value)
    {
        fileName = value;
    }

    private string GetFileName()
    {
        return fileName;
    }
}
