/*
 * Clears temp and database folders asynchronously, each task yielding a bool.
 */
using System.Threading.Tasks;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public interface IIOService
    {
        Task<bool> ClearTemp();
        Task<bool> ClearDataBaseFolder();
    }
}
