/*
 * Reports the cargo amount that the cargo manager records as unloaded, taking the manager from the
 * deformable-terrain operations service.
 */
using PLUME;
using PLUME.Sim.Components;

namespace TellaDor.Services.Bus
{
	public class SceneryCargoManagerWriter : IBusWriter
	{
		private IDataBusService bus;
		private ISceneryCargoManager sceneryCargoManager;

		/// <summary>
		/// Returns null when the service is missing or yields no cargo manager, so a writer is
		/// built only when a manager exists.
		/// </summary>
		public static SceneryCargoManagerWriter Create(IDataBusService bus, IDeformableTerrainsOperationsService deformableMeshesOperationService)
		{
			ISceneryCargoManager sceneryCargoManager = null;
			if (deformableMeshesOperationService != null)
			{
				sceneryCargoManager = deformableMeshesOperationService.GetSceneryCargoManager();
			}
			if (sceneryCargoManager != null)
			{
				return new SceneryCargoManagerWriter(bus, sceneryCargoManager);
			}
			return null;
		}

		/// <summary>
		/// Unlike Create, this public constructor performs no null checks on its arguments.
		/// </summary>
		public SceneryCargoManagerWriter(IDataBusService bus, ISceneryCargoManager sceneryCargoManager)
		{
			this.bus = bus;
			this.sceneryCargoManager = sceneryCargoManager;
		}

		public void Write()
		{
			bus.Write(DataBusKey.UnloadedCargo, sceneryCargoManager.CargoUnloaded);
		}

		public void Dispose()
		{
		}
	}
}
