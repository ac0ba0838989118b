/*
 * Snapshot of current security and efficiency points, set by the two-argument constructor; the
 * parameterless one leaves both at zero. Only the efficiency value has a setter, so it alone can
 * change afterwards. ToString lists both values on one line.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;

namespace TellaDor.Services.Infraction
{
    //Class Data
    [Serializable]
    public class InfractionPointsData
    {
        int currentSecurityPoints;
        int currentEfficiencyPoints;

        public InfractionPointsData()
        {

        }

        public InfractionPointsData(int currentSecurityPoints, int currentEfficiencyPoints)
        {
            this.currentSecurityPoints = currentSecurityPoints;
            this.currentEfficiencyPoints = currentEfficiencyPoints;
        }


        public override string ToString()
        {
            return string.Format("currentSecurityPoints: {0}, CurrentEfficiencyPoints: {1}", currentSecurityPoints.ToString(), currentEfficiencyPoints.ToString());
        }

        public int CurrentSecurityPoints { get => currentSecurityPoints; }
        public int CurrentEfficiencyPoints { get => currentEfficiencyPoints; set => currentEfficiencyPoints = value; }
    }
}
