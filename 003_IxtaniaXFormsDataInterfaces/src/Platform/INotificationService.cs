/*
 * Exposes only whether notifications are enabled, as a read-only flag.
 */
using System;

namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public interface INotificationService
	{
		// permission
		Boolean AreNotificationsEnabled { get; }
	}
}
