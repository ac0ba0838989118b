namespace MojoSharp.SmartObjects {
	/// <summary>
	/// A trigger zone of the exercise: its OnEnter method runs when the trainee's machine comes inside its box, its
	/// OnExit method when the machine leaves it.
	/// </summary>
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
