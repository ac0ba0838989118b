namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The base of the modifiers managers: each one stands for one modifier of the environment.</summary>
    public abstract class ModifiersManager : IModifiersManager
    {
        protected ModifiersManager(EnvironmentParams.TModifiers modifierType)
        {
            ModifierType = modifierType;
        }

        public EnvironmentParams.TModifiers ModifierType { get; }

        public abstract bool IsActive(EnvironmentConfigurationParams configuration);
    }
}
