namespace TellaDor.Services
{
    /// <summary>The observer's view now does, or no longer does, clone the instructor's.</summary>
    public delegate void CloneViewChanged(bool cloneView);
}
