/*
 * Loads one vehicle part from a prefab reference or an asset bundle name and hands out instances
 * through an IGameObjectCreationService. SetSpawnServiceAndLoad must run first, since it stores
 * the service and the callback invoked once the piece is ready. A None source is ready at once, a
 * prefab is ready immediately unless it is a network object, and a bundle waits for GetEntity.
 * Network objects are spawned once through NetCreate and every Get returns that same object, while
 * other pieces are created anew on each Get.
 */
using System;
using TellaDor.Exceptions;
using TellaDor.Services;
using UnityEngine;

namespace VehicleFactory
{
		[Serializable]
		public class VehiclePiece
		{
			public enum InstantiateFrom { Prefab, Bundle, None}
			public GameObject prefab;
			public string assetNameInBundle;
			public InstantiateFrom instantiateFrom = InstantiateFrom.None;

			private IGameObjectCreationService gameObjectCreationService;

			private GameObject prefabCachedFromBundle;
			private GameObject gameObjectCachedFromNet;

			/// <summary>
			/// Set by FireOnLoad and reset by each SetSpawnServiceAndLoad; IsLoaded reports it.
			/// </summary>
			private bool isLoaded;
			private Action<VehiclePiece> onLoadCallback;

			public void SetSpawnServiceAndLoad(IGameObjectCreationService gameObjectCreationService, Action<VehiclePiece> onLoadCallback)
			{
				isLoaded = false;
				this.gameObjectCreationService = gameObjectCreationService;
				this.onLoadCallback = onLoadCallback;
				if (instantiateFrom.Equals(InstantiateFrom.None))
				{
					FireOnLoad();
					return;
				}
				Load();
			}
			
			public T Get<T>()
			{
				// For pieces that are not network objects, each call creates a new object through
				// the service.
				var spawnedPiece = GetSpawnedPiece();
				if (spawnedPiece == null)
				{
					return default(T);
				}
				// Asking for GameObject returns the object itself; any other T is looked up as a
				// component on it.
				if (typeof(T) == typeof(GameObject))
				{
					return (T)(object) spawnedPiece;
				}
				var component = spawnedPiece.GetComponent<T>();
				// Compared through object because T is unconstrained and may be an interface.
				if ((object)component != null)
				{
						return component;
				}
				// A missing component is logged but not thrown, and the caller gets default(T),
				// which is null for reference types.
				string notFoundMessage = $"Component {typeof(T)} Not Found In Piece {((GameObject)spawnedPiece).name}";
				Debug.LogException(new SMKException(SMKException.Errors.Deferred, 1, notFoundMessage));
				Debug.LogError (notFoundMessage);
				return default(T);
			}

			public void Dispose()
			{
				// Only the cached objects are destroyed; objects already handed out by Get are not
				// touched here.
				if (ObjectUtil.IsNotNull(prefabCachedFromBundle))
				{
					gameObjectCreationService.Destroy(prefabCachedFromBundle);
					prefabCachedFromBundle = null;
				}
				if (ObjectUtil.IsNotNull(gameObjectCachedFromNet))
				{
					gameObjectCreationService.Destroy(gameObjectCachedFromNet);
					gameObjectCachedFromNet = null;
				}
			}

			private GameObject GetSpawnedPiece()
			{
				// Every source other than Prefab, None included, goes through the bundle cache.
				var prefab = instantiateFrom == InstantiateFrom.Prefab ? this.prefab : GetFromBundle();
				if (prefab == null)
				{
					return null;
				}
				// A network prefab yields the object spawned by NetCreate, which is null until
				// OnNetSpawn has run.
				if (NetGameObjectUtils.IsNetGameObject(prefab))
				{
					return gameObjectCachedFromNet;
				}
				return gameObjectCreationService.Create(prefab);
			}

			private GameObject GetFromBundle()
			{
				// Triggers a load when nothing is cached. Unless the service calls
				// OnLoadFromBundle before GetEntity returns, this still returns null and Get
				// yields default.
				if (ObjectUtil.IsNull(prefabCachedFromBundle))
				{
					Load();
				}
				return prefabCachedFromBundle;
			}

			private void Load()
			{
				if (instantiateFrom == InstantiateFrom.Prefab)
				{
					// A Prefab source without a prefab is logged and thrown, so
					// SetSpawnServiceAndLoad fails with it.
					if (prefab == null)
					{
						string message = $"Trying to load a null or emtpy Prefab Piece. Please check the piece collection";
						SMKException smkException = new SMKException(SMKException.Errors.UnexpectedException, 3, message);
						Debug.LogException(smkException);
						Debug.LogError(message);
						throw smkException;
					}
					if (NetGameObjectUtils.IsNetGameObject(prefab))
					{
						CacheNetObject(prefab);
						return;
					}
					FireOnLoad();
				}
				else
				{
					// An empty bundle name is only logged: the load callback never fires and
					// IsLoaded stays false.
					if (assetNameInBundle == string.Empty)
					{
						Debug.LogError("ERROR: Nombre Vacio");
					} 
					else {
							gameObjectCreationService.GetEntity(assetNameInBundle, OnLoadFromBundle);
					}
				}
			}

			private void OnLoadFromBundle(GameObject go)
			{
				if (!NetGameObjectUtils.IsNetGameObject(go))
				{
					CacheBundleObject(go);
					return;
				}
				CacheNetObject(go);
			}

			private void CacheBundleObject(GameObject go)
			{
				prefabCachedFromBundle = go;
				FireOnLoad();
			}

			private void CacheNetObject(GameObject go)
			{
				// Bundle sources keep the loaded object so GetFromBundle does not request it
				// again; Prefab sources already hold it in prefab.
				if (instantiateFrom == InstantiateFrom.Bundle)
				{
					prefabCachedFromBundle = go;
				}
				// The piece becomes ready when OnNetSpawn arrives, not when this call returns.
				gameObjectCreationService.NetCreate(go, OnNetSpawn);
			}

			private void OnNetSpawn(GameObject netGo)
			{
				gameObjectCachedFromNet = netGo;
				FireOnLoad();
			}

			private void FireOnLoad()
			{
				isLoaded = true;
				if (ObjectUtil.IsNotNull(onLoadCallback))
				{
					onLoadCallback(this);
				}
			}

			public bool IsLoaded()
			{
				return isLoaded;
			}
		}
}
