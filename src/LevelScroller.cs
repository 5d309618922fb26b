/*
 * Slides a row of UI cards with LeanTween around CurrentIndex, the card in the front slot.
 * RightMove and LeftMove shift CurrentIndex by one within its range, then call Scroller on every
 * card. Scroller uses each card's offset from CurrentIndex: negative offsets slide to MoveOut,
 * others to MoveLeft at that offset, with offsets 0 to 2 rescaled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScroller : MonoBehaviour
{

    public RectTransform[] ContentList;
    public Vector3[] MoveLeft;
    public Vector3[] MoveRight;

    public Vector3 MoveOut;
    public Vector3 Scale1;
    public Vector3 scale2;
    public Vector3 scale3;


    public int CurrentIndex;
    public int PageChangeTime = 1;

    void Start()
    {
    }


    /// <summary>
    /// For example, with CurrentIndex 2, card 1 has offset -1 and moves out, while card 3 has
    /// offset 1 and takes scale2.
    /// </summary>
    void Scroller(RectTransform transform, int index)
    {

        if (index - CurrentIndex < 0)
        {
            LeanTween.move(transform, MoveOut, 0.25f);
        }
        else
        {
            if (index - CurrentIndex < ContentList.Length)
            {

                LeanTween.move(transform, MoveLeft[index - CurrentIndex], 0.25f);

                if (index - CurrentIndex == 0)
                {
                    ScaleRect(transform, Scale1);
                }
                else if (index - CurrentIndex == 1)
                {
                    ScaleRect(transform, scale2);
                }
                else if (index - CurrentIndex == 2)
                {
                    ScaleRect(transform, scale3);
                }

            }
        }
    }

    public void RightMove()
    {

        // The lowest index is 0, so the first card stays in the front slot.
        if (CurrentIndex > 0)
        {
            CurrentIndex--;
            Debug.Log("Right = " + CurrentIndex);
        }
        for (int i = ContentList.Length - 1; i >= 0; i--)
        {
            Scroller(ContentList[i], i);
        }
    }

    public void LeftMove()
    {

        // Stops two before the end so the next slot stays filled; five cards cap CurrentIndex at
        // 3.
        if (CurrentIndex < ContentList.Length - 2)
        {
            CurrentIndex++;
            Debug.Log("Left = " + CurrentIndex);
        }

        for (int i = 0; i < ContentList.Length; i++)
        {
            Scroller(ContentList[i], i);

        }
    }

    void ScaleRect(RectTransform transform, Vector3 scaleVector)
    {
        // Scaling takes 0.15 seconds, so it finishes before the 0.25 second move.
        LeanTween.scale(transform, scaleVector, 0.15f);
    }

    void Update()
    {
        
    }
}
