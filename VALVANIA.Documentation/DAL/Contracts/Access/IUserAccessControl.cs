/*
 * Declares user data operations: existence checks, add, delete, and predicate lookups returning
 * one model or a sequence.
 */
using VALVANIA.Documentation.DAL.Models.Access;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace VALVANIA.Documentation.DAL.Contracts.Access;

public interface IUserAccessControl
{
	bool Exists(Guid userId);
	bool Exists(string email);
	bool Exists(Guid userId, string email);
	bool Exists(Guid applicationId, Guid userId);
	void Add(UserAccessModel application);
	void Delete(UserAccessModel application);
	UserAccessModel? Get(Expression<Func<UserAccessModel, bool>> predicate);
	/// <summary>
	/// The predicate defaults to null, so callers may omit it here but not in Get.
	/// </summary>
	IEnumerable<UserAccessModel> GetList(Expression<Func<UserAccessModel, bool>>? predicate = null);
}
