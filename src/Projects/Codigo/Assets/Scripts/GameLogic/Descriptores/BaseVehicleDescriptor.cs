/*
 * Base for vehicle descriptor components. It keeps a validation message and a default check that
 * fails when ValidationUtils reports any null field, and Validate wraps the result into a
 * ValidationInfo.
 */
using UnityEngine;

public abstract class BaseVehicleDescriptor : MonoBehaviour, IValidation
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
        string sMsg = string.Empty;
        var fieldNull = ValidationUtils.AreThereNullFields(this, out sMsg);

        if (fieldNull)
        {
            ValidateMsg += Title();
            ValidateMsg += sMsg;
        }

        return !fieldNull;
    }
    /// <summary>
    /// Prefix for error messages, for example "GameObject: Truck Component: DoorsHandler" followed
    /// by a newline.
    /// </summary>
    protected string Title() => string.Format("GameObject: {0} Component: {1}\n", gameObject.name, GetType().Name);

    public ValidationInfo Validate()
    {
        // Arguments are evaluated left to right, so ValidateMsg is read after ValidateDescriptor
        // has refreshed it.
        return new ValidationInfo(ValidateDescriptor(), ValidateMsg, gameObject);
    }
}
