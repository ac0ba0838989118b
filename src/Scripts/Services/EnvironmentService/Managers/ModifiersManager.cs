/*
 * Base for modifier managers. The constructor fixes the TModifiers kind used to look up the asset,
 * and each subclass supplies the IsActive test on the configuration.
 */
namespace TellaDor.Services.EnvironmentService
{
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
