/*
 * Replays the passenger type from a recorded bool. True sets the descriptor's type to Handicapped
 * and tells the animation controller, and false sets the type to Yellow.
 */
using System.IO;
using TellaDor.Services.Passengers;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
   public class ReplayPassengerTypePlayer : ReplayBasePlayer<ReplayBoolData>
   {
      private PassengerDescriptor descriptor;
      private ReplayBoolData status;
      
      public override void InitPlayer()
      {
         descriptor = GetComponent<PassengerDescriptor>();
      }

      public override void LoadDefaultData(BinaryReader reader)
      {
         
      }

      public override void Play(int index)
      {
         status = RecordData.Get(index);
         descriptor._passengerType = (status.Status ? PassengerType.Handicapped : PassengerType.Yellow);
         // Only the Handicapped case calls the animation controller; switching back to Yellow
         // makes no controller call.
         if (descriptor._passengerType == PassengerType.Handicapped) GetComponent<PassengerAnimationController>().SetHandicapped();
      }
   }
}
