/*
 * These tests drive the managers and table helpers directly and read back what they keep. The
 * first class needs no tables: it checks code arithmetic, server choice stored in PlayerPrefs, and
 * the prefab pool. The second class writes a minimal bundle-1 file so DataTable loads its game
 * data, then checks the item, skill, stage, mission, quest, purchase and chat managers against
 * rows in it. The managers are singletons, so each test resets the engine loop or releases the
 * instance first and does not see state from another test.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules of the managers and the table access the jobs rest on.
    /// </summary>
    public class ManagerTests
    {
        [Fact]
        public void TableCodeSplitsIntoCategoryCategory2AndNumber()
        {
            // The bow rule of HeroActorPartsController reads the first digit of category2.
            Assert.Equal(Constants.CodeTableCategory.Item, Constants.Constans.GetCategory(102010001));
            // The code is read as two digits of category, three of category2 and four of number.
            // 102010001 splits into 10, 201 and 0001, so its category2 is 201.
            Assert.Equal(201, Constants.Constans.GetCategory2(102010001));
            // GetCode builds the same layout: 23, 5 and 12 become 23, 005 and 0012, which is
            // 230050012.
            Assert.Equal(230050012, Constants.Constans.GetCode(23, 5, 12));
        }

        private static ServerInfo Server(uint id, bool recommend)
        {
            ServerInfo info = new ServerInfo();
            info.server_id = id;
            info.display_name = "server" + id;
            info.is_recommend = (ushort)(recommend ? 1 : 0);
            return info;
        }

        [Fact]
        public void ServerChoiceStartsAtRecommendedThenRemembersTheLastChoice()
        {
            UnityEngine.EngineLoop.Reset();
            // DeleteAll clears any server choice a previous run saved, so the choice starts from
            // the recommended server.
            UnityEngine.PlayerPrefs.DeleteAll();
            SingletonBase<ServerListManager>.ReleaseInstance();
            ServerListManager manager = SingletonBase<ServerListManager>.Instance;
            List<ServerInfo> list = new List<ServerInfo> { Server(1, false), Server(2, true), Server(3, false) };

            // Only server 2 has is_recommend set to 1, so it is the one recommended entry and the
            // first selection.
            manager.SetServerList(list);
            Assert.Single(manager._serverInfoRecommendList);
            Assert.Equal(2u, manager.CurSelectInfo.server_id);

            manager.CurSelectInfo = list[2];
            SingletonBase<ServerListManager>.ReleaseInstance();
            // The fresh instance after ReleaseInstance has nothing in memory. It still picks
            // server 3 as both last login and current choice, so the choice was stored when
            // CurSelectInfo was set.
            SingletonBase<ServerListManager>.Instance.SetServerList(list);
            Assert.Equal(3u, SingletonBase<ServerListManager>.Instance.LastLoginInfo.server_id);
            Assert.Equal(3u, SingletonBase<ServerListManager>.Instance.CurSelectInfo.server_id);
        }

        /// <summary>
        /// This plain component lets the pool be tested with a type that has no behaviour of its
        /// own.
        /// </summary>
        private class SlotView : UnityEngine.MonoBehaviour
        {
        }

        [Fact]
        public void PooledSlotViewIsHandedOutOnceAndOnlyForItsKey()
        {
            UnityEngine.EngineLoop.Reset();
            PrefabPoolManager pool = SingletonGameObjectBase<PrefabPoolManager>.Instance;
            SlotView view = new UnityEngine.GameObject("slot").AddComponent<SlotView>();
            SlotView gone = new UnityEngine.GameObject("gone").AddComponent<SlotView>();

            pool.AddPrefab("UIQuestSlot", gone);
            pool.AddPrefab("UIQuestSlot", view);
            // The destroyed view stays in the pool's list under the same key.
            UnityEngine.Object.Destroy(gone.gameObject);
            // The frame carries out the Destroy, so gone is a destroyed object before the pool is
            // asked.
            UnityEngine.EngineLoop.Frame();

            // Adding a view to the pool deactivates its GameObject.
            Assert.False(view.gameObject.activeSelf);
            Assert.Null(pool.GetResource("UIPostBoxSlot"));
            Assert.Same(view, pool.GetResource("UIQuestSlot"));
            // A view handed out by the pool is detached from its parent.
            Assert.Null(view.transform.parent);
            // The destroyed view left in the pool is skipped, not handed out.
            Assert.Null(pool.GetResource("UIQuestSlot"));
        }
    }
}

namespace Game.Tests
{
    public class ManagerTableAndRuleTests
    {
        /// <summary>
        /// Every test that uses tables resets the engine and writes the bundle file again, so it
        /// doesn't depend on which test ran before it.
        /// </summary>
        private static void LoadTables()
        {
            UnityEngine.EngineLoop.Reset();
            // Bundle 1 as the client keeps it once downloaded: it names the game data.
            System.IO.Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
            System.IO.File.WriteAllText(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "1.dat"), "tables");
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(null);
        }

        [Fact]
        public void ItemTableReadsTheRowAndColumnOfTheCode()
        {
            LoadTables();
            // The expected values are those of the rows in the tables loaded above.
            ItemTableInfo bow = ItemTableInfo.GetItemInfo(102010001);
            Assert.Equal(Constants.EquipmentParts.Weapon, bow.EquipParts);
            Assert.Equal(Constants.HeroClassCode.Archer, bow.NeedClass);
            Assert.Equal(11f, bow.StatusValue);
            Assert.Equal(Constants.EquipmentParts.Armor, ItemTableInfo.GetItemInfo(102040001).EquipParts);
            Assert.Equal(2, ItemTableInfo.GetItemInfo(102010002).GradeInt);
            Assert.Equal(1, bow.GetRank.RankValue);
            // The evolution list for 101010001 starts with that code itself and goes on to the
            // next one.
            Assert.Equal(new List<int> { 101010001, 101010002 }, SingletonBase<ItemManager>.Instance.GetEvolutionCodeList(101010001, true));
        }

        [Fact]
        public void StackableItemsPileUpAndEquipmentDoesNot()
        {
            LoadTables();
            SingletonBase<ItemManager>.ReleaseInstance();
            ItemManager manager = SingletonBase<ItemManager>.Instance;
            int seq = 7;

            // Stacks of 3 and then 4 of the same item code, added under InventoryCategory.None,
            // end up as one stack in the Normal list.
            manager.AddItem(seq, new ItemBase(1, 1, "a", 110720001, 3), InventoryCategory.None);
            manager.AddItem(seq, new ItemBase(2, 2, "b", 110720001, 4), InventoryCategory.None);
            // Equipment with the same code is not piled up: the two items stay as two entries in
            // the Equip list.
            manager.AddItem(seq, new EquipmentItem(3, 3, "c", 101010001, 1), InventoryCategory.Equip);
            manager.AddItem(seq, new EquipmentItem(4, 4, "d", 101010001, 1), InventoryCategory.Equip);

            // The two stacks are summed, 3 + 4 = 7, and the stack keeps the serial code of the
            // first item added, "a".
            Assert.Equal(7, manager.GetInvenItemCount(seq, 110720001));
            Assert.Single(manager.GetItemList(InventoryCategory.Normal, seq));
            Assert.Equal(2, manager.GetItemList(InventoryCategory.Equip, seq).Count);
            Assert.Equal("a", manager.FindItem(seq, 110720001)._ItemSerialCode);

            // Only items added under CharacterEquip count as worn. So the helmet is found and the
            // weapon, added to Equip, is not.
            manager.AddItem(seq, new EquipmentItem(5, 5, "e", 101030001, 1), InventoryCategory.CharacterEquip);
            Assert.Equal("e", manager.GetCharacterEquipItem(seq, Constants.EquipmentParts.Helmet)._ItemSerialCode);
            Assert.Null(manager.GetCharacterEquipItem(seq, Constants.EquipmentParts.Weapon));
        }

        [Fact]
        public void EquippedSkillsComeInSlotOrderAndOnlyTheHerosStay()
        {
            UnityEngine.EngineLoop.Reset();
            SingletonBase<CharacterSkillManager>.ReleaseInstance();
            CharacterSkillManager manager = SingletonBase<CharacterSkillManager>.Instance;
            // The hero's sequence number comes from CharacterManager, and RemoveNonHeroSkillAll
            // uses it to decide which skills stay.
            int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
            int otherSeq = heroSeq + 100;
            Dictionary<int, CharacterSkill> skills = new Dictionary<int, CharacterSkill>
            {
                { 1, new CharacterSkill(1, 320000011, 1, 3, true) },
                { 2, new CharacterSkill(2, 320000012, 1, 1, true) },
                { 3, new CharacterSkill(3, 320000013, 1, 0, false) },
            };
            manager.SetSkillList(heroSeq, skills);
            manager.AddSkill(otherSeq, new CharacterSkill(9, 320000019, 1, 1, true));

            // Equipped skills are sorted by the fourth constructor argument, 1 before 3. Skill 3,
            // not equipped, is left out.
            Assert.Equal(new List<int> { 320000012, 320000011 }, manager.GetEquipSkillCodeList(heroSeq));

            // Only skills of other characters are removed; the hero keeps all three, equipped or
            // not.
            manager.RemoveNonHeroSkillAll();
            Assert.Empty(manager.GetSkillList(otherSeq));
            Assert.Equal(3, manager.GetSkillList(heroSeq).Count);
        }

        [Fact]
        public void StageAndAreaTablesReadTheRowAndColumnOfTheCode()
        {
            LoadTables();
            Assert.Equal(600110001, Constants.StageTable.GetArea(610010002));
            Assert.Equal(611010001, Constants.StageTable.GetNextStageCode2(610010001));
            Assert.Equal(3, Constants.StageTable.GetNeedCharacterLevel(610010003));
            Assert.True(Constants.StageTable.IsHardModeCode(612010001));
            Assert.False(Constants.StageTable.IsHardModeCode(611010001));
            Assert.Equal(3, Constants.AreaTable.GetStageCount(600120001));
            Assert.Equal(6, Constants.AreaTable.GetMissionRewardBoxCount(600110001, 2));
            // An area code with no row in the loaded table gives NotFoundData instead of throwing.
            Assert.Equal(Constants.AreaTable.NotFoundData, Constants.AreaTable.GetStageCount(600990001));
        }

        [Fact]
        public void AreaRewardBoxOpensWithClearedMissionsAndStaysTakenOnceTaken()
        {
            LoadTables();
            StageMissionManager manager = SingletonGameObjectBase<StageMissionManager>.Instance;
            // The three boxes below show the three reward states: already taken, open to take, and
            // locked.
            manager.UpdateChapterReward(new AreaInfo(600110001, 6, 1, 0, 0));

            List<MissionRewardData> boxes = manager.GetRewardData(600110001);
            Assert.Equal(StageMission.Reward.eState.Rewarded, boxes[0].GetState());
            Assert.Equal(StageMission.Reward.eState.UnLock, boxes[1].GetState());
            Assert.Equal(StageMission.Reward.eState.Lock, boxes[2].GetState());
        }

        [Fact]
        public void StageMissionsTakeTheClearsTheServerKeepsAndMarkOnlyNewOnes()
        {
            LoadTables();
            StageMissionManager manager = SingletonGameObjectBase<StageMissionManager>.Instance;
            // InitMyMission clears missions kept by an earlier test, so the first update counts
            // every clear as new.
            manager.InitMyMission();
            StageInfo info = new StageInfo(610010001, 1, 0);
            info.SetStageAchieves(new int[] { 1, 0, 1 });
            manager.UpdateStageMission(info);
            List<StageMissionData> missions = manager.GetStageMissionData(610010001);
            Assert.Equal(3, missions.Count);
            // With achieves {1, 0, 1}, missions 0 and 2 are cleared and newly cleared, and mission
            // 1 is not.
            Assert.True(missions[0].IsClear() && missions[0].IsNewClear());
            Assert.False(missions[1].IsClear());
            Assert.False(manager.IsAllClearMission(610010001));

            info.SetStageAchieves(new int[] { 1, 1, 1 });
            manager.UpdateStageMission(info);
            missions = manager.GetStageMissionData(610010001);
            // A clear that was already known is no longer new. Only mission 1, cleared by this
            // update, is marked new.
            Assert.False(missions[0].IsNewClear());
            Assert.True(missions[1].IsNewClear());
            Assert.True(manager.IsAllClearMission(610010001));
            // A stage row with fewer mission columns has fewer missions.
            Assert.Equal(2, manager.GetStageMissionData(610010002).Count);
        }

        [Fact]
        public void RewardedQuestCountsAsCompletedAndMakesNoQuest()
        {
            UnityEngine.EngineLoop.Reset();
            QuestManager manager = SingletonGameObjectBase<QuestManager>.Instance;
            // The singleton keeps quests between tests, so they are cleared first.
            manager.AllDelQuest();
            System.Collections.ArrayList quests = new System.Collections.ArrayList
            {
                new Dictionary<string, object> { { "idx", 1 }, { "quest_code", 501111001 }, { "reward", 1 } },
            };
            // A record with reward 1 is kept as a completed quest code and creates no active
            // quest, so no first tutorial exists.
            manager.ReceiveInformQuests(QuestManager.TutorialManageType, quests);

            Assert.True(manager.IsExistCompletedQuestCode(501111001));
            Assert.False(manager.IsExistFirstTutorial());
            manager.AllDelQuest();
            // AllDelQuest clears the completed codes too, not only active quests.
            Assert.False(manager.IsExistCompletedQuestCode(501111001));
        }

        [Fact]
        public void FreeDrawComesBackAfterItsCoolTimeWhileDrawsAreLeftToday()
        {
            LoadTables();
            SingletonBase<InGamePurchaseManager>.ReleaseInstance();
            InGamePurchaseManager manager = SingletonBase<InGamePurchaseManager>.Instance;
            // Use times are Unix seconds counted back from now, placing the last use 601 or 30
            // seconds ago.
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            System.Collections.ArrayList records = new System.Collections.ArrayList
            {
                new Dictionary<string, object> { { "shop_code", 251010101 }, { "use_time", now - 601 }, { "daily_count", 2 } },
            };
            // A use 601 seconds ago with 2 draws today leaves the free draw ready.
            manager.SetGachaTicketInfos(records);
            Assert.True(manager.IsUseAbleFreeTicket());
            Assert.Equal(2, manager.GetUseDailyCount(251010101));
            // A shop code with no record gives -1 rather than 0.
            Assert.Equal(-1, manager.GetUseDailyCount(251010202));

            // A use only 30 seconds ago is still inside the cool time, so no free draw.
            records[0] = new Dictionary<string, object> { { "shop_code", 251010101 }, { "use_time", now - 30 }, { "daily_count", 2 } };
            manager.SetGachaTicketInfos(records);
            Assert.False(manager.IsUseAbleFreeTicket());

            // The cool time has passed, but with 3 draws today the daily allowance is used up.
            records[0] = new Dictionary<string, object> { { "shop_code", 251010101 }, { "use_time", now - 601 }, { "daily_count", 3 } };
            manager.SetGachaTicketInfos(records);
            Assert.False(manager.IsUseAbleFreeTicket());
        }

        [Fact]
        public void ChatKeepsTheLastLinesOfATabAndMarksAWhisperNotSeen()
        {
            LoadTables();
            ChatManager chat = SingletonGameObjectBase<ChatManager>.Instance;
            // The current tab is World, so the whisper below arrives on a tab not on screen.
            chat._CurTab = Chat.ChatTab.WorldChat;
            for (int i = 0; i < Chat.ChatConstants.LogMaxSize + 5; i++)
            {
                chat.InsertMessage(Chat.ChatTab.Square, ChatInfo.CreateInfo("a", "line" + i, Chat.MessageType.Square));
            }
            List<ChatInfo> lines = chat._ChatLogList.GetInfoList(Chat.ChatTab.Square);
            Assert.Equal(Chat.ChatConstants.LogMaxSize, lines.Count);
            // LogMaxSize + 5 lines were added, so the 5 oldest are dropped and "line5" is the
            // oldest line kept.
            Assert.Equal("line5", lines[0]._Message);

            Assert.False(chat._IsNewSecret);
            // A whisper sets the not-seen flag and is stored in the Secret tab under the sender's
            // name.
            chat.ReceivedSecret("b", "hi");
            Assert.True(chat._IsNewSecret);
            Assert.Equal("b", chat._ChatLogList.GetInfoList(Chat.ChatTab.Secret)[0]._Name);

            // Entering another scene than the square drops the square's lines.
            chat.Enter(SceneType.MyVillage);
            // The Square tab's list is removed completely, giving null rather than an empty list.
            Assert.Null(chat._ChatLogList.GetInfoList(Chat.ChatTab.Square));
        }

        [Fact]
        public void SummonMileageBuysTheBoxesItReaches()
        {
            LoadTables();
            SingletonBase<InGamePurchaseManager>.ReleaseInstance();
            InGamePurchaseManager manager = SingletonBase<InGamePurchaseManager>.Instance;
            // The mileage of 250 reaches box 0 but not box 1, with 500 as the maximum.
            manager.SetSumonMileage(250);
            Assert.Equal(500, manager.GetMaxSumonMileage());
            Assert.Equal(251010202, manager.GetSumonMileageBoxCode(0));
            Assert.Equal(2, manager.GetSumonMileageBoxCount(0));
            Assert.True(manager.IsUseAbleSumonMileageBox(0));
            Assert.False(manager.IsUseAbleSumonMileageBox(1));
        }
    }
}
