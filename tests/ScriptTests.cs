/*
 * Tests smaller game scripts one by one against the host. It covers ads and their interval,
 * screenshots, Russian labels and the exit scene. It also covers face blend shapes, baking skinned
 * meshes, foot placement, the cut-scene fall and delayed spawning. Last come CinemaDirector
 * animation and animator events and light-probe Volume equality. Each test builds only the objects
 * it needs, advances Host.Frames or Host.Run, and then checks Host.Log lines, component state or
 * files. TestExtensions.Also lets a new timeline item be set up and triggered in one expression.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using CinemaDirector;
using SimpleLightProbePlacer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests : GameTest
{
	[Fact]
	public void AdsInitialiseForThePlatformAndShowEachInterval()
	{
		DZADSController ads = Make<DZADSController>("Ads", Vector3.zero);
		// Both ids are set, and the log is expected to show the iosID value on Initialize.
		ads.googlePlayID = "play";
		ads.iosID = "other";
		Host.Set(ads.gameObject.AddComponent<ShowAdsWithInterval>(), "_adsInterval", 2f);
		Host.Frames();
		Assert.Equal(1, Count("Advertisement.Initialize other"));
		// With a 2 s interval, no ad appears at 1.9 s and one appears by 2.1 s. Once IsAdsEnabled
		// is false, a further 2.1 s shows none.
		Host.Run(1.9f);
		Assert.Equal(0, Count("Advertisement.Show rewardedVideo"));
		Host.Run(0.2f);
		Assert.Equal(1, Count("Advertisement.Show rewardedVideo"));
		DZADSController.IsAdsEnabled = false;
		Host.Run(2.1f);
		Assert.Equal(1, Count("Advertisement.Show rewardedVideo"));
	}

	[Fact]
	public void BackslashWritesASupersizedScreenshot()
	{
		string cwd = Directory.GetCurrentDirectory();
		// The screenshot is written to the working directory, so the test moves into its own data
		// folder and restores the old directory in finally.
		Directory.CreateDirectory(dataPath);
		Directory.SetCurrentDirectory(dataPath);
		try {
			Make<TakeScreenshot>("Camera", Vector3.zero).supersize = 2;
			Host.Frames();
			// Backslash writes Screenshot_0.png and logs its name.
			Host.Press("Backslash");
			byte[] png = File.ReadAllBytes("Screenshot_0.png");
			Assert.Equal(new byte[] { 0, 0, 10, 0, 0, 0, 5, 160 }, png.Skip(16).Take(8).ToArray());
			Assert.Contains("Screenshot saved: Screenshot_0", Host.Log);
		}
		finally {
			Directory.SetCurrentDirectory(cwd);
		}
	}

	[Fact]
	public void LabelTurnsRussianOnARussianSystemOnly()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			// Each culture gets a fresh label, and only ru-RU is expected to swap the text for
			// _rusStr.
			foreach (string name in new[] { "en-US", "ru-RU" }) {
				CultureInfo.CurrentUICulture = new CultureInfo(name);
				Text label = Make<Text>("Label", Vector3.zero);
				label.text = "Start";
				Host.Set(label.gameObject.AddComponent<LocalizeToRus>(), "_rusStr", "Начать");
				Host.Frames();
				Assert.Equal(name == "ru-RU" ? "Начать" : "Start", label.text);
			}
		}
		finally {
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void ExitLoadsTheMenuScene()
	{
		// Loading the menu scene destroys the current objects, so Other reads as null and the
		// loaded scene index is 0.
		Transform other = Make<Transform>("Other", Vector3.zero);
		Make<ExitToMainMenuOnStart>("Exit", Vector3.zero);
		Host.Frames();
		Assert.Equal(0, Host.LoadedScene);
		Assert.True(other == null);
	}

	[Fact]
	public void FaceBlinksMovesLipsAndBrowsAndReturnsToRest()
	{
		SkinnedMeshRenderer skin = Make<SkinnedMeshRenderer>("Face", Vector3.zero);
		skin.gameObject.AddComponent<IaesOnOffAnimation>();
		// Shapes 0 to 3 must peak at 100 and shapes 48 and 49 at 25, with up to 5 % over. Each
		// must drop back to exactly 0 after its peak within 750 frames.
		int[] shapes = { 0, 1, 2, 3, 48, 49 };
		var peak = new float[shapes.Length];
		var rested = new bool[shapes.Length];
		for (int f = 0; f < 750; f++) {
			Host.Frames();
			for (int i = 0; i < shapes.Length; i++) {
				float w = skin.GetBlendShapeWeight(shapes[i]);
				if (peak[i] > 0 && w == 0) rested[i] = true;
				peak[i] = System.Math.Max(peak[i], w);
			}
		}
		float[] full = { 100, 100, 100, 100, 25, 25 };
		for (int i = 0; i < shapes.Length; i++) Assert.InRange(peak[i], full[i], full[i] * 1.05f);
		Assert.All(rested, Assert.True);
	}

	[Fact]
	public void SkinnedMeshesAreBakedIntoStaticMeshes()
	{
		var source = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
		var material = new Material();
		// The triangle mesh sits at scale 2 under a BakeSkinedMesh. Baking swaps the
		// SkinnedMeshRenderer for a MeshFilter, MeshRenderer and MeshCollider, copies the vertices
		// into a new mesh, keeps the material and resets the scale to one.
		GameObject body = Content.Make("Body", Make<BakeSkinedMesh>("Statue", Vector3.zero).transform, Vector3.zero, typeof(SkinnedMeshRenderer));
		body.GetComponent<SkinnedMeshRenderer>().sharedMesh = source;
		body.GetComponent<SkinnedMeshRenderer>().material = material;
		body.transform.localScale = Vector3.one * 2;
		Host.Frames();
		Assert.Null(body.GetComponent<SkinnedMeshRenderer>());
		Assert.Equal(source.vertices, body.GetComponent<MeshFilter>().mesh.vertices);
		Assert.NotSame(source, body.GetComponent<MeshFilter>().mesh);
		Assert.Same(material, body.GetComponent<MeshRenderer>().material);
		Assert.NotNull(body.GetComponent<MeshCollider>());
		Assert.Equal(Vector3.one, body.transform.localScale);
	}

	[Fact]
	public void FootPlacementControllerHoldsTheBodyOnItsFeet()
	{
		Content.Floor();
		// With the feet 0.1 to each side on the floor, three frames turn gravity off, zero the
		// velocity and turn root motion on.
		GameObject body = Content.Make("Body", null, Vector3.zero, typeof(Rigidbody), typeof(Animator), typeof(DZCharController));
		Transform left = Content.Make("LeftFoot", body.transform, new Vector3(-0.1f, 0, 0), typeof(FootPlacementData)).transform;
		Content.Make("RightFoot", body.transform, new Vector3(0.1f, 0, 0), typeof(FootPlacementData));
		Rigidbody rgb = body.GetComponent<Rigidbody>();
		Host.Frames(3);
		Assert.False(rgb.useGravity);
		Assert.Equal(Vector3.zero, rgb.velocity);
		Assert.True(body.GetComponent<Animator>().applyRootMotion);
		Assert.True(left.GetComponent<FootPlacementData>().GetCurrentFootWeight() > 0);

		// Sunk 0.2 below the floor, the body is given a velocity of (0, 0.1, 0).
		body.transform.position = Vector3.down * 0.2f;
		Host.Frames(2);
		Assert.Equal(Vector3.up * 0.1f, rgb.velocity);

		// Lifting the left foot 0.5 turns gravity back on.
		left.localPosition = new Vector3(-0.1f, 0.5f, 0);
		Host.Frames(2);
		Assert.True(rgb.useGravity);
	}

	[Fact]
	public void CutSceneCharacterFallsThenSnapsToTheGround()
	{
		Content.Floor();
		// The actor starts 2 units up and non-kinematic. After 1 s it is kinematic, at the origin
		// and at rest.
		GameObject actor = Content.Make("Actor", null, Vector3.up * 2, typeof(Rigidbody), typeof(simplCharForCatScene));
		Host.Frames();
		Assert.False(actor.GetComponent<Rigidbody>().isKinematic);
		Host.Run(1);
		Assert.True(actor.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(Vector3.zero, actor.transform.position);
		Assert.Equal(Vector3.zero, actor.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void InstGameObjSpawnsAfterTwoSeconds()
	{
		// The crate is registered as an asset, and no AudioSource is expected in the scene until
		// the spawn just after 2 s. The last log line must parse as a long.
		GameObject prefab = Host.Asset(Content.Make("Crate", null, Vector3.zero, typeof(AudioSource)));
		Make<InstGameObj>("Spawner", Vector3.zero).objGame = prefab.transform;
		Host.Run(1.9f);
		Assert.Empty(Object.FindObjectsOfType<AudioSource>());
		Host.Run(0.2f);
		Assert.Single(Object.FindObjectsOfType<AudioSource>());
		Assert.True(long.TryParse(Host.Log.Last(), out _));
	}

	[Fact]
	public void CinemaEventsDriveAnimationAndAnimator()
	{
		GameObject actor = Content.Make("Actor", null, Vector3.zero, typeof(Animation), typeof(Animator));
		Animation anim = actor.GetComponent<Animation>();
		anim.AddClip(new AnimationClip { length = 2 }, "walk");
		anim.AddClip(new AnimationClip { length = 2 }, "run");
		GameObject timeline = Content.Make("Timeline", null, Vector3.zero);
		T Item<T>() where T : Component => timeline.AddComponent<T>();

		Item<CrossFadeAnimationEvent>().Also(e => e.Animation = "walk").Trigger(actor);
		Assert.True(anim.IsPlaying("walk"));
		Item<SampleAnimationEvent>().Also(e => { e.Animation = "run"; e.Time = 0.7f; }).Trigger(actor);
		Assert.Equal(0.7f, anim["run"].time);
		Assert.False(anim["run"].enabled);
		Item<RewindAnimationEvent>().Also(e => e.Animation = "run").Trigger(actor);
		Assert.Equal(0, anim["run"].time);
		Item<StopAnimationEvent>().Also(e => e.Animation = "walk").Trigger(actor);
		Assert.False(anim.IsPlaying("walk"));
		// The timeline has no Animation, and triggering on it must not throw; Dispose fails the
		// test on any logged exception.
		Item<CrossFadeAnimationEvent>().Also(e => e.Animation = "walk").Trigger(timeline);

		// Duration comes from the clip length, 1.5, after a frame. Trigger sets the wrap mode,
		// UpdateTime at 0.4 plays the clip from that time, and End stops it.
		var play = Item<PlayAnimationEvent>();
		play.animationClip = new AnimationClip { name = "jump", length = 1.5f };
		play.wrapMode = WrapMode.Once;
		Host.Frames();
		Assert.Equal(1.5f, play.Duration);
		play.Trigger(actor);
		Assert.Equal(WrapMode.Once, anim.wrapMode);
		play.UpdateTime(actor, 0.4f, 0.02f);
		Assert.True(anim.IsPlaying("jump"));
		Assert.Equal(0.4f, anim["jump"].time);
		play.End(actor);
		Assert.False(anim.IsPlaying("jump"));

		Animator antr = actor.GetComponent<Animator>();
		Item<SetIKPositionAnimatorEvent>().Also(e => { e.Goal = AvatarIKGoal.LeftHand; e.GoalPosition = Vector3.up; }).Trigger(actor);
		Item<SetIKPositionWeightAnimatorEvent>().Also(e => { e.Goal = AvatarIKGoal.LeftHand; e.Value = 0.5f; }).Trigger(actor);
		Item<SetIKRotationAnimatorEvent>().Also(e => { e.Goal = AvatarIKGoal.RightFoot; e.GoalRotation = Quaternion.Euler(0, 90, 0); }).Trigger(actor);
		Item<SetIKRotationWeightAnimatorEvent>().Also(e => { e.Goal = AvatarIKGoal.RightFoot; e.Value = 0.25f; }).Trigger(actor);
		Assert.Equal(Vector3.up, antr.GetIKPosition(AvatarIKGoal.LeftHand));
		Assert.Equal(0.5f, antr.GetIKPositionWeight(AvatarIKGoal.LeftHand));
		Assert.Equal(90, antr.GetIKRotation(AvatarIKGoal.RightFoot).eulerAngles.y, 3);
		Assert.Equal(0.25f, antr.GetIKRotationWeight(AvatarIKGoal.RightFoot));
		// MatchTarget is expected to record LeftFoot, the window 0.2 to 0.6 and a rotation weight
		// of 0.
		Item<MatchTargetEvent>().Also(e => { e.target = timeline; e.avatarTarget = AvatarTarget.LeftFoot; e.startTime = 0.2f; e.targetTime = 0.6f; }).Trigger(actor);
		Assert.Equal((AvatarTarget.LeftFoot, 0.2f, 0.6f, 0f), (antr.matchTarget.target, antr.matchTarget.start, antr.matchTarget.end, antr.matchTarget.mask.rotationWeight));
	}

	[Fact]
	public void VolumesCompareByOriginAndSize()
	{
		// Volumes are equal when both origin and size match. Equal volumes share a hash code, and
		// ToString prints both with one decimal place.
		var a = new Volume(Vector3.one, new Vector3(2, 3, 4));
		Assert.True(a == new Volume(Vector3.one, new Vector3(2, 3, 4)));
		Assert.True(a != new Volume(Vector3.zero, new Vector3(2, 3, 4)));
		Assert.False(a.Equals(null));
		Assert.Equal(a.GetHashCode(), new Volume(Vector3.one, new Vector3(2, 3, 4)).GetHashCode());
		Assert.Equal("Origin: (1.0, 1.0, 1.0), Size: (2.0, 3.0, 4.0)", a.ToString());
	}
}

static class TestExtensions
{
	/// <summary>
	/// Runs set on the item and returns the same item, so a component can be configured and used in
	/// one chain.
	/// </summary>
	public static T Also<T>(this T item, System.Action<T> set)
	{
		set(item);
		return item;
	}
}
