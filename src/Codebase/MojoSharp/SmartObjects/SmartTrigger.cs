/*
 * Runs OnEnter or OnExit only when the inside state actually changes; repeated calls with the same
 * value do nothing.
 */
namespace MojoSharp.SmartObjects {
	public class SmartTrigger : SmartObject {

		public const string OnEnter = "OnEnter";
		public const string OnExit = "OnExit";

		public bool Inside { get; private set; }

		public void SetInside(bool inside) {
			if (inside != Inside) {
				Inside = inside;
				ExecuteMethod(inside ? OnEnter : OnExit);
			}
		}
	}
}
