/*
 * Builds the road side of Route_1: the layer collision rules, a FlatManager with six 100 m
 * segments, and a PoolManager whose pools hold every trap, ingredient, power-up and effect
 * instance, all built and then set inactive. It also builds the fever platform high above the road
 * and the finish line at z 500. Segments carry only marker transforms: trap rows with three lanes,
 * ingredient lines, and gap and power-up points. A pooled trap may carry its own line of
 * ingredients, whose height its builder returns. Every collider gets one of the layer constants
 * below, so Layers alone decides which pairs meet.
 */
using System;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The street of Route_1: road segments with their trap rows and ingredient lines, the pools of
/// traps, ingredients, power-ups and effects, the fever platform and the finish line.
/// </summary>
public static class RoadScene
{
	/// <summary>
	/// Layer numbers 8 to 15; Layers treats Wall (15) as the highest it configures.
	/// </summary>
	public const int Body = 8, Coin = 9, Collect = 10, Detector = 11, Trap = 12, Pickup = 13, SideDetector = 14, Wall = 15;

	/// <summary>Each layer meets only these: the runner's body meets triggers and pickups, its coin
	/// detector meets ingredients, its front and side detectors meet traps, and only the side ones
	/// meet the walls.</summary>
	public static void Layers()
	{
		int[][] meets = { new[] { 0, Body }, new[] { Body, Pickup }, new[] { Coin, Collect }, new[] { Detector, Trap }, new[] { SideDetector, Trap }, new[] { SideDetector, Wall } };
		// Every pair in 0..15 that is not listed is ignored, a layer with itself included. So
		// traps never collide with traps, and the body never touches Trap colliders; only the
		// detectors do. Layers above 15 keep their default settings.
		for (int a = 0; a <= Wall; a++)
			for (int b = a; b <= Wall; b++)
				if (System.Array.Find(meets, m => (m[0] == a && m[1] == b) || (m[0] == b && m[1] == a)) == null)
					Physics.IgnoreLayerCollision(a, b);
	}

	public static FlatManager BuildRoad()
	{
		// The manager object sits at z -10 with a trigger box 12 wide and 4 high across the road.
		GameObject flat = Make("FlatManager", null, 0, 0, -10);
		flat.tag = "FlatManager";
		Box(flat, new Vector3(0, 2, 0), new Vector3(12, 4, 1), true);
		FlatManager flatManager = Add<FlatManager>(flat);
		flatManager.baseStreetLight = Make("BaseStreetLight", null, 6, 0, 0);
		flatManager.levelAddOnArr = Array(6, Segment);
		return flatManager;
	}

	static LevelAddOn Segment(int k)
	{
		// Every segment is 100 m long: the ground box (centre z 50, length 100) spans z 0 to 100,
		// and Pos_Gap at z 100 marks its end. The segment is built at z -200, off the start area.
		GameObject seg = Make("Segment" + k, null, 0, 0, -200);
		LevelAddOn addOn = Add<LevelAddOn>(seg);
		addOn.thisTrans = seg.transform;
		addOn.triggerCollider = Box(seg, new Vector3(0, 2, 1), new Vector3(12, 4, 1), true);
		Box(Make("Ground", seg.transform), new Vector3(0, -0.5f, 50), new Vector3(12, 1, 100), false);
		// Walls at x -5.5 and 5.5 are Wall-layer triggers, so only the side detectors meet them.
		Box(Make("WallL", seg.transform, -5.5f, 0, 0, Wall), new Vector3(0, 1.5f, 50), new Vector3(1, 3, 100), true);
		Box(Make("WallR", seg.transform, 5.5f, 0, 0, Wall), new Vector3(0, 1.5f, 50), new Vector3(1, 3, 100), true);
		addOn.Pos_Gap = Make("Pos_Gap", seg.transform, 0, 0, 100).transform;
		addOn.Pos_PUs = Make("Pos_PUs", seg.transform, 0, 1, 50).transform;
		addOn.streetLightGroup = Make("StreetLights", seg.transform, 6, 0, 50);
		Transform helpers = Make("Helpers", seg.transform).transform;
		Transform rows = Make("RoadTrapPosGroups", helpers).transform;
		// Rows are made out of order on purpose: LevelAddOn sorts them by distance.
		foreach (int r in new[] { 3, 1, 0, 2 })
		{
			// Rows sit at z 20 + 20r (20, 40, 60, 80); lanes sit at x = lane*3 - 3 (-3, 0, 3).
			RoadTrapPosGroup row = Make<RoadTrapPosGroup>("Row" + r, rows, 0, 0, 20 + 20 * r);
			row.posArr = Array(3, lane => Make("Lane" + lane, row.transform, lane * 3 - 3).transform);
			// Only an outer lane can take a dynamic vehicle: the left lane in rows 0 and 2, the
			// right lane in rows 1 and 3, the middle lane never.
			row.canGenDynamicVehicle = new[] { r % 2 == 0, false, r % 2 == 1 };
		}
		Transform coins = Make("CoinPosGroups", helpers).transform;
		for (int g = 0; g < 2; g++)
			CoinLines(Make("Coins" + g, coins, 0, 0, 24 + 40 * g).transform, 5);
		return addOn;
	}

