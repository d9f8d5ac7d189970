/*
 * Manages user accounts and claim assignments by passing each operation to the shared client in
 * AuthenticationService.AuthApi and turning the outcome into a GenericResponse. DeleteUser,
 * AddUser and EditUser catch any exception, log it and return its message as a failure; GetUser
 * logs and returns null instead. Passwords are hashed and verified through AuthenticationService
 * before they reach the remote user record.
 */
using System;
using System.Linq;
using Evvofen.ObvoRa.Authorization.Client.Api;
using Evvofen.ObvoRa.Authorization.Client.Model;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Services;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
	public class AuthorizationServiceAuthorizationRepository : IAuthorizationRepository
	{
		
		public GenericResponse DeleteUser(string userName)
		{
			try
			{
				var api = AuthenticationService.AuthApi;
				api.DeleteUser(userName);

				return GenericResponse.Succeed();
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				return GenericResponse.Fail(ex.Message);
			}
		}

		/// <summary>
		/// Rejects the whole request unless every claim known to the service is selected for at
		/// least one user or group. It then replaces each claim's holders with the selected names,
		/// passing "Local".
		/// </summary>
		public GenericResponse SetUserPermissions(UserPermissions permissions)
		{
			var api = AuthenticationService.AuthApi;
			var claimNames = api.GetClaimNames();

			// With claims A and B where only A is selected by some membership, this yields [B] and
			// the method fails with "(B)".
			var claimsMissingUsersOrGroups = claimNames
				.Where(claim => !permissions.RoleMembership
					.Any(r => r.Permissions
						.Any(p => p.Name == claim && p.Selected)))
				.ToList();

			if (claimsMissingUsersOrGroups.Any())
				return GenericResponse.Fail($"Must have at least one user/group for each permission ({string.Join(", ", claimsMissingUsersOrGroups)})");

			string message = null;

			// A failure on one claim does not stop the loop, so later claims are still written.
			// Only the last failure's message is returned, and it is not logged.
			foreach (var claim in claimNames)
			{
				var users = permissions.RoleMembership
					.Where(r => r.Permissions
						.Any(p => p.Selected && p.Name == claim))
					.Select(r => r.UserOrGroupName)
					.ToList();

				try
				{
					// The setting chooses between mapping the selected roles to the claim and
					// assigning the claim to the users directly; both get the same name list.
					if (Properties.Settings.Default.Authorization_UseRoleMaps)
						api.SetRolesMappedToClaims(claim, "Local", users);
					else
						api.SetClaimForUsers(claim, "Local", users, true);
				}
				catch (Exception ex)
				{
					message = ex.Message;
				}
			}

			return string.IsNullOrWhiteSpace(message) ? GenericResponse.Succeed() : GenericResponse.Fail(message);
		}

		public Entities.User GetUser(string userName)
		{
			try
			{
				var api = AuthenticationService.AuthApi;
				// Any lookup failure is logged and reported as null. This includes a null user,
				// whose properties cannot be read.
				var user = api.GetUserByName(userName);

				return new Entities.User()
				{
					UserName = user.UserName,
					FirstName = user.FirstName,
					LastName = user.LastName,
					EmailAddress = user.Email,
					PhoneNumber = user.CellPhone
				};
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				return null;
			}
		}

		public GenericResponse AddUser(Entities.User newUser)
		{
			try
			{
				var api = AuthenticationService.AuthApi;

				try
				{
					var existingUser = api.GetUserByName(newUser.UserName);

					if (existingUser != null)
						return GenericResponse.Fail("User already exists");
				}
				catch
				{
					// Carry on. We don't know that the user doesn't exist.
				}

				// This runs after the existence lookup, so an existing name is reported before a
				// password mismatch.
				if (newUser.Password != newUser.ConfirmPassword)
					return GenericResponse.Fail("Password and Confirmation must match");

				// The new record gets a fresh GUID string as its id and stores the result of
				// HashPassword rather than the entered password.
				var apiUser = new Authorization.Client.Model.User(Guid.NewGuid().ToString(),
					newUser.UserName, 
					newUser.FirstName,
					newUser.LastName, 
					newUser.PhoneNumber,
					newUser.EmailAddress, 
					AuthenticationService.HashPassword(newUser.Password));

				api.CreateUser(apiUser);

				return GenericResponse.Succeed();
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				return GenericResponse.Fail(ex.Message);
			}
		}

		public GenericResponse EditUser(Entities.User user)
		{
			try
			{
				var api = AuthenticationService.AuthApi;
				var apiUser = api.GetUserByName(user.UserName);

				if (apiUser == null)
					return GenericResponse.Fail("User not found");

				// Names starting with "gck_" skip the email uniqueness check and, further down,
				// the profile field updates. For them only the password can change here.
				if (!user.UserName.StartsWith("gck_"))
				{
					try
					{
						// If this lookup throws, or finds nobody so that reading UserId throws,
						// the check is skipped and the edit goes ahead.
						var existingUser = api.GetUserByEmail(user.EmailAddress);
						if (existingUser.UserId != apiUser.UserId)
							return GenericResponse.Fail("Another user is associated with this email address");
					}
					catch
					{
						// Carry on
					}
				}


				// A null NewPassword leaves the stored hash untouched.
				if (user.NewPassword != null)
				{
					if (user.NewPassword != user.ConfirmPassword)
						return GenericResponse.Fail("Passwords do not match");

					// Callers with AdminRights may set a new password without the current one;
					// everyone else must match the stored hash.
					if (!user.AdminRights && !AuthenticationService.VerifyHashedPassword(apiUser.PasswordHash, user.Password))
						return GenericResponse.Fail("Incorrect current password");

					apiUser.PasswordHash = AuthenticationService.HashPassword(user.NewPassword);
				}

				if (!user.UserName.StartsWith("gck_"))
				{
					apiUser.FirstName = user.FirstName;
					apiUser.LastName = user.LastName;
					apiUser.Email = user.EmailAddress;
					apiUser.CellPhone = user.PhoneNumber;
				}

				// The fetched record is written back whole, so fields not set above keep their
				// current values.
				api.UpdateUser(apiUser);

				return GenericResponse.Succeed();
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				return GenericResponse.Fail(ex.Message);
			}
		}
	}
}
