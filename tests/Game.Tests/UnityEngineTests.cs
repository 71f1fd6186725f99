using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UnityEngineTests
    {
        [Fact]
        public void TriggerBoxLivesItsFramesThenIsDestroyedAndSeenAsNull()
        {
            EngineLoop.Reset();
            GameObject owner = new GameObject("owner");
            ColliderSizeController.Create(owner, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 4f), 1);
            GameObject box = owner.transform.Find("CheckCollider").gameObject;

            EngineLoop.Frame();
            Assert.True(box != null);
            Assert.Equal(new Vector3(0f, 0f, -2f), box.transform.position);

            EngineLoop.Frame();
            Assert.True(box == null);
            Assert.False(box);
            Assert.Equal(0, owner.transform.childCount);
            Assert.True(owner.GetComponent<ColliderSizeController>() == null);
        }

        [Fact]
        public void TilingCoroutineWaitsItsSecondsBetweenFrames()
        {
            EngineLoop.Reset();
            Type tiling = typeof(ColliderSizeController).Assembly.GetType("AnimateTiledTexture");
            GameObject go = new GameObject("tiles");
            Material shared = go.AddComponent<MeshRenderer>().sharedMaterial;
            go.AddComponent(tiling);

            EngineLoop.Frame();
            Assert.Equal(new Vector2(0.5f, 0f), shared.GetTextureOffset("_MainTex"));
            Assert.Equal(new Vector2(0.5f, 0.5f), shared.GetTextureScale("_MainTex"));

            EngineLoop.RunFrames(2);
            Assert.Equal(new Vector2(0.5f, 0f), shared.GetTextureOffset("_MainTex"));

            EngineLoop.RunFrames(2);
            Assert.Equal(new Vector2(0f, 0.5f), shared.GetTextureOffset("_MainTex"));
        }
    }
}
