using TellaDor.Cargo;
using Tellador.DynamicObject.Descriptors;

namespace Tellador.DynamicObject
{
    /// <summary>A component of a dynamic object that the objects manager sets up once the object is created.</summary>
    public interface IDynamicObjectInitializer
    {
        /// <summary>Sets the object up from the descriptor it was created from.</summary>
        void Initialize(BaseDynamicObjectDescriptor descriptor);

        /// <summary>Sets the object up when it was created without a descriptor.</summary>
        void Initialize(CargoMovedNotificationMode notificationMode);
    }
}
