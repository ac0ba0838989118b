/*
 * Copies the fill level of each bucket cell from the authority client to the other clients.
 * NetUpdate waits until the child BucketManager has created its cells and keeps a float snapshot
 * of their fillingPercent values. When any value differs, or a resend is forced, it sends every
 * cell as a separate command, and the server relays each one to all clients through RpcUpdate. The
 * network service's full-load event sets _forceSend, so a newly loaded client gets the whole
 * state.
 */
using TellaDor;
using TellaDor.Services;
using UnityEngine.Networking;
using Zenject;

public class BucketManagerSync : NetAuthorityBehaviour
{
	#region SerializedMembers

	// Serialized attributes go here

	#endregion

	#region NetSyncVars

	#endregion


	#region Dependencies
	[Inject] private INetworkService networkService;
	#endregion

	#region PrivateMembers

	private BucketManager _bucketManager;
	private float[] _cells;
	private bool _cellsInstantiated;
	/// <summary>
	/// This starts as true, so after the first full send the next update sends everything once more
	/// and then clears the flag.
	/// </summary>
	private bool _forceSend = true;
	#endregion

	#region NetStart

	protected override void NetStart()
	{
		if (_bucketManager == null)
			AddBehaviourToGameObject();
		if (ObjectUtil.IsNotNull(networkService))
			networkService.OnServerDetectsFullLoadedClient += OnServerLoadedClient;
	}

	#endregion

	#region NetUpdate

	protected override void NetUpdate()
	{
		if (_bucketManager == null)
			return;
		if(!_bucketManager.BucketCellsInstantiated)
			return;
		if (!_cellsInstantiated)
		{
			// The snapshot is sized only once, and CheckIfCellsUpdated indexes it by
			// bucketCells.Length, so the cell count must not grow afterwards.
			_cells = new float[_bucketManager.bucketCells.Length];
			CopyCellsToArray(ref _cells, _bucketManager.bucketCells);
			SendCellsData();
			_cellsInstantiated = true;
			return;
		}

		// One changed cell resends all of them. With 4 cells, if one goes from 0.2 to 0.3, 4
		// commands are sent. The comparison uses exact float equality.
		if (CheckIfCellsUpdated(_cells, _bucketManager.bucketCells)
		    || _forceSend)
		{
			CopyCellsToArray(ref _cells, _bucketManager.bucketCells);
			SendCellsData();
			_forceSend = false;
		}
	}
	private void SendCellsData()
	{
		for (int i = 0; i < _cells.Length; i++)
		{
			CmdSend(i,_cells[i]);
		}
	}

	private bool CheckIfCellsUpdated(float[] cells, BucketCell[] newCells)
	{
		for (int i = 0; i < newCells.Length; i++)
		{
			if (cells[i] != newCells[i].fillingPercent)
				return true;
		}

		return false;
	}
	private void CopyCellsToArray(ref float[] cells, BucketCell[] newCells)
	{
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i] = newCells[i].fillingPercent;
		}
	}
	#endregion
	private void OnServerLoadedClient(NetworkConnection conn)
	{
		_forceSend = true;
	}
	#region CommandMethods
	[Command(channel = 2)]
	private void CmdSend(int cellId, float cellFill)
	{
		RpcUpdate(cellId, cellFill);
	}
	#endregion

	#region RpcMethods

	[ClientRpc(channel = 2)]
	private void RpcUpdate(int cellId, float cellFill)
	{
		// The authority client produced these values, so only the other clients apply them.
		if (hasAuthority || _bucketManager == null)
			return;
		_bucketManager.UpdateBucketCell(cellId,cellFill);
	}
	#endregion


	#region OtherMethods

	#endregion

	#region Addon

	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponentInChildren<BucketManager>());
	}

	protected override void AddBehaviourToGameObject()
	{
		_bucketManager = GetComponentInChildren<BucketManager>();
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 6;
	}
	#endregion

	public override void OnNetworkDestroy()
	{
		// Removes the handler that NetStart subscribed.
		if (ObjectUtil.IsNotNull(networkService))
			networkService.OnServerDetectsFullLoadedClient -= OnServerLoadedClient;
	}
}