	/// <summary>A coin generator with one line of count ingredients in each lane.</summary>
	static RoadTrapCoinGenerator CoinLines(Transform parent, int count)
	{
		RoadTrapCoinGenerator gen = Add<RoadTrapCoinGenerator>(parent.gameObject);
		// One CoinPos per lane, each a line at height 1 and lane x -3, 0 or 3.
		gen.coinPos = Array(3, lane => new CoinPos { posArr = Array(count, i => Make("Pos" + lane + "_" + i, parent, lane * 3 - 3, 1, i * 3).transform) });
		return gen;
	}

	static RoadTrapCoinGenerator CoinsOver(Transform parent, float y)
	{
		GameObject go = Make("Coins", parent);
		RoadTrapCoinGenerator gen = Add<RoadTrapCoinGenerator>(go);
		// A single line of three over a trap, at z -2, 0 and 2, with the middle one raised 0.8 to
		// form an arc. For y 1.5 the heights are 1.5, 2.3 and 1.5.
		gen.coinPos = new[] { new CoinPos { posArr = Array(3, i => Make("Pos" + i, go.transform, 0, i == 1 ? y + 0.8f : y, i * 2 - 2).transform) } };
		return gen;
	}

	static BoxCollider Hit(Transform parent, float bottom, float top, float depth)
	{
		// The box runs from bottom to top across a 2.4 wide lane: bottom 0.9 and top 3 give centre
		// 1.95 and height 2.1.
		return Box(Make("Hit", parent, 0, 0, 0, Trap), new Vector3(0, (bottom + top) / 2, 0), new Vector3(2.4f, top - bottom, depth), true);
	}

	/// <summary>
	/// make builds the contents of item i and returns the ingredient height. A negative height
	/// leaves coinGenerator[i] null. trans and coinGenerator share indexes, and each item is
	/// deactivated once built.
	/// </summary>
	static DynamicRoadTrap Pool(Transform pools, string name, int count, Func<Transform, int, float> make)
	{
		DynamicRoadTrap pool = new DynamicRoadTrap();
		pool.trans = new Transform[count];
		pool.coinGenerator = new RoadTrapCoinGenerator[count];
		Transform group = Make(name, pools).transform;
		for (int i = 0; i < count; i++)
		{
			GameObject item = Make(name + i, group);
			float coinY = make(item.transform, i);
			if (coinY >= 0) pool.coinGenerator[i] = CoinsOver(item.transform, coinY);
			item.SetActive(false);
			pool.trans[i] = item.transform;
		}
		return pool;
	}

	static AudioSource Sfx(GameObject go, string clip)
	{
		AudioSource sfx = go.AddComponent<AudioSource>();
		sfx.clip = new AudioClip(clip);
		return sfx;
	}

	static GameObject Popping(Transform parent, string name, float bottom, float top)
	{
		GameObject child = Make(name, parent);
		Hit(child.transform, bottom, top, 0.6f);
		return child;
	}

