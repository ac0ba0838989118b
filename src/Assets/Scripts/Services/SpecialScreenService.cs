/*
 * Forwards show and hide calls to the SpecialScreenManager on the same object. Zenject sets that
 * manager up through Resolve, giving it the configured setting and the container.
 */
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    [RequireComponent(typeof(SpecialScreenManager))]
    public class SpecialScreenService : MonoBehaviour, ISpecialScreenService
    {
        private SpecialScreenManager manager;

        /// <summary>
        /// Zenject calls this at injection, so ShowScreen and HideScreen need injection to have run
        /// first.
        /// </summary>
        [Inject]
        private void Resolve(DiContainer container, IConfiguration configuration)
        {
            manager = GetComponent<SpecialScreenManager>();
            manager.ConfigurableSetting = configuration.GetSetting<SpecialScreenConfigurableSetting>();
            manager.Initialize(container, false, 1);
        }

        public void ShowScreen(SpecialScreenID id, float xPos, float yPos, float width, float height, params object[] optionals)
        {
            Debug.Log("SpecialScreenService Showing " + id);
            manager.ShowScreen(id, xPos, yPos, width, height, optionals);
        }

        public void HideScreen(SpecialScreenID id)
        {
            manager.HideScreen(id);
        }
    }
}
