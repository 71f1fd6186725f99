using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class IntroTests
    {
        private const string Popup = "UIControlManager/UISystemPopUp/_btnPopUpBg";

        /// <summary>
        /// The version check: the servers ask for another app version than the build's, so the
        /// intro stops on the update popup before any download; its OK opens the store address of
        /// the version reply, and the intro goes no further.
        /// </summary>
        [Fact]
        public void AnOtherAppVersionIsSentToTheStore()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AppVersion = "2.0.0", () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal("A new version of the game is out. Update it from the store.", GameObject.Find(Popup + "/_btnMentBg/_txtMent").GetComponent<SpriteText>().Text);
                StartTests.Tap(Popup + "/_btnOk");
                Assert.Equal("market://details?id=game.client", Application.openedURL);
                StartTests.RunUntil(() => false, 1);
                Assert.False(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.IsLoadedData);
                Assert.Null(GameObject.Find(StartTests.StartGame));
            }
            EngineLoop.Reset();
        }
    }
}
