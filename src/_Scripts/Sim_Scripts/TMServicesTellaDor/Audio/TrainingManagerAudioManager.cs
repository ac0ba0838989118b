/*
 * Keeps named audio clips, loaded asynchronously from a path, and plays them through one
 * serialized AudioSource, replacing any clip already playing. A clip becomes playable only after
 * its load coroutine completes; playing its id earlier, or after a failed load, logs an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainingManagerAudioManager : MonoBehaviour
{
    private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    [SerializeField]
    private AudioSource audioSource;

    public void LoadAudioClip(string id, string path)
    {
        StartCoroutine(CreateAudioClip(id, path));
    }

    public void PlayAudioClip(string id)
    {
        if (audioClips.ContainsKey(id))
        {
            audioSource.clip = audioClips[id];
            audioSource.Play();
        }
        else
        {
            Debug.LogError($"Audio with id '{id}' could not be found.");
        }
    }

    public void EnableAudioSource(bool value)
    {
        audioSource.enabled = value;
    }

    private IEnumerator CreateAudioClip(string id, string path)
    {
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip(path, AudioType.UNKNOWN))
        {
            yield return www.Send();

            // Only network errors are checked; the failure is logged as a plain message and the id
            // stays absent.
            if (www.isNetworkError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // Loading an existing id again replaces its clip once the new download completes.
                audioClips[id] = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(www);
            }
        }
    }

    public void StopAudioClip()
    {
        audioSource.Stop();
    }
}
