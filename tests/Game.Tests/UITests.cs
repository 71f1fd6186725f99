using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Screens are opened through their own Create as the program opens them; their prefabs come
    /// from data/prefabs through ResourceManager and the engine stand-in.
    /// </summary>
    public class UITests
    {
        private readonly List<string> _errors = new List<string>();

        public UITests()
        {
            EngineLoop.Reset();
            Application.RegisterLogCallback(delegate(string condition, string stackTrace, LogType type)
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    _errors.Add(condition);
                }
            });
            // The start builds the UI manager (and EZ GUI's UIManager with it) before any screen.
            UIControlManager manager = SingletonGameObjectBase<UIControlManager>.Instance;
        }

        /// <summary>
        /// Each lookup a screen's SetChild makes must find its child and component in the prefab;
        /// a missing one logs a FindChildComponent error (and mostly a null dereference next).
        /// </summary>
        [Fact]
        public void StartPathScreensFindEveryChildTheyWire()
        {
            // The sign-in part hands over the server list before the picker opens.
            SingletonBase<ServerListManager>.Instance.SetServerList(new List<ServerInfo> { new ServerInfo { server_id = 1, display_name = "Server 1", is_recommend = 1 } });
            UIServerList.Create(null);
            UICharacterNameCheck.Create(1);
            UIEquipAlchemy.Create();
            UIBuildingEntrance.Create();
            UINotice.Create(false);
            EngineLoop.Frame();

            Assert.DoesNotContain(_errors, e => e.StartsWith("FindChildComponent"));
            Assert.True(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIServerList.GetDefaultName()));
            Assert.True(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICharacterNameCheck.GetDefaultName()));
        }

        /// <summary>
        /// Two back-step screens: the back key closes the top one only, and the one below shows
        /// again and stays registered.
        /// </summary>
        [Fact]
        public void BackKeyClosesTheTopBackStepScreenAndShowsTheOneBelow()
        {
            UIControlManager manager = SingletonGameObjectBase<UIControlManager>.Instance;
            UIEquipAlchemy below = UIEquipAlchemy.Create();
            UIRaidList top = UIRaidList.Create();
            EngineLoop.Frame();

            Assert.False(below.gameObject.activeSelf);
            Assert.True(top.gameObject.activeSelf);

            manager.InputBack();
            EngineLoop.Frame();

            Assert.False(manager.IsExistUIContainer(UIRaidList.GetDefaultName()));
            Assert.True(manager.IsExistUIContainer(UIEquipAlchemy.GetDefaultName()));
            Assert.True(below.gameObject.activeSelf);
            Assert.True(manager.IsExistBackStepUI(UIEquipAlchemy.GetDefaultName()));

            manager.InputBack();
            EngineLoop.Frame();

            Assert.False(manager.IsExistUIContainer(UIEquipAlchemy.GetDefaultName()));
            Assert.False(manager.IsShowBackStepUI());
        }

        /// <summary>
        /// Destroying a screen below the top takes it off the stack without showing it or hiding
        /// the top one.
        /// </summary>
        [Fact]
        public void DestroyingAScreenBelowLeavesTheTopOneShown()
        {
            UIControlManager manager = SingletonGameObjectBase<UIControlManager>.Instance;
            UIEquipAlchemy below = UIEquipAlchemy.Create();
            UIRaidList top = UIRaidList.Create();

            manager.DestroyUIContainer(UIEquipAlchemy.GetDefaultName());
            EngineLoop.Frame();

            Assert.True(top.gameObject.activeSelf);
            Assert.False(manager.IsExistBackStepUI(UIEquipAlchemy.GetDefaultName()));
            Assert.True(manager.IsExistBackStepUI(UIRaidList.GetDefaultName()));
        }
    }
}
