using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class SummonTests
    {
        private const string Shop = "UIControlManager/UICashShop/_middleCenterContainer/";
        private const string List = Shop + "_imgBg/_imgFrame/_scrList";
        private const string PopUpOk = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";
        private const string Mileage = Shop + "_imgBg/_attributeContainer/UISummonMileage/_imgBg/_imgFrame/";

        /// <summary>
        /// The equipment tab's one draw is free at first: the server gives an item and starts its
        /// cool time, and the slot then shows its gem price; once the cool time has run
        /// out the slot is free again and the server gives it. The ten draws take 90 gems and give
        /// ten items (UIResultBuyItem lists them) and 100 equipment mileage, which buys the equipment
        /// mileage box (its reward named); the rune tab's one draw
        /// takes 100 gold for a rune (UIResultBuyRune), which joins the hero's runes the server gave at
        /// the start (120001); the pet tab's ten draws give ten pets
        /// (UIResultBuyPet) and 100 summon mileage, which buys the first mileage box (its reward named).
        /// </summary>
        [Fact]
        public void TheCashShopsTabsSummonEquipmentRunesAndPets()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.UserFor("testuser").Gem = 200;
                s.State.Draw = new System.Random(7);
                hero.Runes.Add(new GameServer.State.Rune { Idx = 1, Code = 350010001 });
            }))
            {
                EnterVillage();
                Assert.Equal(1, SingletonBase<RuneManager>.Instance._RuneList._UnEquipRuneDic.Values.Sum(r => r.Count));
                GameServer.State.User user = server.State.UserFor("testuser");
                int items = hero.Items.Count;
                Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnShop");
                Tap(Shop + "_imgTab3/_btnTab");
                TapSlot(0, "_btnFree");
                Assert.True(RunUntil(() => IsOpen(UIResultBuyOneItem.GetDefaultName()) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no free draw");
                Assert.Equal((items + 1, 200, 1), (hero.Items.Count, user.Gem, hero.FreeDraws[250510001].DailyCount));
                Assert.Equal(hero.Items.Last().Code, SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, hero.Items.Last().Code)._ItemCode);
                Tap("UIControlManager/UIResultBuyOneItem/_imgBg/_btnOK");
                EngineLoop.Frame();
                Assert.False(SlotButton(0, "_btnFree").activeSelf);
                Assert.Equal("10", SlotButton(0, "_txtPrice").GetComponent<SpriteText>().Text);

                TapSlot(1, "_btnBuy");
                Tap(PopUpOk);
                Assert.True(RunUntil(() => IsOpen(UIResultBuyItem.GetDefaultName()) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no ten draws");
                Assert.Equal((items + 11, 110, 100), (hero.Items.Count, user.Gem, hero.EquipMileage));
                Assert.Equal(10, GameObject.Find("UIControlManager/UIResultBuyItem/_scrList").GetComponent<UIScrollList>().Count);
                Tap("UIControlManager/UIResultBuyItem/_btnClose");
                const string EquipMileage = Shop + "_imgBg/_attributeContainer/UIBlackMarketMileage/_imgBg/";
                Assert.Equal(("Equipment mileage", "100/100"), (Text(EquipMileage + "_txtMileage"), Text(EquipMileage + "_txtMileageValue")));
                Tap(EquipMileage + "_btnBox");
                const string Reward = "UIControlManager/UIResultBuyOneItem/_imgBg/_btnFrame/_imgSlot0/_txtName";
                Assert.True(RunUntil(() => GameObject.Find(Reward) != null && !string.IsNullOrEmpty(Text(Reward)) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the box's reward is not named");
                Assert.Equal((items + 12, 0, "0/100"), (hero.Items.Count, hero.EquipMileage, Text(EquipMileage + "_txtMileageValue")));
                Tap("UIControlManager/UIResultBuyOneItem/_imgBg/_btnOK");

                // The cool time runs out (the draw was taken ten minutes ago): the slot turns free.
                long earlier = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 601;
                hero.FreeDraws[250510001].UseTime = earlier;
                SingletonBase<InGamePurchaseManager>.Instance.SetGachaTicketInfos(new System.Collections.ArrayList
                {
                    new System.Collections.Generic.Dictionary<string, object> { { "shop_code", 250510001 }, { "use_time", earlier }, { "daily_count", 1 } },
                });
                Assert.True(RunUntil(() => SlotButton(0, "_btnFree").activeSelf, 5), "the slot did not turn free");
                TapSlot(0, "_btnFree");
                Assert.True(RunUntil(() => hero.FreeDraws[250510001].UseTime > earlier && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no second free draw");
                Tap("UIControlManager/UIResultBuyOneItem/_imgBg/_btnOK");

                Tap(Shop + "_imgTab2/_btnTab");
                TapSlot(0, "_btnBuy");
                Tap(PopUpOk);
                Assert.True(RunUntil(() => IsOpen(UIResultBuyRune.GetDefaultName()) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no rune");
                Assert.Equal((2, 900), (hero.Runes.Count, hero.Gold));
                Assert.Equal(2, SingletonBase<RuneManager>.Instance._RuneList._UnEquipRuneDic.Values.Sum(r => r.Count));
                Assert.Equal(1, GameObject.Find("UIControlManager/UIResultBuyRune/_imgBg/_btnFrame/_scrList1").GetComponent<UIScrollList>().Count);
                Tap("UIControlManager/UIResultBuyRune/_imgBg/_btnOK");

                Tap(Shop + "_imgTab5/_btnTab");
                TapSlot(1, "_btnBuy");
                Tap(PopUpOk);
                Assert.True(RunUntil(() => IsOpen(UIResultBuyPet.GetDefaultName()) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no pets");
                Assert.Equal((10, 20, 100), (hero.Pets.Count, user.Gem, hero.SumonMileage));
                Assert.Equal(10, SingletonGameObjectBase<PetManager>.Instance.GetPetList().Count);
                Assert.Equal("100/500", Text(Mileage + "_txtMileageValue"));
                Tap(Mileage + "_imgProgressBg/_btnEpicEquip");
                Assert.True(RunUntil(() => hero.SumonMileage == 0 && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the box was not bought");
                Assert.Equal(items + 14, hero.Items.Count);
                Assert.True(IsOpen(UIResultBuyOneItem.GetDefaultName()), "the pet box's reward is not named");
                Assert.Equal("0/500", Text(Mileage + "_txtMileageValue"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A free draw the server holds taken within its cool time is refused and gives nothing; ten
        /// pet draws beyond the user's gems are refused by the client's not-enough-gems popup and
        /// reach no server.
        /// </summary>
        [Fact]
        public void ASummonBeyondTheGemsOrWithinTheCoolTimeIsRefused()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                server.State.UserFor("testuser").Gem = 50;
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(50);
                Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnShop");
                Tap(Shop + "_imgTab5/_btnTab");
                hero.FreeDraws[250610001] = new GameServer.State.FreeDraw { UseTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(), DailyCount = 1 };
                TapSlot(0, "_btnFree");
                Assert.True(RunUntil(() => !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no answer");
                Assert.Empty(hero.Pets);
                Assert.False(IsOpen(UIResultBuyOneItem.GetDefaultName()));

                TapSlot(1, "_btnBuy");
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()), "the summon was sent");
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 5), "no not-enough-gems popup");
                Assert.Empty(hero.Pets);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The settings' coupon button opens the coupon popup: an empty code is not sent, an unknown
        /// one is refused with the code's message, a known one puts its gold in the mailbox once
        /// (a second use is refused); the postbox shows the coupon's post with its subtitle and time left.
        /// </summary>
        [Fact]
        public void ACouponTheServerKnowsPaysItsRewardOnce()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                const string Popup = "UIControlManager/UIParticularPopup/";
                int posts = hero.Posts.Count;
                Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnOption");
                Tap("UIControlManager/UIEnvironmentSetting/_btnOutBg/_btnInBg/_btnCoupon");
                Tap(Popup + "_btnOk");
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()), "an empty code was sent");
                foreach (string code in new[] { "NOPE", "welcome", "WELCOME" })
                {
                    TypeText(Popup + "_txtFieldInput", code);
                    Tap(Popup + "_btnOk");
                    Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no answer to " + code);
                    Assert.Equal(code == "NOPE" ? "This coupon code is not valid." : code == "welcome" ? "The coupon is used: its reward waits in your mailbox." : "This coupon has already been used.",
                        Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                    Assert.Equal("Coupon", Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"));
                    Tap(PopUpOk);
                    EngineLoop.Frame();
                    if (code == "welcome")
                    {
                        Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnOption");
                        Tap("UIControlManager/UIEnvironmentSetting/_btnOutBg/_btnInBg/_btnCoupon");
                    }
                }
                Assert.Equal((posts + 1, 300), (hero.Posts.Count, hero.Posts.Last().GiftCount));
                Tap("UIControlManager/UIParticularPopup/_btnClose");
                Tap(Community);
                Tap(CommunityGroup + "_btnMail");
                Assert.True(RunUntil(() => PostTexts("_txtTitle").Contains("Coupon reward"), 10), "the coupon post has no subtitle");
                Assert.All(PostTexts("_txtRemainTime"), t => Assert.Equal("Time left\n6 days", t));
            }
            EngineLoop.Reset();
        }

        private static string[] PostTexts(string name)
        {
            return GameObject.Find("UIControlManager/UIPostBox").GetComponentsInChildren<SpriteText>().Where(t => t.name == name).Select(t => t.Text).ToArray();
        }

        /// <summary>
        /// The server answers the events its data holds (the month event): opening the shop in the
        /// village shows the month event's packages with their real-money prices; a buy, confirmed,
        /// is refused by the server, which holds no payment (the store stand-in takes none):
        /// nothing is given and the package window closes.
        /// </summary>
        [Fact]
        public void AMonthPackageIsRefusedUnpaid()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                GameServer.State.User user = server.State.UserFor("testuser");
                const string Month = "UIControlManager/UIMonthEventPopup/_imgBg/";
                Assert.Equal(EventInfo.EventType.MonthEvent, SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.MonthEvent)._EventType);
                Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnShop");
                Assert.True(IsOpen(UIMonthEventPopup.GetDefaultName()), "no month event");
                Assert.Equal("Monthly Offer", Text(Month + "_txtTitle"));
                Assert.EndsWith("60", Text(Month + "_imgPackage1/_btnBuy1/_txtPrice"));
                Tap(Month + "_imgPackage1/_btnBuy1");
                Assert.Equal("Buy Monthly Gold Pack for 60?", Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                Tap(PopUpOk);
                Assert.True(RunUntil(() => user.PurchaseRefusals == 1 && !IsOpen(UIMonthEventPopup.GetDefaultName()), 10), "the buy was not refused");
                Assert.Equal((100, 1000), (user.Gem, hero.Gold));
                Assert.Equal(100, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The first stage's experience takes the hero to level 5: back in the village the level-up
        /// popup shows, then the level-up event's window, which takes the rewards of the levels
        /// reached, once; after it (no level-up package on sale) the store review prompt; its OK tells the server (290), whose answer's store address the client
        /// opens.
        /// </summary>
        [Fact]
        public void ReachingLevelFivePaysTheLevelUpEventAndAsksForAReview()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                hero.Level = 4;
                hero.Exp = 1590;
            }))
            {
                EnterVillage();
                const string Worldmap = "UIControlManager/UIWorldmap";
                const string Start = "UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart";
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                Tap(Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
                Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(RunUntil(() => GameObject.Find(Start).GetComponent<UIButton>().controlIsEnabled, 10), "the start button stays disabled");
                Tap(Start);
                FightTests.KillMonsters();
                Assert.True(RunUntil(() => IsOpen(UIStageClearResult.GetDefaultName()) && hero.Exp == 1630, 60), "the stage was not cleared");
                Assert.Equal(5, hero.Level);
                Tap("UIControlManager/UIStageClearResult/_btnVillage");
                Assert.True(RunUntil(() => IsOpen(UILevelUnlockPopup.GetDefaultName()) && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage, 60), "no level-up popup");
                Assert.Equal(5, SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel);
                Tap("UIControlManager/UILevelUnlockPopup/_container/_btnOk");

                // The level-up event's window takes the tiers the hero's confirmed level (5, the
                // clear's) reaches - levels 2 to 5, 10 + 20 + 30 + 40 gems - once: asked again, the
                // server refuses.
                GameServer.State.User user = server.State.UserFor("testuser");
                Assert.True(RunUntil(() => IsOpen(UILevelUpEvent.GetDefaultName()) && SingletonBase<GameInfo>.Instance._userInfo._Gem._Value == 200, 10), "no level-up event reward");
                Assert.Equal((4, 200), (user.EventCounts[560502001], SingletonBase<GameInfo>.Instance._userInfo._Gem._Value));
                Assert.Equal(5, GameObject.Find("UIControlManager/UILevelUpEvent/_btnOutBg/_btnInBg").transform.childCount - 2);
                ProtocolManager.Instance.userProtocol.RequestRewardEvent(560502001, 3);
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 10), "a second reward was not refused");
                Assert.Equal(("Reward", "This reward has already been taken."), (Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"), Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent")));
                Tap(PopUpOk);
                EngineLoop.Frame();
                Assert.Equal(200, user.Gem);
                Tap("UIControlManager/UILevelUpEvent/_btnOutBg/_btnOk");
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 10), "no review prompt");
                Assert.Equal("Enjoying the game? Leave a review in the store.", Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                Assert.Equal("Review", Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"));
                Tap(PopUpOk);
                Assert.True(RunUntil(() => Application.openedURL == "market://details?id=game.client", 10), "the store was not opened");
                Assert.Equal((1, 1), (server.State.UserFor("testuser").ShopState, SingletonBase<GameInfo>.Instance._userInfo._ShopState));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Stamina refills a point every charge time (300 seconds): the server counts the points
        /// made while the hero was away (40 and 595 seconds give 41, the next point 295 seconds
        /// along), and the client counts on from there: five seconds later the stamina button
        /// shows 42.
        /// </summary>
        [Fact]
        public void StaminaRefillsAPointEveryChargeTime()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                hero.Stamina = 40;
                hero.StaminaCountedAt = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 595;
            }))
            {
                EnterVillage();
                const string Stamina = "UIControlManager/UIProperty/UIBtnTitleStamina(Clone)/_btnProperty/_barStamina/_txtStamina";
                Assert.Equal(41, hero.Stamina);
                Assert.Equal("41 / 51", Text(Stamina));
                Assert.True(RunUntil(() => Text(Stamina) == "42 / 51", 10), "no point was refilled");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The village's event button shows while the level-up event runs and opens its window
        /// (EventManager.VillageMenuEventAction): five tiers, none reached at level 1, so nothing
        /// is asked for or paid.
        /// </summary>
        [Fact]
        public void TheVillagesEventButtonOpensTheLevelUpEvent()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnEvent");
                Assert.True(RunUntil(() => IsOpen(UILevelUpEvent.GetDefaultName()) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no level-up event window");
                Assert.Equal(5, GameObject.Find("UIControlManager/UILevelUpEvent/_btnOutBg/_btnInBg").transform.childCount - 2);
                Assert.False(server.State.UserFor("testuser").EventCounts.ContainsKey(560502001));
                Assert.Equal(100, server.State.UserFor("testuser").Gem);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The village's event panel shows the day's event (the server runs the weekday's one of the
        /// seven daily events); its button opens the week's list (table 86's daily rows).
        /// </summary>
        [Fact]
        public void TheDailyEventButtonShowsTheDaysEventAndTheWeeksList()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                int today = ((int)System.DateTime.UtcNow.DayOfWeek + 6) % 7;
                Assert.Equal(LocalizationUtil.FindName(560301001 + today), Text("UIControlManager/UIHUDEvent/_btnDaily/_imgDailyTxtBg/_txtDaily"));
                Tap("UIControlManager/UIHUDEvent/_btnDaily");
                Assert.True(RunUntil(() => IsOpen(UIDailyEvent.GetDefaultName()), 5), "no daily event window");
                UIBtnDailyEvent[] days = GameObject.Find("UIControlManager/UIDailyEvent/_btnOutBg/_btnInBg").GetComponentsInChildren<UIBtnDailyEvent>();
                Assert.Equal(7, days.Length);
                Assert.Equal("Monday", days[0].transform.Find("_btnOutBg/_txtDay").GetComponent<SpriteText>().Text);
                Assert.Equal("More duel tickets today.", days[0].transform.Find("_btnOutBg/_btnInBg/_txtDescription").GetComponent<SpriteText>().Text);
            }
            EngineLoop.Reset();
        }

        /// <summary>A button of the shop list's row (the rows share their names).</summary>
        private static GameObject SlotButton(int index, string button)
        {
            return GameObject.Find(List).GetComponent<UIScrollList>().GetItem(index).gameObject.transform.Find(("slot/_btnSlotBg/_buyContainer/" + button).TrimEnd('/')).gameObject;
        }

        private static void TapSlot(int index, string button)
        {
            Assert.True(SlotButton(index, button).GetComponent<UIButton>().SimulateTap(), button);
        }
    }
}
