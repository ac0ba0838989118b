using System;
using Zenject;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;

namespace VehicleFactory
{
	/// <summary>
	/// Wraps a piece collection; Id, readiness and disposal are all forwarded to it.
	/// </summary>
	public abstract class BaseVehicleFactory
	{
		public int Id { get { return basePieceCollection.id; } }
		/// <summary>
		/// A collection of parse options that will cause special changes in instantiation
		/// </summary>
		public ParsedSettings ParsedSettings { get { return parsedSettings; } }

		/// <summary>
		/// A collection of serialized settings from the database
		/// </summary>
		public SerializedSettings SerializedSettings { get { return serializedSettings; } }

        public Boolean IsPIVehicle { get; set; }

		protected readonly ParsedSettings parsedSettings;
		protected readonly SerializedSettings serializedSettings;
		private BaseVehiclePieceCollection basePieceCollection;
		protected DiContainer container;

		public BaseVehicleFactory(BaseVehiclePieceCollection basePieceCollection, ParsedSettings parsedSettings, SerializedSettings serializedSettings, DiContainer container)
		{
			this.basePieceCollection = basePieceCollection;
			this.container = container;
			this.parsedSettings = parsedSettings;
			this.serializedSettings = serializedSettings;
		}

		/// <summary>
		/// With this overload serializedSettings stays null and parsedSettings is a fresh empty
		/// instance.
		/// </summary>
		public BaseVehicleFactory(BaseVehiclePieceCollection basePieceCollection, DiContainer container)
		{
			this.basePieceCollection = basePieceCollection;
			this.container = container;
			parsedSettings = new ParsedSettings();
		}

        /// <summary>
        /// onFactoryLoaded is handed to the piece collection, which decides when it fires.
        /// </summary>
        public void Setup(IGameObjectCreationService gameObjectCreationService, Action onFactoryLoaded)
		{
			basePieceCollection.Setup(gameObjectCreationService, onFactoryLoaded);
		}

        public void Dispose()
        {
            basePieceCollection.Dispose();
        }

        /// <summary>
        /// Instantiate pieces only once this is true, or after onFactoryLoaded has fired.
        /// </summary>
        public bool IsReady()
		{
			return basePieceCollection.IsLoaded();
		}

		/// <typeparam name="T">Type of object you expect from that piece name</typeparam>
		/// <param name="pieceName">The string for what to search for</param>
		public T InstantiateByPieceName<T>(string pieceName)
		{
			// Throws if the piece name is missing, since Get is called directly on the lookup
			// result.
			return basePieceCollection.GetPieceByName(pieceName).Get<T>();
		}
    }
}
