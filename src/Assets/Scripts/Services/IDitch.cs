/*
 * A ditch on a deformable terrain. It gives its ID, its initial submerged mass and volume, the
 * mass and volume moved and the uncovered percentage, and it can be shown or hidden.
 * InitializeDitch binds it to its terrain.
 */
using AGXUnity.Model;

namespace TellaDor.Services
{
    public interface IDitch
    {
        string ID { get; }

        double initialSubmergedMass { get; }
        double initialSubmergedVolume { get; }

        void InitializeDitch(DeformableTerrain deformableTerrain);

        double GetMovedMass();
        double GetMovedVolume();

        double GetUncoveredPercentaje();

        void ChangeVisibility(bool visible);
    }
}
