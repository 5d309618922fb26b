/*
 * Presses the level select buttons, running 13 frames (0.26 s) after each press so the tweens
 * finish, and compares the cards by position and scale. A right press at the start and a fourth
 * left press change nothing. One left press sends card 0 to MoveOut, moves each other card into
 * the slot before it, and gives cards 1 to 3 the scales Scale1, scale2 and scale3. Right presses
 * bring the cards back, stopping at index 0.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelScrollerTests
{
    [Fact]
    public void LeftAndRightSlideTheCardsAndStopAtEitherEnd()
    {
        LevelScroller scroller = Scenes.LevelSelect();
        RectTransform[] cards = scroller.ContentList;
        string Press(Action button)
        {
            button();
            for (int frame = 0; frame < 13; frame++)
            {
                EngineLoop.Frame();
            }
            return string.Join(" ", cards.Select(card => card.position + "x" + card.localScale));
        }
        // An empty press records the starting layout.
        string first = Press(() => { });
        Assert.Equal(first, Press(scroller.RightMove));
        Press(scroller.LeftMove);
        Assert.Equal(1, scroller.CurrentIndex);
        Assert.Equal(scroller.MoveOut, cards[0].position);
        for (int slot = 0; slot < 4; slot++)
        {
            Assert.Equal(scroller.MoveLeft[slot], cards[slot + 1].position);
        }
        Assert.Equal(new[] { scroller.Scale1, scroller.scale2, scroller.scale3 }, cards.Skip(1).Take(3).Select(card => card.localScale));
        Press(scroller.LeftMove);
        string last = Press(scroller.LeftMove);
        Assert.Equal(last, Press(scroller.LeftMove));
        Assert.Equal(3, scroller.CurrentIndex);
        Press(scroller.RightMove);
        Assert.Equal(scroller.MoveLeft[0], cards[2].position);
        Assert.Equal(scroller.Scale1, cards[2].localScale);
        Assert.Equal(scroller.MoveOut, cards[1].position);
        Press(scroller.RightMove);
        Assert.Equal(first, Press(scroller.RightMove));
        Assert.Equal(first, Press(scroller.RightMove));
        Assert.Equal(0, scroller.CurrentIndex);
    }
}
