/*
 * Checks civilians on waypoint paths and the car pickup of waiting civilians. Each test builds its
 * objects with Scenes.Make and the Trigger helper, then advances time with Host.Run and asserts on
 * positions, flags and spawned clones. The first test covers walking, running from an AI and
 * stopping at death. The second checks that the robot at the pickup only shows the transform
 * button, while the car completes the pickup.
 */
using System.Linq;
using SWS;
using UnityEngine;
using Xunit;

public class CivilianTests : GameTest
{
	[Fact]
	public void CiviliansWalkTheirPathRunFromAnAIAndStopWhenDead()
	{
		var path = Scenes.Make("Path").AddComponent<PathManager>();
		// The last Make argument serves as the z position, so the waypoints sit at z 0, 10 and 20,
		// which is why the spawn z must be one of these.
		path.waypoints = new[] { 0, 10, 20 }.Select(x => Scenes.Make("Waypoint", null, true, "Untagged", x).transform).ToArray();
		// The template starts inactive, and GenerateCivilians spawns the copy that the test finds
		// as "Civilian(Clone)".
		GameObject civ = Scenes.Make("Civilian", null, false);
		civ.AddComponent<Rigidbody>();
		civ.AddComponent<BoxCollider>().isTrigger = true;
		civ.AddComponent<Animator>();
		civ.AddComponent<splineMove>();
		civ.AddComponent<Health>().isCiv = true;
		var walker = civ.AddComponent<CivilianController>();
		(walker.walkSpeed, walker.runSpeed) = (1, 4);
		var civilians = Scenes.Make("Civilians").AddComponent<GenerateCivilians>();
		(civilians.civs, civilians.paths, civilians.totalCivCount) = (new[] { civ }, new[] { path }, 1);
		Host.Run(1 / 30f);
		GameObject clone = GameObject.Find("Civilian(Clone)");
		Vector3 start = clone.transform.position;
		Assert.Contains(start.z, new[] { 0f, 10f, 20f });
		Host.Run(1f);
		Assert.Equal(1f, Vector3.Distance(start, clone.transform.position), 1);

		// An AI-tagged trigger placed on the clone should switch it to runSpeed 4 and set the
		// "run" animator bool.
		Trigger("Monster", "AI", clone.transform.position).AddComponent<Rigidbody>();
		Host.Run(1 / 30f);
		Assert.Equal(4f, clone.GetComponent<splineMove>().speed);
		Assert.True(clone.GetComponent<Animator>().GetBool("run"));

		// After Dead the mover must stop, so the position must not change over a further second.
		clone.GetComponent<Health>().Dead();
		Vector3 stopped = clone.transform.position;
		Host.Run(1f);
		Assert.Equal(stopped, clone.transform.position);
	}

	[Fact]
	public void OnlyTheCarPicksUpCivilians()
	{
		MainGame();
		GameObject pickup = Trigger("Pickup", "Untagged", new Vector3(0, 0, 50));
		pickup.AddComponent<bl_MiniMapItem>();
		var pick = pickup.AddComponent<PickUpCivilians>();
		pick.fadeObj = Scenes.Make("PickupFade", null, true, "Untagged", -100);
		pick.btnTransform = Scenes.Make("TransformBtn");
		pick.description = Scenes.manager.description;
		pick.enemyGenerator = Scenes.Make("EnemyGenerator", null, false);
		pick.finalPoint = Scenes.Make("DropOff", null, false, "Untagged", 80);
		GameObject civ = Scenes.Make("Waiting");
		civ.AddComponent<Animator>();
		(pick.civs, pick.anim) = (new[] { civ }, "wave");
		// At start every waiting civilian gets the configured animator trigger, here "wave".
		Host.Run(0.1f);
		Assert.Contains("wave", civ.GetComponent<Animator>().triggers);

		Scenes.robot.transform.position = new Vector3(0, 0, 50);
		Host.Run(0.1f);
		Assert.True(pick.btnTransform.activeSelf);

		// Only the car completes the pickup. Its velocity is zeroed and the civilians are hidden.
		// The enemy generator, drop-off and description are shown, and the destination light moves
		// to the drop-off at z 80.
		Scenes.car.SetActive(true);
		Scenes.car.transform.position = new Vector3(0, 0, 50);
		Scenes.car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
		Host.Run(1 / 30f);
		Assert.Equal(Vector3.zero, Scenes.car.GetComponent<Rigidbody>().velocity);
		Assert.False(pick.btnTransform.activeSelf || civ.activeSelf);
		Assert.True(pick.enemyGenerator.activeSelf && pick.finalPoint.activeSelf && pick.description.activeSelf);
		Assert.Equal(80f, GameObject.Find("DestinationLight").transform.position.z);
		Assert.NotNull(GameObject.Find("PickupFade(Clone)"));
		Assert.False(pickup.GetComponent<bl_MiniMapItem>().onMap);
		// The description hides after about three seconds, and the pickup object is destroyed
		// within two more, so its Unity bool test reads false.
		Host.Run(3.1f);
		Assert.False(pick.description.activeSelf);
		Host.Run(2f);
		Assert.False(pickup);
	}
}
