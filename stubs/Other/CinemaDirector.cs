// Stand-in for the Cinema Director base classes (CinemaDirector.TimelineItem, CinemaActorEvent,
// CinemaActorAction, CutsceneItemAttribute, CutsceneItemGenre): the members the game's events
// override and read. No cutscene player drives them here; the host or a test calls them.
using System;
using UnityEngine;

namespace CinemaDirector
{
	public enum CutsceneItemGenre { ActorItem, MecanimItem }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CutsceneItemAttribute : Attribute
	{
		public CutsceneItemAttribute(string category, string label, CutsceneItemGenre genre) { }
	}

	public abstract class TimelineItem : MonoBehaviour { }

	public abstract class CinemaActorEvent : TimelineItem
	{
		public abstract void Trigger(GameObject actor);
		public virtual void Reverse(GameObject actor) { }
	}

	public abstract class CinemaActorAction : TimelineItem
	{
		public float Duration;
		public abstract void Trigger(GameObject actor);
		public virtual void UpdateTime(GameObject actor, float runningTime, float deltaTime) { }
		public virtual void End(GameObject actor) { }
	}
}
