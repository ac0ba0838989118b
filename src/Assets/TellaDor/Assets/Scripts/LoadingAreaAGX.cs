/*
 * Turns AGX contact events between this area and pallets into zone enter and exit notifications
 * tagged with LoadingAreaId. Listeners are registered when Zenject injects the component. Contacts
 * with objects that carry no PalletSet go straight to the base policy, and pallet contacts end
 * with the same base result, so the area reports contacts without changing how they are handled.
 */
using Zenject;

namespace Tellador.DynamicObject.AGX {
  using agxSDK;
  using global::VehicleDynamics.AGX;
  using UnityEngine;

  public class LoadingAreaAGX: BaseAlgoryxImpactListener {

    public string LoadingAreaId;

    [Inject]
    private void Construct() {
      RegisterListeners();
    }

    protected override bool Initialize() {
      Rigidbody = GetComponent<AGXUnity.RigidBody>();
      return true;
    }

    protected override ContactEventListener.KeepContactPolicy DoEnterPolicy(
        double t,
        GameObject me,
        GameObject other,
        agxCollide.GeometryContact geometryContact,
        Tags[] tags)
    {
      var pallet = other.GetComponent<PalletSet>();
      if (pallet == null) {
        return base.DoEnterPolicy(t, me, other, geometryContact, tags);
      }
      // Passes the first geometry of the contact; PalletSet ignores it unless that id belongs to
      // the pallet's own rigid body.
      pallet.NotifyEnterInZone(LoadingAreaId, geometryContact.geometry(0u));
      return base.DoEnterPolicy(t, me, other, geometryContact, tags);
    }

    protected override bool DoExitPolicy(
        double t,
        GameObject me,
        GameObject other,
        agxCollide.GeometryPair geometryPair)
    {
      var pallet = other.GetComponent<PalletSet>();
      if (pallet == null) {
        return base.DoExitPolicy(t, me, other, geometryPair);
      }
      // As on entry, the pair's first geometry is passed and PalletSet discards ids that are not
      // on its own body.
      pallet.NotifyExitFromZone(LoadingAreaId, geometryPair.first);
      return base.DoExitPolicy(t, me, other, geometryPair);
    }
  }
}
