namespace TellaDor
{
	// A course of the trainee's teaching plan, as Exercises lists them.
	public class Course {
	}
}
