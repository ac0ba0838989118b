/*
 * Base component whose ValidateDescriptor uses ValidationUtils reflection to check that every
 * [NotNull] member is set. When one is not, it stores a message naming the GameObject, the
 * component type and each null member.
 */
using UnityEngine;

public abstract class BaseDescriptor : MonoBehaviour
{
    private string validateMsg = string.Empty;

    public string ValidateMsg
    {
        get => validateMsg;
        protected set => validateMsg = value;
    }

    public virtual bool ValidateDescriptor()
    {
        // The message is cleared first, so a passing run leaves no stale text.
        ValidateMsg = string.Empty;
        string sMsg;
        var fieldNull = ValidationUtils.AreThereNullFields(this, out sMsg);

        if (fieldNull)
        {
            ValidateMsg = string.Format("GameObject: {0} Component: {1}\n", gameObject.name, GetType().Name) + sMsg;
        }

        return !fieldNull;
    }
}
