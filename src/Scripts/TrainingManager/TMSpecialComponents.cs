/*
 * Adds components named by full type name, looked up only in this class's assembly; unknown names
 * are logged, and a type already on the object is not added twice.
 */
using UnityEngine;

public class TMSpecialComponents : MonoBehaviour
{
    public string[] components = new string[0];

    public void AddComponents()
    {
        foreach (string component in components)
        {
            System.Type type = typeof(TMSpecialComponents).Assembly.GetType(component);
            if (type == null)
            {
                Debug.LogError(name + ": there is no component " + component);
            }
            else if (gameObject.GetComponent(type) == null)
            {
                gameObject.AddComponent(type);
            }
        }
    }
}
