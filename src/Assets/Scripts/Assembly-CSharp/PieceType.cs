/// <summary>
/// Names four piece kinds, valued 0 to 3 in declaration order.
/// </summary>
public enum PieceType
{
	Hair,
	Shirt,
	Trousers,
	Shoes
}