	/// <summary>Builds one instance of a dynamic trap kind from the trap scripts; returns the height
	/// of its ingredients, or -1 for none.</summary>
	static float DynamicTrap(Transform t, int kind)
	{
		GameObject go = t.gameObject;
		// Kinds 9 to 14 are the length 2 versions of kinds 0 to 5 (kind % 9); kinds 6, 7 and 8
		// exist only at length 1.
		float length = kind >= 9 ? 2 : 1;
		switch (kind % 9)
		{
			case 0:
				// The trigger box lies 15 m before the trap on the Pickup layer, so the body meets
				// it. The car's control and its 4*length collider start disabled and are wired
				// into the trigger.
				Box(go, new Vector3(0, 1, -15), new Vector3(2.4f, 4, 2), true);
				go.layer = Pickup;
				MovingVehicle_Trigger trigger = Add<MovingVehicle_Trigger>(go);
				GameObject car = Make("Car", t);
				MovingVehicle_Control control = Add<MovingVehicle_Control>(car);
				control.tarTrans = t;
				control.tarObj = go;
				control.rigid = Add<Rigidbody>(car);
				control.enabled = false;
				GameObject carHit = Make("Collider", car.transform, 0, 0, 0, Trap);
				Box(carHit, new Vector3(0, 1, 0), new Vector3(2.4f, 2, 4 * length), true);
				Add<MovingVehicle_Collider>(carHit);
				carHit.SetActive(false);
				trigger.movingVehicleControl = control;
				trigger.vehicleCollider = carHit;
				return -1;
			case 1:
			case 2:
			case 6:
				go.layer = Pickup;
				Box(go, new Vector3(0, 1, -12), new Vector3(2.4f, 4, 2), true);
				Trigger_RoadTrapDynamic pop = Add<Trigger_RoadTrapDynamic>(go);
				pop.sfx = Sfx(go, "PopUp");
				// Case 1 is a low bar from 0 to 0.8 (1.6 when long), case 2 a raised bar from 0.9
				// to 3, case 6 a full block from 0 to 3. Ingredients go at 0.4 for case 2 and at
				// 1.8 otherwise, and the trigger lies 12 m before.
				float bottom = kind % 9 == 2 ? 0.9f : 0, top = kind % 9 == 1 ? 0.8f * length : 3;
				pop.child_Arr = new[] { Popping(t, "Barrier", bottom, top) };
				return kind % 9 == 2 ? 0.4f : 1.8f;
			case 3:
				go.layer = Pickup;
				// Mud is a flat 0.4 high patch, 3 m long (6 m when long), with ingredients at 1.
				Box(go, new Vector3(0, 0.2f, 0), new Vector3(2.4f, 0.4f, 3 * length), true);
				Add<Mud>(go).sfx = Sfx(go, "Mud");
				return 1;
			case 4:
				go.layer = Pickup;
				// The spring pad is 0.4 high and 1 or 2 m long; its ingredients go at 4.
				Box(go, new Vector3(0, 0.2f, 0), new Vector3(2.4f, 0.4f, length), true);
				Add<Spring>(go).sfx = Sfx(go, "Spring");
				return 4;
			case 5:
				go.layer = Pickup;
				Box(go, new Vector3(0, 1, 0), new Vector3(2.4f, 2 * length, 1), true);
				Add<Ghost>(go).sfx = Sfx(go, "Ghost");
				return -1;
			case 7:
				// The UFO object keeps its own layer; its clip raises HitGround, and its Hit
				// covers 0 to 3.
				Add<RoadTrap_UFOControl>(go).sfx = Sfx(go, "UFO");
				Clip(go, "UFO_Land", 1.5f, 1f, "HitGround");
				Hit(t, 0, 3, length);
				return -1;
			default:
				go.layer = Pickup;
				// Reached only by kind 8: the trigger lies 20 m before, the parked car is 0 to 2
				// high, and ingredients go at 2.5.
				Box(go, new Vector3(0, 1, -20), new Vector3(2.4f, 4, 2), true);
				Trigger_Vehicle parked = Add<Trigger_Vehicle>(go);
				parked.sfx = Sfx(go, "CarHorn");
				parked.child_Arr = new[] { Popping(t, "ParkedCar", 0, 2) };
				return 2.5f;
		}
	}

