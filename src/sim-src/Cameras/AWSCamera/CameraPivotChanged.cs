using TellaDor.Services.AWSCamera;

namespace TellaDor.Services
{
    /// <summary>A logic camera has moved to another pivot (null for a free view), of the given type.</summary>
    public delegate void CameraPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE type);
}
