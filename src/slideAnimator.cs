/*
 * Loops through a set of slides one at a time. Each slide rises from a start position until it
 * passes the end height, waits 2 seconds, fades out, and then the next slide begins, going back to
 * the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class slideAnimator : MonoBehaviour
{
    public GameObject[] mySlides;

    public Vector3 slideStartPosition;
    public Vector3 slideEndPosition;

    int curSlideIndex;
    public float speed = 2;

    public bool slideMoving = false;
    public bool slideFinished = false;

    // Start is called before the first frame update
    void Start()
    {
        // initSlideToMove already turns all slides off, so this first call is repeated work.
        turnOffAllSlides();
        initSlideToMove(0);
    }

    private void turnOffAllSlides()
    {
        foreach(GameObject G in mySlides)
        {
            G.SetActive(false);
        }
    }

    /// <summary>
    /// Each slide needs an Image among its children. The first one found is the only one whose
    /// alpha is reset and faded.
    /// </summary>
    private void initSlideToMove(int slideIndex)
    {
        turnOffAllSlides();
        mySlides[slideIndex].SetActive(true);
        Color slideColor = mySlides[slideIndex].GetComponentInChildren<Image>().color;
        // The alpha is reset to 1 because the earlier fade left this slide's image at zero or
        // below.
        slideColor.a = 1;
        mySlides[slideIndex].GetComponentInChildren<Image>().color = slideColor;
        mySlides[slideIndex].transform.localPosition = slideStartPosition;
        curSlideIndex = slideIndex;
        slideMoving = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(slideMoving)
        {
            // Only height is compared, and x and z keep their start values. For example, a start y
            // of -100, an end y of 0 and a speed of 2 take 50 seconds. If the end is below the
            // start, the slide moves for one frame and then stops.
            if (mySlides[curSlideIndex].transform.localPosition.y <= slideEndPosition.y)
            {
                mySlides[curSlideIndex].transform.localPosition = new Vector3(mySlides[curSlideIndex].transform.localPosition.x,mySlides[curSlideIndex].transform.localPosition.y + (speed * Time.deltaTime),mySlides[curSlideIndex].transform.localPosition.z);
            }
            else
            {
                slideMoving = false;
                // Invoke runs fadeCurrentSlide after 2 seconds, and slideMoving is cleared first
                // so the call is set up only once.
                Invoke("fadeCurrentSlide", 2);
            }
        }

        if(slideFinished)
        {
            if (mySlides[curSlideIndex].GetComponentInChildren<Image>().color.a > 0)
            {
                Color slideColor = mySlides[curSlideIndex].GetComponentInChildren<Image>().color;
                // The fade steps by 0.01 per frame and does not use frame time, so it takes about
                // 100 frames, or about 1.7 seconds at 60 fps.
                slideColor.a -= 0.01f;
                mySlides[curSlideIndex].GetComponentInChildren<Image>().color = slideColor;
            }
            else
            {
                slideFinished = false;
                playNextSlide();
            }
        }

        
    }

    private void fadeCurrentSlide()
    {
        slideFinished = true;
    }

    private void playNextSlide()
    {
        if(curSlideIndex < mySlides.Length - 1)
        {
            initSlideToMove(curSlideIndex + 1);
        }
        else
        {
            initSlideToMove(0);
        }
    }


}
