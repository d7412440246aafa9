/*
 * Names an annotation family and an annotation file path. IRevitService takes this object both to
 * check whether the preset is loaded and to load it into the open document.
 */
namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class ProjectPresetDTO
{
    public string AnnotationFamilyName { get; set; }
    public string AnnotationFilePath { get; set; }

    string presetFile;//Файл предустановок
    string calculationFolder;//Папка с расчетом

    private string GetPresetFile()
    {
        return presetFile;
    }

    private void SetCalculationFolder(string value)
    {
        calculationFolder = value;
    }

    private void SetPresetFile(string value)
    {
        presetFile = value;
    }

    private string GetCalculationFolder()
    {
        return calculationFolder;
    }
}
