/// <summary>
/// A ditch to dig in deformable terrain: its soil is measured as the soil over a pipeline (PipelineDepthController) is,
/// and the share dug out of it is its uncovered percentage.
/// </summary>
public class DitchController : PipelineDepthController
{
}
