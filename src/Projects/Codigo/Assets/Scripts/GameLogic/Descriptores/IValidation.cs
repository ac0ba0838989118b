/// <summary>
/// Contract for objects that report their own validity as a ValidationInfo.
/// </summary>
public interface IValidation
{
    ValidationInfo Validate();
}
