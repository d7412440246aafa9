/*
 * Groups the project-file and required-schedule repositories behind one shared access point.
 */
namespace VALVANIA.Documentation.DAL.Contracts
{
	public interface IUnitOfWork
	{
		Repositories.IRepository<Models.Inputs.ProjectFile> ProjectFiles { get; }

		Repositories.IRepository<Models.Inputs.RequiredSchedule> RequiredSchedules { get; }
	}
}
