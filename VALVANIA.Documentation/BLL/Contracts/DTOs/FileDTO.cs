/*
 * Carries a file as a name, an extension and its raw bytes through public auto-properties. The
 * private fileName, data and path fields are a separate store behind private accessors, so setting
 * Bytes leaves data unchanged.
 */
namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class FileDTO
{
    public string Name { get; set; }
    public string Extension { get; set; }
    public byte[] Bytes { get; set; }

    string fileName;//Имя файла документа с расширением *.*
    byte[] data;//Поток байтов по которым восстановится документ
    string path;

    private void SetData(byte[] value)
    {
        data = value;
    }

    private byte[] GetData()
    {
        return data;
    }

    private void SetFileName(string value)
    {
        fileName = value;
    }

    private string GetFileName()
    {
        return fileName;
    }

    private string GetPath()
    {
        return path;
    }

    private void SetPath(string value)
    {
        path = value;
    }
}
