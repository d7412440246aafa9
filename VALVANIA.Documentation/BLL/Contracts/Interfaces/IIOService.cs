/*
 * File-system helpers as tasks: saving a FileDTO returns a string, and the others open or remove
 * files and clear folders.
 */
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;
public interface IIOService
{
    Task<string> SaveFile(FileDTO file);

    Task<(bool, string)> TryRemoveFile(string path);
    Task TryOpenFile(string saveFilePath);
    Task<bool> ClearTemp();

    Task<bool> ClearDataBaseFolder();
}
