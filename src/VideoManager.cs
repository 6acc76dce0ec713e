using ChartboostSDK;

using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Video;
using System.Collections;

/// <summary>
/// Plays a hint video into the RawImage on this object.
/// </summary>
public class VideoManager : MonoBehaviour
{
    //The UI RawImage used to display the movie
    public RawImage image;

    public VideoClip videoToPlay;

    private VideoPlayer videoPlayer;
    private VideoSource videoSource;

    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<RawImage>();
    }

    public void PlayHint()
    {
        StartCoroutine(playVideo());
    }

    public void StopHint()
    {
        
    }

    private IEnumerator playVideo()
    {
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 0);

        // The first PlayHint call adds the VideoPlayer and AudioSource; later calls reuse them.
        if (videoPlayer == null) videoPlayer = gameObject.AddComponent<VideoPlayer>();
        if (audioSource == null) audioSource = gameObject.AddComponent<AudioSource>();

        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        audioSource.Pause();

        //Source is the video clip, or the URL when no clip is assigned
        videoPlayer.source = videoToPlay != null ? VideoSource.VideoClip : VideoSource.Url;

        // While the source is Url, this address is what plays.
        videoPlayer.url = "http://videos.example/html5/videos/big_buck_bunny.mp4";

        //We want to play via AudioSource, we set it to AudioSource
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

        //Set video To Play then prepare Audio to prevent Buffering
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);

        //Fit the video inside the target
        videoPlayer.aspectRatio = VideoAspectRatio.FitInside;
        videoPlayer.clip = videoToPlay;

        //Prepare Video To Prevent Buffering
        videoPlayer.Prepare();

        //Wait for Video to prepare
        WaitForSeconds waitTime = new WaitForSeconds(1);
        while (!videoPlayer.isPrepared)
        {
            Debug.Log("Preparing Video");
            yield return waitTime;
        }
        Debug.Log("Done Preparing Video");

        //Assign the Texture from Player to be Texture in our UI element
        image.texture = videoPlayer.texture;

        // Video and audio start together, after the texture has been handed to the image.
        videoPlayer.Play();
        audioSource.Play();

        Debug.Log("Playing Video");

        // The coroutine lives until playback ends and logs whole seconds; a time of 12.7 logs 12.
        while (videoPlayer.isPlaying)
        {
            Debug.LogWarning("Video Time: " + Mathf.FloorToInt((float)videoPlayer.time));
            yield return null;
        }

        Debug.Log("Done Playing Video");
    }
}
