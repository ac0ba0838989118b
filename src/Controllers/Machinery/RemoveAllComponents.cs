/*
 * In scenes whose name contains "test_scene", Awake disables every Behaviour on this GameObject,
 * itself included; in other scenes it leaves them all enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemoveAllComponents : MonoBehaviour
{
    private void Awake()
    {
        if (SceneManager.GetActiveScene().name.Contains("test_scene"))
        {
        var components = gameObject.GetComponents<Behaviour>();
        
        foreach (var component in components)
        {
            component.enabled = false;
        }
        }
    }
}
