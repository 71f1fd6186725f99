/*
 * These tests tap the intro login button through SimulateTap and run frames so the SDK login can
 * answer. They check what the login callback receives.
 */
using System;
using NtUniSdk.Unity3d;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EzGuiTests
    {
        /// <summary>
        /// SDK_USER is used when it is set and not empty; otherwise the user is "testuser". The
        /// login is expected to report this user as the uin.
        /// </summary>
        private static string SdkUser()
        {
            string user = Environment.GetEnvironmentVariable("SDK_USER");
            return string.IsNullOrEmpty(user) ? "testuser" : user;
        }

        [Fact]
        public void TappingTheIntroLoginButtonSignsInWithTheSdkUser()
        {
            EngineLoop.Reset();
            SingletonGameObjectBase<SdkU3dCallbackMessage>.Instance.Init(null, null, null);
            UIIntroMain intro = UIIntroMain.Create();
            int code = -1;
            string uin = null;
            string session = null;
            intro.SetBtnLoginActive(true, (c, msg, u, s) => { code = c; uin = u; session = s; });

            Assert.True(intro.transform.Find("_btnLogin").GetComponent<UIButton>().SimulateTap());
            // The answer comes back through the SDK callback message object, so frames must run
            // before the callback fires.
            EngineLoop.RunFrames(2);

            Assert.Equal(0, code);
            Assert.Equal(SdkUser(), uin);
            Assert.False(string.IsNullOrEmpty(session));
        }

        [Fact]
        public void AHiddenLoginButtonIgnoresTheTap()
        {
            EngineLoop.Reset();
            SingletonGameObjectBase<SdkU3dCallbackMessage>.Instance.Init(null, null, null);
            UIIntroMain intro = UIIntroMain.Create();
            bool called = false;
            intro.SetBtnLoginActive(false, (c, msg, u, s) => called = true);

            // SimulateTap returns false for an inactive button, and the callback never runs.
            Assert.False(intro.transform.Find("_btnLogin").GetComponent<UIButton>().SimulateTap());
            EngineLoop.RunFrames(2);

            Assert.False(called);
        }
    }
}
