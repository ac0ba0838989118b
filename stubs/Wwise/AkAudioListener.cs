// Stand-in for Wwise's AkAudioListener: marks the game object that the sound engine listens from; no sound is played.
using UnityEngine;

public class AkAudioListener : MonoBehaviour { }
