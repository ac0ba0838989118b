using UnityEngine;

/// <summary>The result of a validation: whether it passed, the message that says what is missing, and the GameObject checked.</summary>
public class ValidationInfo
{
    public bool IsValid { get; }
    public string Message { get; }
    public GameObject GameObject { get; }

    public ValidationInfo(bool isValid, string message, GameObject gameObject)
    {
        IsValid = isValid;
        Message = message;
        GameObject = gameObject;
    }
}
