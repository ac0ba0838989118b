namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// The AGX collisions of the scene: the dynamic rigid bodies registered with their tags, whose contacts the
    /// service hands to its collision plugins.
    /// </summary>
    public interface IAlgoryxCollisionsService : ISceneService
    {
        bool RegisterDynamicRigidBody(AGXUnity.RigidBody rigidBody, MultiTag tags);

        void DesregisterDynamicRigidBody(AGXUnity.RigidBody rigidBody);

        T GetPlugin<T>() where T : class;
    }
}
