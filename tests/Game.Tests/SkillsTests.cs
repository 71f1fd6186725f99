using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SkillsTests
    {
        private const string CharacterGroup = "UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/";
        private const string Info = "UIControlManager/UISkillInfo/";
        private const string FirstRow = Info + "_scrList/UISkillInfoSlotRoot/slot/_btnInvenSkillSlotBg/";
        private const string Popup = Info + "_skillInfoPopup/";
        private const int Whirlwind = 321104001;
        private const int StormWhirlwind = 321104002;

        /// <summary>Boots with a knight of the gold, opens the skill window and the first skill's popup.</summary>
        private static GameServer.Server OpenSkills(int gold, out GameServer.State.Character hero)
        {
            GameServer.State.Character made = null;
            GameServer.Server server = StartTests.Boot(s =>
            {
                made = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                made.Gold = gold;
            });
            hero = made;
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
            StartTests.Tap(CharacterGroup + "_btnSkill");
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UISkillInfo.GetDefaultName()), 5), "the skill window did not open");
            StartTests.Tap(FirstRow + "_uiBtnSkillInfo");
            return server;
        }

        /// <summary>Taps the popup's button and waits for the popup to show the server's answer.</summary>
        private static void TapAndWait(string button, string nameShown, string enabledNext)
        {
            StartTests.Tap(Popup + button);
            Assert.True(StartTests.RunUntil(() => !GameObject.Find(Popup + button).GetComponent<UIButton>().controlIsEnabled
                || GameObject.Find(Popup + enabledNext).GetComponent<UIButton>().controlIsEnabled && SocialTests.Text(Popup + "_txtSkillName") == nameShown, 15),
                button + " did not change the skill: " + SocialTests.Text(Popup + "_txtSkillName") + ", gold " + SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
            Assert.Equal(nameShown, SocialTests.Text(Popup + "_txtSkillName"));
        }

        /// <summary>
        /// The skill job from the village: the character group's Skill button lists the class's
        /// skills; the first one is learned, practised to level 2 and evolved through the server,
        /// which takes each step's gold, then put in the bar's second slot, which the server keeps
        /// when the window closes.
        /// </summary>
        [Fact]
        public void ASkillIsLearnedTrainedEvolvedAndEquipped()
        {
            GameServer.State.Character hero;
            using (OpenSkills(1000, out hero))
            {
                TapAndWait("_btnLearn", "Whirlwind  Lv.1", "_btnLevelUp");
                TapAndWait("_btnLevelUp", "Whirlwind  Lv.2", "_btnEvolve");
                TapAndWait("_btnEvolve", "Storm Whirlwind  Lv.2", "_btnLevelUp");
                Assert.Equal(500, hero.Gold);
                Assert.Equal("Storm Whirlwind  Lv.2", SocialTests.Text(FirstRow + "_txtSkillName"));

                StartTests.Tap(Popup + "_btnClose");
                StartTests.Tap(FirstRow + "_uiBtnEquipSkill");
                StartTests.Tap(Info + "_btnSkillSlot2");
                Assert.Equal("Storm Whirlwind", SocialTests.Text(Info + "_btnSkillSlot2/_txtSkillName"));
                StartTests.Tap("UIControlManager/UISkillMain/UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                Assert.True(StartTests.RunUntil(() => hero.Skills.Single().Slot == 2, 5), "the server did not keep the slot");
                Assert.Equal((StormWhirlwind, 2), (hero.Skills.Single().Code, hero.Skills.Single().Level));
                Assert.Equal(new[] { StormWhirlwind }, SingletonBase<CharacterSkillManager>.Instance.GetEquipSkillCodeList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A skill the hero's gold does not cover: the controller's own check shows the not-enough-
        /// gold popup and sends nothing, so the server teaches nothing and takes no gold.
        /// </summary>
        [Fact]
        public void LearningWithTooLittleGoldIsRefusedByTheClient()
        {
            GameServer.State.Character hero;
            using (OpenSkills(50, out hero))
            {
                StartTests.Tap(Popup + "_btnLearn");
                Assert.True(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "no refusal popup");
                StartTests.RunUntil(() => false, 1);
                Assert.Equal((0, 50), (hero.Skills.Count, hero.Gold));
                Assert.Equal("Whirlwind  Lv.1", SocialTests.Text(Popup + "_txtSkillName"));
            }
            EngineLoop.Reset();
        }
    }
}
