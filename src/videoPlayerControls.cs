/*
 * Shows a video on a RawImage with play and stop buttons and switches off the scene's background
 * music while the video plays. On enable it plays the video just long enough to grab a frame, then
 * pauses on that frame.
 */
using UnityEngine;
using UnityEngine.Video;

public class videoPlayerControls : MonoBehaviour
{
    public VideoPlayer myVP;
    public GameObject btnPlay;
    public GameObject btnStop;

    public bool justEnabled = false;

    public AudioSource bgMusic;

    public Material myRTMat;

    private void Awake()
    {
        // Needs an object named "bgMusic" with an AudioSource in the scene, or later calls on
        // bgMusic will fail.
        bgMusic = GameObject.Find("bgMusic").GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // OnEnable runs before Start the first time, so the player has to be looked up here.
        if(myVP == null)
        {
            myVP = GetComponent<VideoPlayer>();
        }
        
        justEnabled = true;
        myVP.Play();
    }

    // Start is called before the first frame update
    void Start()
    {
        myVP = GetComponent<VideoPlayer>();
    }

    // Update is called once per frame
    void Update()
    {

        // The video is paused on the first frame it reports playing, and its texture is used as
        // the still image.
        if(justEnabled)
        {
            if(myVP.isPlaying)
            {
                justEnabled = false;
                myVP.Pause();
                GetComponent<UnityEngine.UI.RawImage>().texture = myVP.texture;
            }
        }


        if (myVP.isPlaying)
        {
            // Music and video never play together. Any pause, stop or end of the video starts the
            // music again on the next frame.
            if (bgMusic.isPlaying)
            {
                bgMusic.Stop();
            } 
            btnPlay.SetActive(false);
            btnStop.SetActive(true);
        }
        else
        {
            if ( !bgMusic.isPlaying)
            {
                bgMusic.Play();
            }

            btnPlay.SetActive(true);
            btnStop.SetActive(false);
        }
    }

    public void playAndSetTexture()
    {
        // Clears the still frame and shows the video through the material instead, presumably one
        // that samples the player's render texture.
        GetComponent<UnityEngine.UI.RawImage>().texture = null;
        GetComponent<UnityEngine.UI.RawImage>().material = myRTMat;
        myVP.Play();
    }
}
