/*
 * Reports a forbidden contact, passing the touching GameObject, and signals an allowed contact
 * without arguments.
 */
using System;
using UnityEngine;

namespace VehicleDynamics{
	public interface IForbiddenContact
	{
		bool IsForbiddenContact { get; }
		event Action<GameObject> OnForbiddenContact;
		event Action OnAllowedContact;
	}
}
