/*
 * Replays passenger animation. Each Play call jumps the passenger animation controller to the
 * recorded state hash at the recorded fixed time. Pause switches the controller off and Unpause
 * switches it back on.
 */
using System.IO;
using TellaDor.Services.Passengers;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayPassengerAnimationPlayer : ReplayBasePlayer<ReplayPassengerAnimationData>
	{
		private Animator animator;
		private PassengerAnimationController animationController;
		public override void InitPlayer()
		{
			animator = gameObject.GetComponent<Animator>();
			AnimatorUtils.InitAnimatorWithoutWarnings(animator);
			animationController = gameObject.GetComponent<PassengerAnimationController>();
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
            
		}

		public override void Play(int index)
		{
			var data = RecordData.Get(index);
			// A hash of 0 is skipped, so the animator keeps its current state for that record.
			if (data.fullPathHash == 0) return;
			animationController.PlayInFixedTime(data.fullPathHash, data.fixedTime);
		}
		public override void Pause()
		{
		   animationController.SetEnable(false); 
		}
		public override void Unpause()
		{
		   animationController.SetEnable(true);
		}

	}
}
