/*
 * Handler signature for a logic camera's pivot change, with its type.
 */
using TellaDor.Services.AWSCamera;

namespace TellaDor.Services
{
    public delegate void CameraPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE type);
}
