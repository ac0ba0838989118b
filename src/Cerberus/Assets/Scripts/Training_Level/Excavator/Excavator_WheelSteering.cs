/*
 * Steers the wheels by setting the second LockController on each listed cylindrical joint, with
 * front joints always set opposite to back joints. The drive train passes in both track inputs.
 * Unequal magnitudes steer both sides by their difference; equal and opposite inputs steer the
 * sides against each other.
 */
using System;
using UnityEngine;
using AGXUnity;
using Vector3 = UnityEngine.Vector3;

    public class ExcavatorWheelsSteering : MonoBehaviour
    {
        [Range(0,1)]
        public float wheelSteerMod=1;
        public Constraint[] leftFrontCylindricalJoint;
        public Constraint[] leftbackCylindricalJoint;
        public Constraint[] rightFrontCylindricalJoint;
        public Constraint[] rightbackCylindricalJoint;
        

        private void SetLeftSteer(float value)
        {
         foreach (var joint in leftFrontCylindricalJoint)
         {
            joint.GetComponents<LockController>()[1].Position=-value;
         }
         foreach (var joint in leftbackCylindricalJoint)
         {
            joint.GetComponents<LockController>()[1].Position= value;
         }
        }

        
        private void SetRightSteer(float value)
        {
         foreach (var joint in rightFrontCylindricalJoint)
         {
            joint.GetComponents<LockController>()[1].Position=-value;
         }
         foreach (var joint in rightbackCylindricalJoint)
         {
            joint.GetComponents<LockController>()[1].Position=value;
         }
        }
        
        /// <summary>
        /// E.g. left 1, right 0.5, mod 1: front joints go to -0.5 and back joints to 0.5 on both
        /// sides. Left -0.8, right 0.8: the left side gets 0.8 and the right side -0.8, without
        /// wheelSteerMod. Mathf.Sign(0) is 1, so two zero inputs reach the reset.
        /// </summary>
        public void SelectSteerDirection(float left, float right)
        {
         var leftSign = Mathf.Sign(left);
         var rightSign = Mathf.Sign(right);
         var leftInput = Mathf.Abs(left);
         var rightInput = Mathf.Abs(right);
         var result = leftInput - rightInput;

         

            if (result != 0)
            {
                SetLeftSteer(result*wheelSteerMod);
                SetRightSteer(result* wheelSteerMod);
                return;
            }

            if (result == 0 && leftSign != rightSign)
            {
                if (rightSign > 0)
                {
                    SetLeftSteer(right);
                    SetRightSteer(-right);
                    return;
                }

                SetLeftSteer(left);
                SetRightSteer(-left);
                return;
            }

            SetLeftSteer(0);
            SetRightSteer(0);
        }
    }
