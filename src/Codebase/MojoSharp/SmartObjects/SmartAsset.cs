/*
 * A SmartObject subtype with no members of its own, usable as a distinct component type.
 */
namespace MojoSharp.SmartObjects {
	public class SmartAsset : SmartObject {
	}
}
