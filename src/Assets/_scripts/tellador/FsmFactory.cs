/*
 * Creates the simulator and login FSM objects from prefab resources named in configuration and
 * caches them. Each one is injected through the Zenject container, then its FsmInjector injects
 * the FSM actions. Each create method instantiates at most once and afterwards returns the cached
 * object. The Get methods return null until the matching create method has run.
 */
using UnityEngine;
using Zenject;
using TellaDor.Configuration;

namespace TellaDor
{
    public class FsmFactory
    {
        private readonly DiContainer container;
        private readonly IConfiguration configuration;

        private GameObject simulatorFsm = null;
        private GameObject loginFsm = null;

        public FsmFactory(DiContainer container, IConfiguration configuration)
        {
            this.container = container;
            this.configuration = configuration;
        }

        public GameObject CreateAndInjectSimulatorFsm()
        {
            if (this.simulatorFsm == null)
            {
                string fsmName;
                // The prefab name comes from Product_SimulatorFsmPrefabName and is loaded as a
                // Resources path by InstantiatePrefabResource.
                this.configuration.TryGetValue("Product_SimulatorFsmPrefabName", out fsmName);

                Debug.Log("Instantiating Simulator FSM [" + fsmName + "] for product [" + configuration.GetValue("Product_Key") + "]");

                this.simulatorFsm = container.InstantiatePrefabResource(fsmName);
                // The prefab root must carry an FsmInjector; otherwise GetComponent returns null
                // and this line throws NullReferenceException.
                this.simulatorFsm.GetComponent<FsmInjector>().InjectFsmActions();
            }

            return this.simulatorFsm;
        }

        public GameObject GetSimulatorFsm()
        {
            return this.simulatorFsm;
        }

        public GameObject CreateAndInjectLoginFsm()
        {
            if (this.loginFsm == null)
            {
                string fsmName;
                // The name comes from Product_LoginFsmPrefabName; Configuration_Country is read
                // only for the log message.
                this.configuration.TryGetValue("Product_LoginFsmPrefabName", out fsmName);

                string country;
                this.configuration.TryGetValue("Configuration_Country", out country);

                Debug.Log("Instantiating Simulator FSM [" + fsmName + "] for product [" + configuration.GetValue("Product_Key") + "_" + country +"]");

                this.loginFsm = container.InstantiatePrefabResource(fsmName);
                // As with the simulator FSM, the root must carry an FsmInjector.
                this.loginFsm.GetComponent<FsmInjector>().InjectFsmActions();
            }

            return this.loginFsm;
        }

        public GameObject GetLoginFsm()
        {
            return this.loginFsm;
        }
    }
}
