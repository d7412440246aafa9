using VALVANIA.Documentation.DAL.Models.Access;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace VALVANIA.Documentation.DAL.Contracts.Access;

/// <summary>
/// Represents an access control interface for managing hours sets.
/// </summary>
public interface IHoursSetAccessControl
{
	/// <summary>
	/// Checks if the hours set with the specified ID exists.
	/// </summary>
	/// <param name="id">The ID of the hours set.</param>
	/// <returns>True if the hours set exists, false otherwise.</returns>
	bool Exists(Guid id);

	/// <summary>
	/// Checks if the hours set with the specified user ID and active status exists.
	/// </summary>
	/// <param name="userId">The ID of the user.</param>
	/// <param name="onlyActive">A flag indicating whether to only consider active hours sets.</param>
	/// <returns>True if the hours set exists, false otherwise.</returns>
	bool Exists(Guid userId, bool onlyActive);

	/// <summary>
	/// Checks if the hours set with the specified user ID, date, and active status exists.
	/// </summary>
	/// <param name="userId">The ID of the user.</param>
	/// <param name="date">The date of the hours set.</param>
	/// <param name="onlyActive">A flag indicating whether to only consider active hours sets.</param>
	/// <returns>True if the hours set exists, false otherwise.</returns>
	bool Exists(Guid userId, DateTime date, bool onlyActive);

	/// <summary>
	/// Checks if the hours set with the specified ID, user ID, and active status exists.
	/// </summary>
	/// <param name="id">The ID of the hours set.</param>
	/// <param name="userId">The ID of the user.</param>
	/// <param name="onlyActive">A flag indicating whether to only consider active hours sets.</param>
	/// <returns>True if the hours set exists, false otherwise.</returns>
	bool Exists(Guid id, Guid userId, bool onlyActive);

	/// <summary>
	/// Checks if the hours set with the specified user ID, month, year, and active status exists.
	/// </summary>
	/// <param name="userId">The ID of the user.</param>
	/// <param name="month">The month of the hours set.</param>
	/// <param name="year">The year of the hours set.</param>
	/// <param name="onlyActive">A flag indicating whether to only consider active hours sets.</param>
	/// <returns>True if the hours set exists, false otherwise.</returns>
	bool Exists(Guid userId, int month, int year, bool onlyActive);

	/// <summary>
	/// Adds a new hours set.
	/// </summary>
	/// <param name="hoursSet">The hours set to add.</param>
	void Add(HoursSetAccessModel hoursSet);

	/// <summary>
	/// Deletes an hours set.
	/// </summary>
	/// <param name="hoursSet">The hours set to delete.</param>
	void Delete(HoursSetAccessModel hoursSet);

	/// <summary>
	/// Gets an hours set that matches the specified predicate.
	/// </summary>
	/// <param name="predicate">The predicate used to filter the hours sets.</param>
	/// <returns>The matching hours set, or null if not found.</returns>
	HoursSetAccessModel? Get(Expression<Func<HoursSetAccessModel, bool>> predicate);

	/// <summary>
	/// Gets the list of hours sets that match the specified predicate.
	/// </summary>
	/// <param name="predicate">The predicate used to filter the hours sets.</param>
	/// <returns>The list of matching hours sets.</returns>
	IEnumerable<HoursSetAccessModel> GetList(Expression<Func<HoursSetAccessModel, bool>> predicate);
}
