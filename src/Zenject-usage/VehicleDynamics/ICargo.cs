/*
 * Describes a vehicle's load: its type, tare and payload weights, fill checks, where the load sits
 * along three axes, and its viscosity. Setters change the percentage or each position separately,
 * and OnLoadChanged notifies listeners. Reposition and Reconfigure move the cargo or reapply
 * Cargo.Settings.
 */
using UnityEngine;
using System;

namespace VehicleDynamics{
	public interface ICargo {
		Cargo.Type Type { get; }
		float Tare { get; }
		float Payload { get; }

		bool IsFull();
		bool IsEmpty();

		float LoadWeight { get; }
		float WholeWeight { get; }
		float LoadingChangeTime { get; }

		float FillLevel();
		float AverageLoadPercent();
		bool IsLoadChanging { get; }
		
		event Action OnLoadChanged;
		
		Cargo.LoadPosition LongitudinalPosition { get; }  
		Cargo.LoadPosition VerticalPosition { get; }  
		Cargo.LoadPosition LateralPosition { get; }  
		Cargo.ViscosityMode Viscosity { get; }  

		/// <summary>
		/// Takes its positions in lateral, vertical, longitudinal order, which differs from the
		/// order of the properties above.
		/// </summary>
		void SetLoad (float percentage, Cargo.LoadPosition lateral, 
			Cargo.LoadPosition vertical, Cargo.LoadPosition longitudinal);
		void SetLoadPercentage(float percentage);  
		void IncreaseLoadPercentage(float delta);  
		void SetLongitudinalPosition(Cargo.LoadPosition newPos);  
		void SetVerticalPosition(Cargo.LoadPosition newPos);  
		void SetLateralPosition(Cargo.LoadPosition newPos);  
		void SetViscosity(Cargo.ViscosityMode viscosity);  
		
		void Reposition(Vector3 position, Quaternion rotation);
		void Reconfigure(Cargo.Settings s);
	}
}
