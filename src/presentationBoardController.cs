using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A board that shows one slide of mySlides at a time on its RawImage.
/// </summary>
public class presentationBoardController : MonoBehaviour
{
    public List<Texture> mySlides = new List<Texture>();
    public int curSlideIndex;

    public void updateSlide()
    {
        GetComponent<RawImage>().texture = mySlides[curSlideIndex];
    }
}
