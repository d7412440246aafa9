using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.DAL.Contracts.Repositories
{
	/// <summary>
	/// Read-only store of one kind of record.
	/// </summary>
	public interface IRepository<T>
	{
		Task<IEnumerable<T>> GetAllAsync();

		Task<IEnumerable<T>> FindAsync(Expression<Func<T, bool>> predicate);
	}
}
