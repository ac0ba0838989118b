/*
 * Base for special screens; SetParams does nothing unless a subclass overrides it to take its own
 * arguments.
 */
using UnityEngine;

public abstract class SpecialScreen : MonoBehaviour
{
    public virtual void SetParams(params object[] optionals)
    {
    }
}
