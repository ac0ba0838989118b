using UnityEngine;

/// <summary>
/// Converts Values to 3DOF that uses STANDARD Range, which is between 0 and 1
/// 
/// 3DOF STANDARD:    0  to   1 
/// OutputService:   -1  to   1
/// 
/// STANDARD Range is between 0 and 1 except in case of Pitch Angles
/// 
/// </summary>
public class OutputTo3DofConverter
{
	#region Acceleration
	/// <summary>
	/// Maps -1..1 to 0..1 on each axis and reorders them: 3DOF x is the negated input z, y is input
	/// x, and z is input y. Example: (0.5, 0, -1) becomes (1, 0.75, 0.5).
	/// </summary>
	public static Vector3 To3DofAcceleration(Vector3 acceleration)
	{
		// Em Todos os eixos, O range do 3DOF varia de 0 a 1, vamos escalar
		// Nos eixos OutputService y, x, z ficam inacessíveis pq fogem do -1 ao 1

		// Eixo X do OutputService será o Eixo Y do 3DOF
		// O eixo Z do OutputService será o Eixo X do 3DOF (O Service está invertido em relação ao 3DOF)
		// O eixo Y do OutputService será o Eixo Z do 3DOF
		return new Vector3(
			MathUtils.Scale(-1 * acceleration.z, -1, 1, 0f, 1f),
			MathUtils.Scale(acceleration.x, -1, 1, 0f, 1f),
			MathUtils.Scale(acceleration.y, -1, 1, 0f, 1f));
	}
	#endregion
	#region Pitch

	/// <summary>
	///  As coordenadas de pitch do 3DOF não consideram as do Service(-1 pra esquerda ou 1 pra Direita)
	/// </summary>
	public static Vector2 To3DofPitch(Vector2 rotation)
	{
		rotation.x = MathUtils.Scale(rotation.x, -1, 1, 0, 1);
		rotation.y = MathUtils.Scale(rotation.y, -1, 1, 0, 1);
		return rotation;		
	}


	/// <summary>
	///  As coordenadas de pitch do 3DOF não consideram as do Service(-1 pra esquerda ou 1 pra Direita)
	/// </summary>
	public static float To3DofPitch(float pitch)
	{
		// Example: -1 gives 0, 0 gives 0.5, and 1 gives 1.
		return MathUtils.Scale(pitch, -1, 1, 0, 1);
	}

	#endregion

	/// <summary>
	/// Maps 0..1 back to -1..1. x comes from the negated 3DOF y, y from 3DOF z, and z from 3DOF x.
	/// Example: (0.5, 1, 0) gives (-1, -1, 0).
	/// </summary>
	public static Vector3 ToVehicleAcceleration(Vector3 dofAcceleration)
	{
		// Em Todos os eixos, O range do 3DOF varia de 0 a 1, vamos escalar
		// Nos eixos Vehicle y, x, z ficam inacessíveis pq fogem do -1 ao 1

		// Eixo X do Vehicle será o IService Eixo * - 1
		// O eixo Z do Vehicle será o IService Eixo X 
		// O eixo Y do Vehicle será o IService Eixo Z

		return new Vector3(
			-1 * MathUtils.Scale(dofAcceleration.y, 0, 1, -1, 1),
			MathUtils.Scale(dofAcceleration.z, 0, 1, -1, 1),
			MathUtils.Scale(dofAcceleration.x, 0, 1, -1, 1)
			);
	}
}
