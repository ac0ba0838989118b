namespace MojoSharp.SmartObjects {
	/// <summary>The smart object of an asset of the exercise.</summary>
	public class SmartAsset : SmartObject {
	}
}
