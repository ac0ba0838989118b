using UnityEngine;

/// <summary>Base of the descriptors of the scenery's entities (not vehicle parts): code finds them on a prefab and checks that their [NotNull] fields are set.</summary>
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
