using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Cross-fades the named legacy clip. TargetWeight is passed as CrossFade's fade length in
	/// seconds.
	/// </summary>
	[CutsceneItem("Animation", "Cross Fade Animation", CutsceneItemGenre.ActorItem)]
	public class CrossFadeAnimationEvent : CinemaActorEvent
	{
		//The animation name
		public string Animation = string.Empty;
		
		//The weight to fade to
		public float TargetWeight = 1.0f;
		
		//The play mode
		public PlayMode PlayMode;
		
		//Overloaded Trigger function.
		public override void Trigger(GameObject actor)
		{
			//Verify we have a valid actor
			if (actor != null)
			{
				//Verify actor has an animation component
				var comp = actor.GetComponent<Animation>();
				// Actors without a legacy Animation component are ignored.
				if (!comp) return;
				
				comp.CrossFade(Animation, TargetWeight, PlayMode);
			}
		}

		/// <summary>
		/// Empty, so scrubbing backwards does not undo the fade.
		/// </summary>
		public override void Reverse(GameObject actor)
		{
		}
	}

	/// <summary>
	/// Poses the actor at Time seconds into the clip without leaving the clip playing.
	/// </summary>
	[CutsceneItem("Animation", "Sample Animation", CutsceneItemGenre.ActorItem)]
	public class SampleAnimationEvent : CinemaActorEvent
	{
		//The animation name
		public string Animation = string.Empty;
		
		//The time to set the animation
		public float Time = 0f;
		
		//Overloaded Trigger function.
		public override void Trigger(GameObject actor)
		{
			//Verify we have a valid actor
			if (actor != null) 
			{
				//Verify actor has an animation component
				var comp = actor.GetComponent<Animation>();
				if (!comp) return;
				
				// The Animation name must match a clip on the component, because the indexer
				// returns null for unknown names.
				comp[Animation].time = this.Time;
				// Sample only applies enabled states. Disabling the state afterwards keeps it from
				// advancing by itself.
				comp[Animation].enabled = true;
				comp.Sample();
				comp[Animation].enabled = false;
			}
		}

		public override void Reverse(GameObject actor)
		{
		}
	}

	/// <summary>
	/// Sets the named clip's time back to 0 without stopping it.
	/// </summary>
	[CutsceneItem("Animation", "Rewind Animation", CutsceneItemGenre.ActorItem)]
	public class RewindAnimationEvent : CinemaActorEvent
	{
		//The animation name
		public string Animation = string.Empty;
		
		//Overloaded Trigger function.
		public override void Trigger(GameObject actor)
		{
			//Verify we have a valid actor
			if (actor != null)
			{
				//Verify actor has an animation component
				var comp = actor.GetComponent<Animation>();
				if (!comp) return;
				
				comp.Rewind(Animation);
			}
		}

		public override void Reverse(GameObject actor)
		{
		}
	}

	/// <summary>
	/// Stops only the named clip.
	/// </summary>
	[CutsceneItem("Animation", "Stop Animation", CutsceneItemGenre.ActorItem)]
	public class StopAnimationEvent : CinemaActorEvent
	{
		//The animation name
		public string Animation = string.Empty;
		
		//Overloaded Trigger function.
		public override void Trigger(GameObject actor)
		{
			//Verify we have a valid actor
			if (actor != null)
			{
				//Verify actor has an animation component
				var comp = actor.GetComponent<Animation>();
				if (!comp) return;
				
				comp.Stop(Animation);
			}
		}

		public override void Reverse(GameObject actor)
		{
		}
	}

	/// <summary>
	/// Drives a clip from cutscene time instead of letting it run freely.
	/// </summary>
	[CutsceneItem("Animation", "Play Animation", CutsceneItemGenre.ActorItem)]
	public class PlayAnimationEvent : CinemaActorAction
	{
		public AnimationClip animationClip;
		
		/// <summary>
		/// Animation Wrapmode for the animation
		/// </summary>
		public WrapMode wrapMode;

		/// <summary>
		/// For non-looping modes, the item length follows the clip, so a 2.5 s clip makes a 2.5 s
		/// item. Looping keeps the length set in the timeline.
		/// </summary>
		public void Update() 
		{
			//Set the duration to the duration of the animation
			if( wrapMode != WrapMode.Loop && animationClip )
				Duration = animationClip.length;
		}

		/// <summary>
		/// Only sets wrapMode here. Playback starts in UpdateTime.
		/// </summary>
		public override void Trigger(GameObject Actor)
		{
			Animation comp = Actor.GetComponent<Animation>();
			if( animationClip != null && comp ) {
				//Playing a wrap mode default adds the animaiton, we don't do that as we want manual control over fading, etc.
				comp.wrapMode = wrapMode;
			}
		}

		public override void UpdateTime( GameObject Actor, float runningTime, float deltaTime )
		{
			Animation comp = Actor.GetComponent<Animation>();
			if( !comp || animationClip == null )
				return;
			
			//Add the animation clip if needed
			if( comp[animationClip.name] == null )
			{
				// Added under the clip's own name the first time, so later lookups by name find
				// it.
				comp.AddClip(animationClip, animationClip.name);
			}

			AnimationState state = comp[animationClip.name];
			
			//Need to start playing the clip if it isn't already
			if( comp.IsPlaying(animationClip.name) == false )
			{
				comp.wrapMode = wrapMode;
				// Play starts the clip once. Its time is overwritten on every update after that.
				comp.Play(animationClip.name);
			}
			
			// Running time becomes clip time directly, so 1.2 s into the item samples 1.2 s into
			// the clip.
			state.time = runningTime;
			state.enabled = true;
			comp.Sample();
			// Disabled after sampling so the clip does not advance on its own between updates.
			state.enabled = false;
		}

		public override void End( GameObject Actor )
		{
			Animation comp = Actor.GetComponent<Animation>();

			// Stops every clip on the actor, not only this one.
			if( comp )
				comp.Stop();
		}
	}

}

