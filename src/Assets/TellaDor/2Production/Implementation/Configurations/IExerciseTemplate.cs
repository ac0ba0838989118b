/*
 * Marks exercise templates as base exercise configurations, adding no members.
 */
namespace TellaDor
{
    public interface IExerciseTemplate : IBaseExerciseConfiguration
    {
    }
}
