using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PetsTests
    {
        private const string Window = "UIControlManager/UIPetInfo/";
        private const string Tabs = Window + "_imgInfoBg/_btnSkillBg/";
        private const string Evolve = Tabs + "_tapEvolve/_tapParent/_btnEvolve";
        private const int Kaius = 470000001;
        private const int ElderKaius = 470000002;
        private const int SmallTreat = 100250001;
        private const int LargeTreat = 100250003;

        /// <summary>Boots with a knight who has a Kaius and the treats (count each), opens the pet window.</summary>
        private static GameServer.Server OpenPets(int treats, out GameServer.State.Character hero)
        {
            GameServer.State.Character made = null;
            // The pet list a test before asked for stays cached (PetManager's static flag); ask again.
            PetManager._isRequestPetInfo = false;
            GameServer.Server server = StartTests.Boot(s =>
            {
                made = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddPet(made, Kaius);
                foreach (int code in new[] { SmallTreat, LargeTreat })
                {
                    s.State.AddItem(made, code, false).Amount = treats;
                }
            });
            hero = made;
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnPet");
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIPetInfo.GetDefaultName()), 5), "the pet window did not open");
            Assert.Equal("Kaius", SocialTests.Text(Window + "_imgInfoBg/_imgNameBg/_txtName"));
            return server;
        }

        /// <summary>
        /// The pet job from the village: the character group's Pet button lists the hero's pet;
        /// it is put in the first equip slot, fed three small treats (50 experience each: level 2)
        /// and evolved for 300 gold and three large treats, each through the server, which keeps
        /// the slot the window sends as it closes.
        /// </summary>
        [Fact]
        public void APetIsEquippedFedAndEvolved()
        {
            GameServer.State.Character hero;
            using (OpenPets(3, out hero))
            {
                StartTests.Tap(Tabs + "_tapSkill/_tapParent/_btnPetEquip");
                StartTests.Tap(Window + "_imgInfoBg/_btnPetEquiped/_equipedSlot0");

                StartTests.Tap(Tabs + "_tapStat");
                StartTests.Tap(Tabs + "_tapStat/_tapParent/_bgExpItem/_btnExpItem_1");
                StartTests.Tap("UIControlManager/UIPetInfoLevelPopup/_btnOk");
                Assert.True(StartTests.RunUntil(() => hero.Pets.Single().Exp == 150 && SocialTests.Text(Tabs + "_tapStat/_tapParent/_bgExpItem/_txtPetLevel") == "LV.2", 5), "the pet was not fed");

                StartTests.Tap(Tabs + "_tapEvolve");
                StartTests.Tap(Evolve);
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(Window + "_imgInfoBg/_imgNameBg/_txtName") == "Elder Kaius", 5), "the pet did not evolve");
                Assert.Equal((ElderKaius, 700), (hero.Pets.Single().Code, hero.Gold));

                StartTests.Tap(Window + "UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                Assert.True(StartTests.RunUntil(() => hero.Pets.Single().Slot == 1, 5), "the server did not keep the slot");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The equipped pet stands beside the pet shop: the quick move puts the camera before the
        /// shop, whose model spawns as it comes into view and shows the pet's model (from its
        /// bundle) under its PetPreviewModel.
        /// </summary>
        [Fact]
        public void AnEquippedPetStandsBesideThePetShop()
        {
            GameServer.State.Character hero;
            using (OpenPets(0, out hero))
            {
                StartTests.Tap(Tabs + "_tapSkill/_tapParent/_btnPetEquip");
                StartTests.Tap(Window + "_imgInfoBg/_btnPetEquiped/_equipedSlot0");
                StartTests.Tap(Window + "UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                Assert.True(StartTests.RunUntil(() => hero.Pets.Single().Slot == 1, 5), "the server did not keep the slot");

                VillageTests.EnterQuickMove();
                BuildingBase petShop = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)BuildingConstants.UniqueBuildingCode.PetShop);
                Assert.Null(petShop.transform.Find("PetPreviewModel"));
                StartTests.Tap(VillageTests.QuickMoveButton(petShop) + "/_quickButton");
                Assert.True(StartTests.RunUntil(() => petShop.transform.Find("PetPreviewModel/471000001(Clone)") != null, 5), "no pet beside the pet shop");
                Assert.True(StartTests.IsOpen(UIBuildingEntrance.GetDefaultName()) && GameObject.Find("UIControlManager/UIBuildingEntrance/_btnAction1") == null, "the pet shop shows an action it does not have");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Without the evolve materials the window's own check keeps the evolve button off, so no
        /// request reaches the server.
        /// </summary>
        [Fact]
        public void EvolvingWithoutMaterialsIsRefusedByTheWindow()
        {
            GameServer.State.Character hero;
            using (OpenPets(0, out hero))
            {
                StartTests.Tap(Tabs + "_tapEvolve");
                Assert.False(GameObject.Find(Evolve).GetComponent<UIButton>().SimulateTap());
                Assert.Equal((Kaius, 1000), (hero.Pets.Single().Code, hero.Gold));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// An equipped pet goes along: with the hero's pets known (the pet window asked for them), the
        /// world map prepares the pet's model (its row's prefab_key), the stage loads (the pet's slot
        /// on the skill bar summons it and stays disabled through its cooldown), and the village
        /// the clear leads back to sets its menu up (the menu asks whether a pet can be enchanted, from
        /// the pieces its grade needs).
        /// </summary>
        [Fact]
        public void AnEquippedPetGoesIntoAStageAndBack()
        {
            GameServer.State.Character hero;
            using (OpenPets(0, out hero))
            {
                StartTests.Tap(Tabs + "_tapSkill/_tapParent/_btnPetEquip");
                StartTests.Tap(Window + "_imgInfoBg/_btnPetEquiped/_equipedSlot0");
                StartTests.Tap(Window + "UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                Assert.True(StartTests.RunUntil(() => hero.Pets.Single().Slot == 1, 5), "the pet was not equipped");
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                Assert.True(StartTests.IsOpen(UIWorldmap.GetDefaultName()), "the world map did not open");
                StartTests.Tap("UIControlManager/UIWorldmap/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
                StartTests.Tap("UIControlManager/UIWorldmap/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart").GetComponent<UIButton>().controlIsEnabled, 10), "the start button stays disabled");
                StartTests.Tap("UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                UIButton petSlot = GameObject.Find("UIControlManager/UISkillBar/_lowerRightContainer/Slot_Pet0/_btnSlotBg").GetComponent<UIButton>();
                Assert.True(StartTests.RunUntil(() => petSlot.controlIsEnabled, 10), "the pet slot stays disabled");
                StartTests.Tap("UIControlManager/UISkillBar/_lowerRightContainer/Slot_Pet0/_btnSlotBg");
                StartTests.RunUntil(() => false, 1);
                Assert.False(petSlot.controlIsEnabled, "the summoned pet's slot stays enabled during its cooldown");
                FightTests.KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
                StartTests.Tap("UIControlManager/UIStageClearResult/_btnVillage");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage && StartTests.IsOpen(UIVillageMenu.GetDefaultName()), 60), "the village menu did not come back");
            }
            EngineLoop.Reset();
        }
    }
}
