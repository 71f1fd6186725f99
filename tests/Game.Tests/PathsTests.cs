using UnityEngine;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class PathsTests
    {
        private const string FindTab = "UIControlManager/UIFriend/_btnOutBg/UIBtnFriendFind/_btnBg/";
        private const string PopUpMent = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent";
        private const string PopUpOk = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";

        /// <summary>
        /// The friend search tells its two refusals apart on screen: a name no hero holds, and the
        /// hero's own name, each with its own text.
        /// </summary>
        [Fact]
        public void AFriendSearchSaysNotFoundAndThatIsYouApart()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                SocialTests.EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCommunity");
                Tap("UIControlManager/UIVillageMenu/_lowerRightCommunityGroupContainer/_btnFriend");
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIFriend/_btnOutBg/UIBtnFriendList") != null, 10), "the friend list did not open");
                Tap("UIControlManager/UIFriend/_btnTabBg3");
                TypeText(FindTab + "_txtFind", "Nobody");
                Tap(FindTab + "_btnFind");
                Assert.True(RunUntil(() => GameObject.Find(PopUpMent) != null, 10), "no refusal for an unknown name");
                Assert.Equal("No hero of that name was found.", SocialTests.Text(PopUpMent));
                Tap(PopUpOk);
                TypeText(FindTab + "_txtFind", "Aria");
                Tap(FindTab + "_btnFind");
                Assert.True(RunUntil(() => GameObject.Find(PopUpMent) != null && SocialTests.Text(PopUpMent) == "That is you.", 10), "no refusal for the hero's own name");
            }
            EngineLoop.Reset();
        }
    }
}
