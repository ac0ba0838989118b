namespace TellaDor.Configuration
{
    // The parameters of the exercise's results that the results screens show.
    public class ResultDB
    {
    }
}
