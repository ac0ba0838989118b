using UnityEngine;

namespace VehicleDynamics
{
    // The sequential lever's preselection on a manual gearbox: the lever preselects a gear up or down from the engaged
    // one, or neutral, and it goes in once the clutch is down (the gear enabled switch).
    public class GearPreselector : MonoBehaviour, IGearPreselector
    {
        private IGearbox gearbox;
        private bool blocked;

        public int PreselectedGear { get; private set; }
        public bool HasPreselectedGear { get; private set; }

        private IGearbox Gearbox => gearbox = gearbox ?? GetComponentInParent<Vehicle>().GetInteriorComponent<IGearbox>();

        public void PreselectNeutral() => Preselect(0);

        public void ResetPreseletedGear()
        {
            HasPreselectedGear = false;
            PreselectedGear = 0;
        }

        public void PreselectGear(int delta) => Preselect((HasPreselectedGear ? PreselectedGear : Gearbox.Gear()) + delta);

        public void SetBlocked(bool isBlocked) => blocked = isBlocked;

        public void SetPreselectedGearEnabled(bool isEnabled)
        {
            if (isEnabled && HasPreselectedGear && Gearbox.SetManualGear(PreselectedGear))
                ResetPreseletedGear();
        }

        private void Preselect(int gear)
        {
            if (blocked)
                return;
            PreselectedGear = Mathf.Clamp(gear, -Gearbox.ReverseGearCount, Gearbox.ForwardGearCount);
            HasPreselectedGear = true;
        }
    }
}
