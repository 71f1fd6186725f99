using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What a job computes through enum members once read under names their enum lacks, now
    /// pointed at the member that means the same.
    /// </summary>
    public class EnumMemberNameTests
    {
        [Fact]
        public void ChatItemLinkCarriesEveryStatusSlotWithThePartsInTheirSlot()
        {
            UnityEngine.EngineLoop.Reset();
            // The downloaded game data bundle, as PackDownLoadManager leaves it.
            System.IO.Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
            System.IO.File.WriteAllText(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "1.dat"), "tables");
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(null);
            EquipmentItem bow = new EquipmentItem(1, 77, "s77", 102010001, 1);

            string link = new ProtocolItemInfo(bow).GetStatusListString();

            // Max was read for Count, ItemKindInfo for PartsNum and Enchant for Forge.
            string[] fields = link.Split('_');
            Assert.Equal((int)ProtocolItemStatus.Count, fields.Length);
            Assert.Equal("77", fields[(int)ProtocolItemStatus.ItemSequence]);
            Assert.Equal("102010001", fields[(int)ProtocolItemStatus.ItemCode]);
            Assert.Equal(((int)Constants.EquipmentParts.Weapon).ToString(), fields[(int)ProtocolItemStatus.PartsNum]);
            Assert.Equal("0", fields[(int)ProtocolItemStatus.Forge]);
            Assert.Equal("1", fields[(int)ProtocolItemStatus.Amount]);

            EquipmentItem back = new ProtocolItemInfo(link).GetItem();
            Assert.Equal(102010001, back._ItemCode);
            Assert.Equal(77, back._ItemSequence);
        }

        [Fact]
        public void RankListWithoutATypeIsTheLeagueListTheServerNumbersOne()
        {
            UnityEngine.EngineLoop.Reset();
            ModeInfoManager manager = SingletonGameObjectBase<ModeInfoManager>.Instance;

            // Level was read for the list a mode falls back to; League is the list the boss
            // raid's League tab asks the server for, type 1.
            Assert.Equal(1, manager.GetModeCurListType(ModeInfoManager.ModeType.None));
            Assert.Equal((int)ModeListType.League, manager.GetModeCurListType(ModeInfoManager.ModeType.AsyncPvp));
        }
    }
}
