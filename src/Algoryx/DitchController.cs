/// <summary>
/// Declares nothing of its own, so it behaves as the PipelineDepthController it extends.
/// </summary>
public class DitchController : PipelineDepthController
{
}
