/*
 * Immutable result of one validation: whether it passed, a message, and the GameObject it
 * concerns, all set by the constructor.
 */
using UnityEngine;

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
