/*
 * Contract for setting up a dynamic object from a descriptor or a cargo-moved notification mode.
 */
using TellaDor.Cargo;
using Tellador.DynamicObject.Descriptors;

namespace Tellador.DynamicObject
{
    public interface IDynamicObjectInitializer
    {
        void Initialize(BaseDynamicObjectDescriptor descriptor);

        void Initialize(CargoMovedNotificationMode notificationMode);
    }
}
