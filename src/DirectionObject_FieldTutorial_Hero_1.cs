/*
 * Stages a two-step tutorial scene for the owner. InitState registers Direction_1 and Direction_2
 * under Direction1 and Direction2, and ClearState removes them when the base class ends the
 * direction. Direction_1 mutes the owner, plays die_001 and reshapes its shadow. Direction_2 loads
 * an asset bundle, then unmutes, plays standup_001 with a particle tied to the Bip001 bone, and
 * ends the direction once that animation stops.
 */
using OBTARIX;
using UnityEngine;

public class DirectionObject_FieldTutorial_Hero_1 : DirectionObject_Base
{
	protected override void InitState()
	{
		DirectionObject_FieldTutorial_Hero_1.Direction_1 state = new DirectionObject_FieldTutorial_Hero_1.Direction_1(this);
		this._owner._StateMachine.AddState(Constants.ObjectState.Direction1, state);
		DirectionObject_FieldTutorial_Hero_1.Direction_2 state2 = new DirectionObject_FieldTutorial_Hero_1.Direction_2(this);
		this._owner._StateMachine.AddState(Constants.ObjectState.Direction2, state2);
	}

	protected override void ClearState()
	{
		this._owner._StateMachine.RemoveState(Constants.ObjectState.Direction1);
		this._owner._StateMachine.RemoveState(Constants.ObjectState.Direction2);
	}

	public class Direction_1 : DirectionObject_Base.DirectionBase
	{
		public Direction_1(DirectionObject_Base questDirection) : base(questDirection)
		{
		}

		public override void Enter()
		{
			this._owner._ObjectAudioController.SetMute(true);
			this._owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.ToString(), 2f, WrapMode.Once, false);
			// Enter lifts the shadow by 0.01 and stretches it to z 0.03; Leave puts back a zero
			// offset and z 0.013.
			this._owner._Shadow.transform.localPosition = new Vector3(0f, 0f, 0.01f);
			this._owner._Shadow.transform.localScale = new Vector3(0.013f, 1f, 0.03f);
		}

		public override void Update()
		{
		}

		public override void Leave()
		{
			this._owner._Shadow.transform.localPosition = new Vector3(0f, 0f, 0f);
			this._owner._Shadow.transform.localScale = new Vector3(0.013f, 1f, 0.013f);
		}
	}

	public class Direction_2 : DirectionObject_Base.DirectionBase
	{
		private bool _loaded;

		public Direction_2(DirectionObject_Base questDirection) : base(questDirection)
		{
		}

		public override void Enter()
		{
			int pathKey = 550109;
			// Cleared on each Enter so Update cannot end the scene before this entry's bundle has
			// loaded.
			this._loaded = false;
			SingletonGameObjectBase<Assets>.Instance.AddPlayerAsset(pathKey);
			// The standup and the particle wait for the bundle. Until it loads no animation plays,
			// so Update waits for it before ending the scene.
			SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, delegate()
			{
				if (this != null)
				{
					this._loaded = true;
					this._owner._ObjectAudioController.SetMute(false);
					this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.standup_001), 1f, WrapMode.Once, false);
					Transform transform = GameUtil.FindTransformByName(this._owner.transform, "Bip001");
					// The particle spawns 0.005 below the Bip001 bone with no rotation.
					SimpleParticle simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(pathKey, "AssetBundleCacheAutoDelete", new Vector3?(transform.transform.position + new Vector3(0f, -0.005f, 0f)), new Quaternion?(Quaternion.identity), null, null);
					simpleParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
					TraceObject traceObject = simpleParticle._RootObject.GetComponent<TraceObject>();
					if (traceObject == null)
					{
						traceObject = simpleParticle._RootObject.AddComponent<TraceObject>();
					}
					if (traceObject != null)
					{
						// Hands TraceObject the bone and the particle's current offset from it,
						// which starts at about 0.005 downward.
						traceObject.SetOffset(transform, simpleParticle.transform.position - transform.position, null);
					}
				}
			});
		}

		public override void Update()
		{
			// Once the standup has finished, EndDirection takes the owner back to ActorIdle and
			// removes both tutorial states.
			if (this._loaded && !this._owner._AnimationController._IsPlaying)
			{
				this._questDirection.EndDirection();
			}
		}

		public override bool OnMessage(object sender, BaseEvent evt)
		{
			bool result = false;
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.StartAni:
			{
				// On StartAni, an archer owner shows its attached arrow and the message counts as
				// handled; any other event type or owner falls through to the base state's
				// OnMessage.
				ArcherBase archerBase = this._owner as ArcherBase;
				if (archerBase != null)
				{
					archerBase._AttachedArrow.SetActive(true);
					result = true;
				}
				break;
			}
			}
			if (result)
			{
				return result;
			}
			return base.OnMessage(sender, evt);
		}
	}
}
