/*
 * Replaces the current scene with the one named in sceneName whenever Load is called.
 */
using UnityEngine;

namespace TellaDor
{
    public class LoadScene : MonoBehaviour {

        public string sceneName;

	    public void Load() {
		    UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	    }
    }
}
