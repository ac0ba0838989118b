using TellaDor.Services.AWSCamera;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ReplayUtils
{
    /// <summary>
    /// Returns the components whose DestroyImmediate threw. Transforms and replay components are
    /// skipped and appear in neither result.
    /// </summary>
    public static List<Component> DestroyComponents(List<Component> componentsToDestroy)
    {
        //intentamos destruir los componentes añadidos post export, en caso de que falle lo metemos en una lista y lo retornamos
        List<Component> uDestroyed = new List<Component>();
        foreach (Component comp in componentsToDestroy)
        {
            //chequeamos que los componentes que vamos a destruir no sean indispensables para el replay
            if(comp is Transform || comp.IsReplayComponent()) continue;
                
            try
            {
                MonoBehaviour.DestroyImmediate(comp, false);
            }
            catch(Exception)
            {
                uDestroyed.Add(comp);
            }
        }
        return uDestroyed;
    }

    public static bool IsReplayComponent(this Component component)
    {
        return component is ReplayIdentity || component is RegistrableIdentity || component is IReplayRecorder || component is IReplayPlayer || component is Pivot;
    }

    // Boolean que comprueba distancia y rotacion de dos transform. De esta manera detectamos si ha movido posicion o rotacion
    public static bool HasMoved(this Transform currentPosition, ReplayTransformData prevPosition)
    {
        // The 0.00001 threshold ignores float noise. Euler angles are compared as a plain Vector3
        // distance.
        return (Vector3.Distance(currentPosition.position, prevPosition.Position) > 0.00001f) ||
             Vector3.Distance(currentPosition.eulerAngles, prevPosition.Rotation) > 0.00001f; 
    }
    public static bool HasMoved(this Transform transform) // esto no lo toquis
    {
        // Reading clears Unity's hasChanged flag, so a second call returns false until the
        // transform changes again. Any other reader of hasChanged loses the change.
        var prevHasChanged = transform.hasChanged;
        transform.hasChanged = false;
        return prevHasChanged;
    }

    public static bool AnyHasMoved(this List<Transform> transform) // esto no lo toquis
    {
        // Returns at the first moved transform, so the flags of the remaining transforms stay set
        // for the next call.
        foreach (var t in transform)
        {
            if (HasMoved(t)) return true;
        }
        return false;
    }

}
