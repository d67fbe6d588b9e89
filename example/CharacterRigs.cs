/*
 * Builds the nine runner prefabs, indexed 0 to 8, which RouteScene hands to CharManager as its
 * model array. Each rig is a CharacterController body on the Body layer with a PlayerCtrl. Rig
 * gives that PlayerCtrl every child it drives: the trigger capsule that picks up ingredients, one
 * front and two side trap detectors, four camera points, three hidden props, shoes, cut food and
 * two particle effects.
 */
using UnityEngine;
using static SceneKit;
using static RoadScene;

/// <summary>
/// The nine character rigs (prefabs): the runner with its controller, coin detector, front and side
/// detectors, camera points and props.
/// </summary>
public static class CharacterRigs
{
	public static GameObject[] Build()
	{
		// Rig receives each index, which becomes both the name suffix and PlayerCtrl.charIndex.
		return Array(9, Rig);
	}

	static GameObject Rig(int index)
	{
		GameObject rig = Make("Char" + index, null, 0, 0, 0, Body);
		CharacterController controller = Add<CharacterController>(rig);
		controller.center = new Vector3(0, 1, 0);
		controller.radius = 0.4f;
		controller.height = 2;
		Add<AudioSource>(rig);
		PlayerCtrl player = Add<PlayerCtrl>(rig);
		player.charIndex = index;
		player.animator = Add<Animator>(rig);

		// Flattened, so that a slide (centre y -3.2) lowers it by 0.8 and it takes the ingredients over a slide barrier.
		GameObject coin = Make("CoinDetector", rig.transform, 0, 1, 0, Coin);
		coin.transform.localScale = new Vector3(1, 0.25f, 1);
		CapsuleCollider coinCollider = Add<CapsuleCollider>(coin);
		coinCollider.radius = 1.2f;
		coinCollider.height = 9.6f;
		coinCollider.isTrigger = true;
		player.coinDetectorTrans = coin.transform;

		// The front detector sits 0.45 ahead of the body centre. Its box is 0.6 wide, 1.8 tall and
		// 0.3 deep, centred 0.9 up, so it covers the body from the ground to 1.8.
		GameObject front = Make("FrontDetector", rig.transform, 0, 0, 0.45f, Detector);
		Box(front, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.3f), true);
		Add<SideDetector>(front).side = DetectorSide.Front;
		// The order is front, left, right; the side detectors sit at x -0.45 and 0.45 and are thin
		// (0.2) but deep (0.6).
		player.sideColliderTransArr = new[] { front.transform, SideDetector(rig, "SideDetectorL", -0.45f), SideDetector(rig, "SideDetectorR", 0.45f) };

		Transform camPos = Make("CamPos", rig.transform).transform;
		// StandBy at (4, 1.5, -0.4) is the same point where RouteScene places CameraRig at the
		// start.
		Make("StandBy", camPos, 4, 1.5f, -0.4f);
		Make("InGame", camPos, 0, 3.5f, -3.2f);
		Make("PUsView", camPos, 0, 4, -3.5f);
		Make("Finished", camPos, 0, 1.3f, -2.5f);

		player.magnet = Make("Magnet", rig.transform);
		player.skiboard = Make("Skateboard", rig.transform);
		player.motocycle = Make("Motorcycle", rig.transform);
		// Each prop gets its own AudioSource and starts hidden.
		foreach (GameObject prop in new[] { player.magnet, player.skiboard, player.motocycle })
		{
			Add<AudioSource>(prop);
			prop.SetActive(false);
		}
		player.shoesArr = Array(2, i => Make("Shoe" + i, rig.transform));
		player.cutFoodArr = Array(4, i => Make("CutFood" + i, rig.transform));
		player.efxGetCoin = Make<ParticleSystem>("EfxGetCoin", rig.transform);
		player.efxGetPUs = Make<ParticleSystem>("EfxGetPUs", rig.transform);
		// Two colours, one for each colorIndex (0 or 1) that RoadScene gives the two ingredient
		// kinds of a food.
		player.collectColorArr = new[] { new Color(1, 0.8f, 0.2f), new Color(0.4f, 0.9f, 0.3f) };
		Fill(player, rig.transform);
		Add<FootStepControl>(Make("Model", rig.transform));
		// The array holds what Host.MakePrefab returns for the finished rig.
		return Host.MakePrefab(rig);
	}

	static Transform SideDetector(GameObject rig, string name, float x)
	{
		// The layer is the RoadScene constant, qualified because this method shares its name. That
		// layer meets both traps and walls, while the front detector's layer meets only traps.
		GameObject side = Make(name, rig.transform, x, 0, 0, RoadScene.SideDetector);
		Box(side, new Vector3(0, 0.9f, 0), new Vector3(0.2f, 1.8f, 0.6f), true);
		Add<SideDetector>(side).side = DetectorSide.Side;
		return side.transform;
	}
}
