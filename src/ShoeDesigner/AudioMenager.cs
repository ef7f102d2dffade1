using UnityEngine;

namespace ShoeDesigner
{
    /// <summary>
    /// Plays the scene's sounds. Each sound is a child of this object, named like the sound, with
    /// an AudioSource. Nothing plays while the "sound" setting is off or not yet set.
    /// </summary>
    public class AudioMenager : MonoBehaviour
    {
        public void PlayAudioClip(string clipName)
        {
            if (PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
            {
                transform.Find(clipName).GetComponent<AudioSource>().Play();
            }
        }
    }
}
