/*
 * These tests check UIFade's tweens by stepping engine frames and reading the alpha of the overlay
 * button.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HOTweenTests
    {
        [Fact]
        public void FadeInTweensTheOverlayToOpaqueOverFramesThenCallsBack()
        {
            EngineLoop.Reset();
            bool inDone = false;
            UIFade.UIFadeInfo info = new UIFade.UIFadeInfo(0.5f, 0.5f, 0f, 0f, () => inDone = true, null, new Color(0f, 0f, 0f, 0f));
            UIFade fade = UIFade.Create(info, true);
            UIButton overlay = fade.transform.Find("_btnFade").GetComponent<UIButton>();

            fade.In();
            EngineLoop.RunFrames(5);
            // After 5 frames of the 0.5-second fade-in, the alpha must lie strictly between the
            // ends. This proves the tween is spread over frames, not set at once.
            Assert.InRange(overlay.Color.a, 0.01f, 0.99f);
            Assert.False(inDone);

            EngineLoop.RunFrames(20);
            Assert.Equal(1f, overlay.Color.a);
            Assert.True(inDone);
        }

        [Fact]
        public void InOutFadesBackOutAndTheOverlayClosesItself()
        {
            EngineLoop.Reset();
            bool outDone = false;
            UIFade.UIFadeInfo info = new UIFade.UIFadeInfo(0.2f, 0.2f, 0f, 0.1f, null, () => outDone = true, new Color(0f, 0f, 0f, 0f));
            UIFade fade = UIFade.Create(info, true);

            fade.InOut();
            EngineLoop.RunFrames(30);

            Assert.True(outDone);
            // After the fade-out ends the fade has destroyed its own object, so it compares equal
            // to null.
            Assert.True(fade == null);
        }
    }
}