	public static PoolManager BuildPools(Transform spawnPoint)
	{
		Transform pools = Make("Pools", null).transform;
		PoolManager pm = Add<PoolManager>(pools.gameObject);
		// Block: 12 full-height (0 to 3) hits with no ingredients.
		pm.roadTrap_Block = Pool(pools, "Block", 12, (t, i) => { Hit(t, 0, 3, 0.8f); return -1; });
		// Through alternates by index: even items are jump bars from 0 to 0.8 with ingredients at
		// 1.5, odd items are slide bars from 0.9 to 3 with ingredients at 0.4.
		pm.roadTrap_Through = Pool(pools, "Through", 24, (t, i) => { Hit(t, i % 2 == 0 ? 0 : 0.9f, i % 2 == 0 ? 0.8f : 3, 0.5f); return i % 2 == 0 ? 1.5f : 0.4f; });
		// Free items have no collider, only a line of ingredients at 1.
		pm.roadTrap_Free = Pool(pools, "Free", 24, (t, i) => 1);
		// 15 kinds of 4 items each; the group name ends in "_", so an item is named like
		// "Dynamic3_0".
		pm.roadTrap_Dynamic = Array(15, kind => Pool(pools, "Dynamic" + kind + "_", 4, (t, i) => DynamicTrap(t, kind)));
		pm.collectKindsPerFood = 2;
		// 20 pools are 10 foods times collectKindsPerFood (2): k = 7 gives Food3_Ingredient1_ with
		// colorIndex 1.
		pm.collectObjArr = Array(20, k => Pool(pools, "Food" + k / 2 + "_Ingredient" + k % 2 + "_", 24, (t, i) =>
		{
			t.gameObject.layer = Collect;
			Box(t.gameObject, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
			Add<CollectObj>(t.gameObject).colorIndex = k % 2;
			return -1;
		}));
		// One pool of 3 for each PowerUPsType value 0 to 7, named after the enum value.
		pm.pusArr = Array(8, type => Pool(pools, "PUs_" + (PowerUPsType)type + "_", 3, (t, i) =>
		{
			t.gameObject.layer = Pickup;
			Box(t.gameObject, Vector3.zero, new Vector3(1, 1, 1), true);
			Add<PowerUPs>(t.gameObject).PUsType = (PowerUPsType)type;
			return -1;
		}));
		// The three effect pools share one builder: a particle system plus its despawn component,
		// no ingredients.
		Func<Transform, int, float> effect = (t, i) => { Add<ParticleSystem>(t.gameObject); Add<__ParticlePoolDespawn>(t.gameObject); return -1; };
		pm.efxSmoke = Pool(pools, "EfxSmoke", 4, effect);
		pm.efxPUs = Pool(pools, "EfxPUs", 4, effect);
		pm.efxGetHurt = Pool(pools, "EfxGetHurt", 4, effect);
		pm.spawnPointTrans = spawnPoint;
		return pm;
	}

	public static void BuildFever()
	{
		// The fever platform is 100 above the street, with its own 300 m ground spanning z 0 to
		// 300.
		GameObject fever = Make("FeverFlat", null, 0, 100, 0);
		fever.tag = "FeverFlatManager";
		FeverFlatManager ffm = Add<FeverFlatManager>(fever);
		ffm.feverPosTrans = Make("FeverPos", fever.transform).transform;
		Box(Make("Ground", fever.transform), new Vector3(0, -0.5f, 150), new Vector3(12, 1, 300), false);
		ffm.collectFeverObjArr = Array(57, i =>
		{
			// 57 items in 19 rows of three, at x -3, 0, 3 and z 10 + 10*(i/3). For example, i = 4
			// gives x 0 and z 20, and the last row is at z 190.
			GameObject go = Make("FeverFood" + i, fever.transform, i % 3 * 3 - 3, 1, 10 + i / 3 * 10, Collect);
			Box(go, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
			go.SetActive(false);
			return Add<CollectFeverObj>(go);
		});
	}

	public static FinishLine BuildFinishLine()
	{
		GameObject line = Make("FinishLine", null, 0, 0, 500);
		FinishLine finish = Add<FinishLine>(line);
		// 10 caller icons and 6 special ones, the same counts as the Caller and SuperCaller
		// prefabs in RouteScene.
		finish.iconArr = Array(10, i => new Texture("CallerIcon_" + i));
		finish.iconSpecialArr = Array(6, i => new Texture("SuperCallerIcon_" + i));
		finish.iconMaterial = new Material("FinishLineIcon");
		// Marathon labels 1 to 3, then tens and ones digit labels 0 to 9.
		finish.marathonLabelArr = Array(3, i => Make("Marathon_" + (i + 1), line.transform));
		finish.xxLabelArr = Array(10, i => Make("Tens_" + i, line.transform));
		finish.xLabelArr = Array(10, i => Make("Ones_" + i, line.transform));
		return finish;
	}
}
