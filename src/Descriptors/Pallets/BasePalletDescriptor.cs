/*
 * Abstract pallet base that adds a public CargoNotificationMode field to the dynamic-object
 * descriptor, one per GameObject.
 */
using TellaDor.Cargo;
using Tellador.DynamicObject.Descriptors;
using UnityEngine;
namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public abstract class BasePalletDescriptor : BaseDynamicObjectDescriptor
    {
        public CargoMovedNotificationMode CargoNotificationMode;
    }
}
