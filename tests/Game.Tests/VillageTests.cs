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
                Transform hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform;
                Assert.True(Vector3.Distance(hero.position, blacksmith.transform.position) < 0.05f, "the hero is not at the blacksmith");

                StartTests.Tap(Entrance + "/_btnExit");
                Assert.Equal(Constants.VillageModeState.Active, village._currentVillageMode);
                Assert.False(StartTests.IsOpen(UIBuildingEntrance.GetDefaultName()));
                Assert.True(StartTests.IsOpen(UIVillageMenu.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        /// <summary>The menu's quick button, and the frames the buildings' buttons wait; the blacksmith.</summary>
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
