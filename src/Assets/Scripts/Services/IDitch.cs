using AGXUnity.Model;

namespace TellaDor.Services
{
    /// <summary>
    /// A zone of deformable terrain to dig (a ditch, or the ground over a pipeline): the soil that it held when it was
    /// set up and the soil moved out of it since.
    /// </summary>
    public interface IDitch
    {
        string ID { get; }

        double initialSubmergedMass { get; }
        double initialSubmergedVolume { get; }

        /// <summary>Takes the deformable terrain inside the zone, whose soil it measures.</summary>
        void InitializeDitch(DeformableTerrain deformableTerrain);

        double GetMovedMass();
        double GetMovedVolume();

        /// <summary>The percentage of the pipeline that is uncovered.</summary>
        double GetUncoveredPercentaje();

        void ChangeVisibility(bool visible);
    }
}
