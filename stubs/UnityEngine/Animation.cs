// Stand-in for Unity's Animator (Mecanim) and legacy Animation: parameters, layer weights, IK
// goals, look-at and MatchTarget are stored; bones come from the host-mapped Avatar. No clips are
// played, so root-motion deltas stay zero and each animator update puts the bones back in the
// pose they had when mapped, as a clip would pose them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HumanBodyBones
	{
		/// <summary>
		/// Only these bones exist here, with the same numbers as in Unity, whose enum also names
		/// the upper and lower limbs, toes, fingers and other bones.
		/// </summary>
		Hips = 0, LeftFoot = 5, RightFoot = 6, Spine = 7, Chest = 8, Neck = 9, Head = 10,
		LeftShoulder = 11, RightShoulder = 12, LeftHand = 17, RightHand = 18
	}

	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
	public enum AvatarTarget { Root = 0, Body = 1, LeftFoot = 2, RightFoot = 3, LeftHand = 4, RightHand = 5 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct MatchTargetWeightMask
	{
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
		{
			this.positionXYZWeight = positionXYZWeight;
			this.rotationWeight = rotationWeight;
		}
		public Vector3 positionXYZWeight { get; }
		public float rotationWeight { get; }
	}

	/// <summary>A humanoid avatar maps each HumanBodyBones member to the descendant of that name (any case).</summary>
	public class Avatar : Object
	{
		public bool isHuman { get; set; }
	}

	public class Animator : Behaviour
	{
		public Avatar avatar;
		public bool applyRootMotion;
		public AnimatorUpdateMode updateMode;
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] readonly Dictionary<int, float> layers = new Dictionary<int, float>();
		[NonSerialized] readonly Dictionary<AvatarIKGoal, (Vector3 position, float positionWeight, Quaternion rotation, float rotationWeight)> goals =
			new Dictionary<AvatarIKGoal, (Vector3, float, Quaternion, float)>();
		[NonSerialized] Dictionary<HumanBodyBones, (Transform bone, Vector3 position, Quaternion rotation)> bones;

		public Vector3 deltaPosition => Vector3.zero;
		public Quaternion deltaRotation => Quaternion.identity;
		public Vector3 lookAtPosition { get; private set; }
		public float lookAtWeight { get; private set; }
		public bool isMatchingTarget { get; private set; }
		public (Vector3 position, Quaternion rotation, AvatarTarget target, MatchTargetWeightMask mask, float start, float end) matchTarget { get; private set; }

		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		/// <summary>
		/// A trigger here stays set until SetBool or SetTrigger overwrites it, since nothing
		/// consumes it; in Unity a transition that uses a trigger resets it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;

		public float GetLayerWeight(int layerIndex) => layers.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1 : 0;
		public void SetLayerWeight(int layerIndex, float weight) => layers[layerIndex] = weight;

		(Vector3 position, float positionWeight, Quaternion rotation, float rotationWeight) Goal(AvatarIKGoal g) =>
			goals.TryGetValue(g, out var v) ? v : (Vector3.zero, 0, Quaternion.identity, 0);

		public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { var g = Goal(goal); g.position = position; goals[goal] = g; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { var g = Goal(goal); g.positionWeight = value; goals[goal] = g; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { var g = Goal(goal); g.rotation = rotation; goals[goal] = g; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { var g = Goal(goal); g.rotationWeight = value; goals[goal] = g; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) => Goal(goal).position;
		public float GetIKPositionWeight(AvatarIKGoal goal) => Goal(goal).positionWeight;
		public Quaternion GetIKRotation(AvatarIKGoal goal) => Goal(goal).rotation;
		public float GetIKRotationWeight(AvatarIKGoal goal) => Goal(goal).rotationWeight;

		public void SetLookAtPosition(Vector3 position) => lookAtPosition = position;
		public void SetLookAtWeight(float weight) => lookAtWeight = weight;

		public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
		{
			// isMatchingTarget stays true from here on; in Unity it turns false again once the
			// match ends or is interrupted.
			isMatchingTarget = true;
			matchTarget = (matchPosition, matchRotation, targetBodyPart, weightMask, startNormalizedTime, targetNormalizedTime);
		}

		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			MapBones();
			return bones.TryGetValue(humanBoneId, out var b) ? b.bone : null;
		}

		void MapBones()
		{
			if (bones != null) return;
			bones = new Dictionary<HumanBodyBones, (Transform, Vector3, Quaternion)>();
			if (avatar == null || !avatar.isHuman) return;
			foreach (Transform t in GetComponentsInChildren<Transform>())
				if (t != transform && Enum.TryParse(t.name, true, out HumanBodyBones id) && !bones.ContainsKey(id))
					bones[id] = (t, t.localPosition, t.localRotation);
		}

		internal void ResetBones()
		{
			MapBones();
			foreach (var b in bones.Values)
				if (b.bone) {
					b.bone.localPosition = b.position;
					b.bone.localRotation = b.rotation;
				}
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal bool playing;
		public AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
		public string name { get; }
		public AnimationClip clip { get; }
		public float time { get; set; }
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState(newName, clip);

		public bool IsPlaying(string name) => this[name]?.playing == true;

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState other in states.Values)
				if (other != s) Stop(other.name);
			if (!s.playing) s.time = 0;
			s.playing = s.enabled = true;
			return true;
		}

		/// <summary>With no playback the fade is instant: the clip plays and the others stop.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);

		public void Stop()
		{
			foreach (AnimationState s in states.Values) Stop(s.name);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.playing = s.enabled = false;
			s.time = 0;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.time = 0;
		}

		/// <summary>Poses the enabled states at their times; with no clip data there is nothing to move.</summary>
		public void Sample() { }
	}
}
