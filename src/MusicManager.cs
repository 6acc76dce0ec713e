/*
 * Keeps one music player alive across scene loads and starts one of two songs, picked at random.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour {

    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // Counts live objects of this class; when one already exists, the newer copy destroys
        // itself.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        string[] allSongs = new string[] { "Piano", "Snowfall" };

        // Integer Random.Range excludes the upper bound, so this yields index 0 or 1.
        int randomSong = Random.Range(0, allSongs.Length);

        GetComponent<AudioSource>().enabled = true;

        GetComponent<AudioSource>().clip = Resources.Load("Sounds/" + allSongs[randomSong]) as AudioClip;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
