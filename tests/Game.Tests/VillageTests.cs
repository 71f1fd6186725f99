using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class VillageTests
    {
        private const string Entrance = "UIControlManager/UIBuildingEntrance";

        /// <summary>
        /// Quick move: the menu's quick button puts the village in its quick-move mode, where each
        /// building of the level shows its button with its name; the blacksmith's button puts the
        /// hero before it and opens its entrance (the village turned to the building); the exit
        /// returns to the walking village. The mode's own end button also returns there.
        /// </summary>
        [Fact]
        public void QuickMoveLeadsToABuildingsEntranceAndBack()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                SocialTests.EnterVillage();
                VillageManager village = SingletonGameObjectBase<VillageManager>.Instance;

                BuildingBase blacksmith = EnterQuickMove();
                Assert.Equal("Blacksmith", SocialTests.Text(QuickMoveButton(blacksmith) + "/_txtBuildingName"));
                StartTests.Tap("UIControlManager/UIQuickMoveModeEnd/_btnPre");
                Assert.Equal(Constants.VillageModeState.Active, village._currentVillageMode);
                Assert.False(StartTests.IsOpen(UIQuickMoveModeEnd.GetDefaultName()));

                EnterQuickMove();
                StartTests.Tap(QuickMoveButton(blacksmith) + "/_quickButton");
                Assert.Equal(Constants.VillageModeState.BuildingEntrance, village._currentVillageMode);
                Assert.Same(blacksmith, village._InterectionObject);
                Assert.True(StartTests.IsOpen(UIBuildingEntrance.GetDefaultName()), "the entrance did not open");
                Assert.Equal(new[] { "Forge", "Evolve", "Compose" }, new[] { 1, 2, 3 }.Select(i => SocialTests.Text(Entrance + "/_btnAction" + i + "/_txtAction")));
                Transform hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform;
                Assert.True(Vector3.Distance(hero.position, blacksmith.transform.position) < 0.05f, "the hero is not at the blacksmith");

                StartTests.Tap(Entrance + "/_btnExit");
                Assert.Equal(Constants.VillageModeState.Active, village._currentVillageMode);
                Assert.False(StartTests.IsOpen(UIBuildingEntrance.GetDefaultName()));
                Assert.True(StartTests.IsOpen(UIVillageMenu.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Each building's actions open their screens through ContentsExcuteManager, from the
        /// building's entrance reached by quick move (a hero of level 10, past the contents' level
        /// gates): the blacksmith's forge and compose, the black market's and the church's shops,
        /// the mercenary guild's skills, the dungeon's rune design shop, the colosseum's duel arena
        /// and ranked arena (160101: the hero's point and rank among all characters);
        /// the dungeon's and the colosseum's entrances show the modes' tickets as the server
        /// counts them (162000).
        /// </summary>
        [Fact]
        public void EachBuildingsActionsOpenTheirScreens()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                GameServer.State.Character hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.Level = 10;
                hero.ModeEntries["relay"] = 2;
            }))
            {
                SocialTests.EnterVillage();
                // The village's start asks all modes' tickets: the duel arena's left raise its alert.
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICtnAlert") != null, 5), "no alert");
                Assert.Equal("Duels left today", SocialTests.Text("UIControlManager/UICtnAlert/UIBtnAlert/UIBtnAlert/_textMent"));
                OpensScreen(BuildingConstants.UniqueBuildingCode.Blacksmith, 1, UIEquipEnchant.GetDefaultName());
                OpensScreen(BuildingConstants.UniqueBuildingCode.Blacksmith, 3, UIEquipLevelUp.GetDefaultName());
                OpensScreen(BuildingConstants.UniqueBuildingCode.Blackmarket, 1, UICashShop.GetDefaultName(), () => Assert.Equal(UICashShop.CashShopTabType.EquipMent, ShopTab()));
                OpensScreen(BuildingConstants.UniqueBuildingCode.Chirch, 1, UICashShop.GetDefaultName(), () => Assert.Equal(UICashShop.CashShopTabType.Expend, ShopTab()));
                OpensScreen(BuildingConstants.UniqueBuildingCode.Mercenary, 1, UISkillMain.GetDefaultName());
                OpensScreen(Dungeon, 1, UIRuneCreateShop.GetDefaultName(), () => Assert.Equal("[#FECF3E]3 / 5 entries", SocialTests.Text(Entrance + "/UIBtnModeState(Clone)/UIBtnModeCount(Clone)/_imgBg/_txtCount")));
                OpensScreen(BuildingConstants.UniqueBuildingCode.Colosseum, 2, UIAsyncPvp.GetDefaultName());
                OpensScreen(BuildingConstants.UniqueBuildingCode.Colosseum, 1, UIPvp.GetDefaultName(), () => Assert.Equal("1,000 pts", SocialTests.Text("UIControlManager/UIPvp/_btnInfoOutBg/_btnInfoInBg/_txtPointValue")));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A level gate: the dungeon's boss relay is refused to a hero below its level (table 80's
        /// 800204007) with the code's own warning, and the hero stays at the dungeon's entrance.
        /// </summary>
        [Fact]
        public void TheBossRelayIsRefusedBelowItsLevel()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                SocialTests.EnterVillage();
                EnterQuickMove();
                StartTests.Tap(QuickMoveButton(SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)Dungeon)) + "/_quickButton");
                StartTests.Tap(Entrance + "/_btnAction3");
                Assert.Equal("The boss relay opens at level 10.", SocialTests.Text("UIControlManager/UISystemFadeOutPopUp/_upperCenterContainer/_txtSystem"));
                Assert.Equal(Constants.VillageModeState.BuildingEntrance, SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode);
            }
            EngineLoop.Reset();
        }

        private const BuildingConstants.UniqueBuildingCode Dungeon = (BuildingConstants.UniqueBuildingCode)200100012;

        /// <summary>Quick move to the building, its action, the screen; the screen closes, the building is left.</summary>
        private static void OpensScreen(BuildingConstants.UniqueBuildingCode code, int action, string screen, System.Action check = null)
        {
            EnterQuickMove();
            StartTests.Tap(QuickMoveButton(SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)code)) + "/_quickButton");
            StartTests.RunUntil(() => false, 1);
            StartTests.Tap(Entrance + "/_btnAction" + action);
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(screen), 5), code + " action " + action + " did not open " + screen);
            check?.Invoke();
            SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(screen);
            StartTests.Tap(Entrance + "/_btnExit");
            Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active && !StartTests.IsOpen(screen), 5), "the village did not come back");
        }

        private static UICashShop.CashShopTabType ShopTab()
        {
            return ((UICashShop)SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()))._curTabType;
        }

        /// <summary>The menu's quick button, and the frames the buildings' buttons wait (all show together); the blacksmith.</summary>
        internal static BuildingBase EnterQuickMove()
        {
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnQuick");
            Assert.Equal(Constants.VillageModeState.QuickMove, SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode);
            BuildingBase blacksmith = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)BuildingConstants.UniqueBuildingCode.Blacksmith);
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIQuickMoveBuilding.GetContainerName(blacksmith._UniqueCode)), 5), "no quick-move button");
            return blacksmith;
        }

        internal static string QuickMoveButton(BuildingBase building)
        {
            return "UIControlManager/" + UIQuickMoveBuilding.GetContainerName(building._UniqueCode) + "/_middlecenterContainer";
        }
    }
}
