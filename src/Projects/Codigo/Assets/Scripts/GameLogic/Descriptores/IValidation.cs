/// <summary>Something that checks its own set-up (a descriptor on a prefab) and tells what is wrong with it.</summary>
public interface IValidation
{
    ValidationInfo Validate();
}
