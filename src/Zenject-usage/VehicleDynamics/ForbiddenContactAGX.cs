using System;
using agxCollide;
using UnityEngine;
using VehicleDynamics.AGX;

namespace VehicleDynamics
{
	// A body of the machine that must not touch the tagged bodies it names: it tells each one it runs into, and when it
	// touches none again
	public class ForbiddenContactAGX : BaseAlgoryxImpactListener, IForbiddenContact
	{
		private int _contacts;

		public bool IsForbiddenContact => _contacts > 0;
		public event Action<GameObject> OnForbiddenContact;
		public event Action OnAllowedContact;

		protected override agxSDK.ContactEventListener.KeepContactPolicy DoEnterPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryContact geometryContact, Tags[] tags)
		{
			_contacts++;
			OnForbiddenContact?.Invoke(gameObject2);
			return base.DoEnterPolicy(t, gameObject1, gameObject2, geometryContact, tags);
		}

		protected override bool DoExitPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryPair geometryPair)
		{
			if (_contacts > 0 && --_contacts == 0)
			{
				OnAllowedContact?.Invoke();
			}
			return base.DoExitPolicy(t, gameObject1, gameObject2, geometryPair);
		}
	}
}
