/*
 * Binds the circuit-line settings held in this asset. The node UI sprites go only to
 * TmCircuitLineNode.
 */
using UnityEngine;
using Zenject;

[CreateAssetMenu(fileName = "CircuitLinesSettingsInstaller", menuName = "ScriptableObjects/CircuitLinesSettingsInstaller", order = 1)]
public class CircuitLinesSettingsInstaller : ScriptableObjectInstaller<FreeRoutesSettingsInstaller>
{
    
	public CircuitLinesInstaller.CircuitLineSettings CircuitLinesInstaller;

	public override void InstallBindings()
	{
		Container.BindInstance(CircuitLinesInstaller);

		// WhenInjectedInto limits this NodeUISettings binding to TmCircuitLineNode, so
		// FreeRouteNode can take its own from FreeRoutesSettingsInstaller without a clash.
		Container.BindInstance(CircuitLinesInstaller.nodeUISettings).WhenInjectedInto<RouteCreator.TmCircuitLineNode>();
	}
}
