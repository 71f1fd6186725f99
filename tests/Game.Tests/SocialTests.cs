/*
 * Tests the postbox's single and all-at-once takes and the friend window's list, search and
 * invitations, end to end. Each test seeds the server through Boot's callback with a hero for
 * testuser plus the posts, stamina gifts, other heroes and friendships it needs, then taps through
 * the village menu and waits until the client's managers and the server's state agree.
 * EnterVillage and Text are shared with the shop and VIP tests through their static imports, and
 * InviteByName repeats the find-and-invite steps for the friend test's later cases.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Internal so the shop and VIP tests can reach these paths through their static imports.
        /// </summary>
        internal const string Community = "UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCommunity";
        internal const string CommunityGroup = "UIControlManager/UIVillageMenu/_lowerRightCommunityGroupContainer/";
        /// <summary>
        /// First slot of the postbox list; each take removes its post, so the next one moves into
        /// this slot, which the take loop relies on.
        /// </summary>
        internal const string PostSlot = "UIControlManager/UIPostBox/_imgFrame/_imgScrListBg/_scrList/UIPostBoxSlotRoot/slot/_imgBg";
        private const string FindTab = "UIControlManager/UIFriend/_btnOutBg/UIBtnFriendFind/_btnBg/";

        /// <summary>
        /// The postbox, from the village menu's community group: it lists the welcome post the
        /// server gave the new hero, and a potion's and a material's post; each post's own take
        /// pays it to the hero (gold on the server and on the screen, items into the bag) and the
        /// post leaves the list and the server.
        /// </summary>
        [Fact]
        public void ThePostboxListsTheWelcomePostAndTakingItPaysItsGold()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                // Two gift posts besides the welcome post the new hero already has, so the postbox
                // starts with three.
                s.State.PostGift(hero, GameServer.State.PackagePostMentCode, (int)PostInfo.KindType.Item_Consumable, 5, 100210008);
                s.State.PostGift(hero, GameServer.State.PackagePostMentCode, (int)PostInfo.KindType.Item_Material, 3, 110720001);
            }))
            {
                EnterVillage();
                // Read after entering the village, so only the post takes below change it.
                int gold = hero.Gold;
                Tap(Community);
                Tap(CommunityGroup + "_btnMail");
                Assert.True(RunUntil(() => GameObject.Find(PostSlot + "/_btnGet") != null, 10), "the postbox lists no post");
                // Three posts shown against 50: the welcome post and the two gifts.
                Assert.Equal("3/50", Text("UIControlManager/UIPostBox/_imgFrame/_imgPostCountBg/_txtPostCount"));

                // left is the number of posts still listed after each take, 2, then 1, then 0;
                // each wait holds until the client's list has shrunk to it before the next tap.
                for (int left = 2; left >= 0; left--)
                {
                    Tap(PostSlot + "/_btnGet");
                    Assert.True(RunUntil(() => SingletonGameObjectBase<PostManager>.Instance._PostInfoList.Count == left, 10), "the post was not taken");
                }
                Assert.Empty(hero.Posts);
                // Only the welcome post pays gold; the two gifts pay their items, 5 and 3 of them.
                Assert.Equal(gold + GameServer.State.WelcomeGold, hero.Gold);
                Assert.Equal((5, 3), (SingletonBase<ItemManager>.Instance.FindItem(hero.Seq, 100210008)._Amount, SingletonBase<ItemManager>.Instance.FindItem(hero.Seq, 110720001)._Amount));
                // The client's hero gold must equal the server's, so the take also updated the
                // client's record.
                Assert.Equal(hero.Gold, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
                Assert.Equal("0/50", Text("UIControlManager/UIPostBox/_imgFrame/_imgPostCountBg/_txtPostCount"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Taking all of the stamina tab's posts at once adds their stamina to the hero's, as the
        /// server counts it.
        /// </summary>
        [Fact]
        public void TakingAllStaminaPostsAddsTheirStamina()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                // Two stamina gifts, each landing as a post on the postbox's stamina tab.
                s.State.GiveStamina(hero);
                s.State.GiveStamina(hero);
            }))
            {
                EnterVillage();
                int stamina = hero.Stamina;
                Tap(Community);
                Tap(CommunityGroup + "_btnMail");
                // Switches the postbox to its stamina tab, so all-get takes only that tab's posts.
                Tap("UIControlManager/UIPostBox/_imgFrame/_imgStamina/_btnStamina");
                Assert.True(RunUntil(() => GameObject.Find(PostSlot + "/_btnGet") != null, 10), "the stamina tab lists no post");
                Tap("UIControlManager/UIPostBox/_imgFrame/_btnAllGet");
                // One post stays on the server, the one outside the stamina tab, which shows
                // all-get kept to the tab.
                Assert.True(RunUntil(() => hero.Posts.Count == 1 && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the stamina posts were not taken");
                // Checks both at once: the server's stamina rose by 2, one per gift, and the
                // client's ticket count equals the server's.
                Assert.Equal((stamina + 2, hero.Stamina), (hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The friend window lists the friends the server holds for the hero; its find tab finds
        /// another user's hero by name, and inviting it leaves an invitation on the server; inviting
        /// a friend says so, and inviting a hero who asked first offers to accept (both titled).
        /// </summary>
        [Fact]
        public void TheFriendWindowListsFriendsAndInvitesAHeroFoundByName()
        {
            GameServer.State.Character hero = null, other = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                // Cara and Brann belong to another user; Cara is already an accepted friend, Brann
                // is the hero to be found and invited.
                GameServer.State.Character cara = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Cara", StartItems());
                other = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Brann", StartItems());
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = cara.Seq, ToSeq = hero.Seq, Accepted = true });
                // Dora's friendship runs from her to the hero and is not accepted, so it stands as
                // a request waiting for the hero.
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = s.State.AddCharacter(s.State.UserFor("third"), Knight, "Dora", StartItems()).Seq, ToSeq = hero.Seq });
            }))
            {
                EnterVillage();
                Tap(Community);
                Tap(CommunityGroup + "_btnFriend");
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIFriend/_btnOutBg/UIBtnFriendList") != null, 10), "the friend list did not open");
                // Only Cara is listed, since Dora's request is not accepted.
                Assert.Equal("Cara", SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.GetList(FriendListBase.SortType.Name).Single()._Name);
                Assert.Equal("1", Text("UIControlManager/UIFriend/_btnOutBg/UIBtnFriendList/_btnBg/_btnFriendCountBg/_txtFriendValue"));

                Tap("UIControlManager/UIFriend/_btnTabBg3");
                TypeText(FindTab + "_txtFind", "Brann");
                Tap(FindTab + "_btnFind");
                Assert.True(RunUntil(() => GameObject.Find(FindTab + "_btnFound/_btnInvite") != null, 10), "the hero was not found");
                Assert.Equal("Brann", Text(FindTab + "_btnFound/_txtName"));

                Tap(FindTab + "_btnFound/_btnInvite");
                Assert.True(RunUntil(() => IsOpen(UISystemPopUp.GetDefaultName()), 10), "no invitation sent");
                // Last finds the new invitation because it is appended after the seeded
                // friendships.
                GameServer.State.Friendship invitation = server.State.Friendships.Last();
                Assert.Equal((hero.Seq, other.Seq, false), (invitation.FromSeq, invitation.ToSeq, invitation.Accepted));
                Assert.Equal(("Friends", "That hero is already your friend."), InviteByName("Cara"));
                Assert.Equal(("Friend request", "That hero has asked to be your friend. Accept?"), InviteByName("Dora"));
                // Accepts Dora's request; the wait holds until no unaccepted friendship to the
                // hero is left on the server.
                Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                Assert.True(RunUntil(() => server.State.Friendships.All(f => f.ToSeq != hero.Seq || f.Accepted), 10), "the invitation was not accepted");
            }
            EngineLoop.Reset();
        }

        /// <summary>Finds the hero of the name in the find tab, invites it and gives the popup's title and words.</summary>
        private static (string, string) InviteByName(string name)
        {
            // Closes the popup left by the previous invite before searching again.
            Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
            TypeText(FindTab + "_txtFind", name);
            Tap(FindTab + "_btnFind");
            // Also waits for the shown name to match, because the previous search's result may
            // still be on screen.
            Assert.True(RunUntil(() => GameObject.Find(FindTab + "_btnFound/_txtName") != null && Text(FindTab + "_btnFound/_txtName") == name, 10), name + " was not found");
            Tap(FindTab + "_btnFound/_btnInvite");
            Assert.True(RunUntil(() => IsOpen(UISystemPopUp.GetDefaultName()) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no invitation sent");
            // Confirming the invite's first popup brings a second one, whose title and words are
            // returned.
            Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
            Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk") != null, 10), "no second popup");
            return (Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"), Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
        }

        /// <summary>
        /// Goes from the start screen through character select into the village, with long limits
        /// to cover the loading scene and the village's load.
        /// </summary>
        internal static void EnterVillage()
        {
            Tap(StartGame);
            // The button must exist and the loading scene must have closed, or the tap could land
            // before the list is ready.
            Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnStart") != null && !IsOpen(UICtnLoadingScene3.GetDefaultName()), 60), "the list shows no start button");
            Tap("UIControlManager/UICharacterSelect/_btnStart");
            Assert.True(RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not open");
        }

        /// <summary>
        /// Reads the SpriteText at the path straight away, so callers wait for the object with
        /// RunUntil first.
        /// </summary>
        internal static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<SpriteText>().Text;
        }
    }
}