namespace CinemaDirector
{
    [CutsceneItem("Animator", "Set IK Position", CutsceneItemGenre.ActorItem)]
    public class SetIKPositionAnimatorEvent : CinemaActorEvent
    {
        public AvatarIKGoal Goal;
        public Vector3 GoalPosition;

        public override void Trigger(GameObject actor)
        {
            Animator animator = actor.GetComponent<Animator>();
            // Actors without an Animator are skipped.
            if (animator == null)
                return;

            animator.SetIKPosition(Goal, GoalPosition);
        }
    }

    /// <summary>
    /// Value is a 0 to 1 weight. 0 keeps the animated pose and 1 moves fully to the goal.
    /// </summary>
    [CutsceneItem("Animator", "Set IK Position Weight", CutsceneItemGenre.ActorItem)]
    public class SetIKPositionWeightAnimatorEvent : CinemaActorEvent
    {
        public AvatarIKGoal Goal;
        public float Value;

        public override void Trigger(GameObject actor)
        {
            Animator animator = actor.GetComponent<Animator>();
            if (animator == null)
                return;

            animator.SetIKPositionWeight(Goal, Value);
        }
    }

    [CutsceneItem("Animator", "Set IK Rotation", CutsceneItemGenre.ActorItem)]
    public class SetIKRotationAnimatorEvent : CinemaActorEvent
    {
        public AvatarIKGoal Goal;
        public Quaternion GoalRotation;

        public override void Trigger(GameObject actor)
        {
            Animator animator = actor.GetComponent<Animator>();
            if (animator == null)
                return;

            animator.SetIKRotation(Goal, GoalRotation);
        }
    }


    /// <summary>
    /// Value is a 0 to 1 weight. 0 keeps the animated rotation and 1 uses the goal rotation.
    /// </summary>
    [CutsceneItem("Animator", "Set IK Rotation Weight", CutsceneItemGenre.ActorItem)]
    public class SetIKRotationWeightAnimatorEvent : CinemaActorEvent
    {
        public AvatarIKGoal Goal;
        public float Value;

        public override void Trigger(GameObject actor)
        {
            Animator animator = actor.GetComponent<Animator>();
            if (animator == null)
                return;

            animator.SetIKRotationWeight(Goal, Value);
        }
    }


    [CutsceneItem("Animator", "Match Target", CutsceneItemGenre.MecanimItem)]
    public class MatchTargetEvent : CinemaActorEvent
    {
        public GameObject target;
        public AvatarTarget avatarTarget;
        public float startTime, targetTime;

        public override void Trigger(GameObject actor)
        {
            Animator animator = actor.GetComponent<Animator>();
            if (animator == null)
                return;

            // Position gets full weight and rotation gets weight 0, so only the target position is
            // matched.
            MatchTargetWeightMask mask = new MatchTargetWeightMask(Vector3.one, 0.0f);
            // startTime and targetTime are normalized times in the current state, for example 0.2
            // and 0.6.
            animator.MatchTarget(target.transform.position, target.transform.rotation, avatarTarget, mask, startTime, targetTime);
        }
    }
}
