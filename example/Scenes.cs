using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The two scenes of the game, laid out as the engine would load them: Loading (managers, music,
/// loading screen and logo) and Route_1 (the street, built by RouteScene).
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Loading", BuildLoading);
		Host.RegisterScene("Route_1", RouteScene.Build);
	}

	/// <summary>Registers the scenes and loads the first, as the engine does at start.</summary>
	public static void Start()
	{
		Register();
		Host.LoadScene("Loading");
	}

	static void BuildLoading()
	{
		GameObject managers = Make("ManagersGroup", null);
		Add<ManagersGroup>(managers);
		Make<Database>("Database", managers.transform).dftPlayerColor = Array(9, i => new Vector3(1, 0.8f - i * 0.05f, 0.4f + i * 0.05f));
		Make<IapManager>("IapManager", managers.transform);
		Make<ShareSDKManagerFang>("ShareSDKManagerFang", managers.transform);
		GameObject ads = Make("ADsManager", managers.transform);
		Add<ADsManager>(ads).fang_UnityAdsManager = Add<Fang_UnityADsManager>(ads);

		GameObject bgm = Make("BGM", null);
		AudioSource music = Add<AudioSource>(bgm);
		music.clip = new AudioClip("BGM_Idle");
		Add<BGM>(bgm).fb = music;
		Clip(bgm, "BGMStart", 0.5f, 0.5f, "StartBGM");

		GameObject loading = Make("LoadingScreen", null);
		LoadingManager loadingManager = Add<LoadingManager>(loading);
		loadingManager.uiCamera_Main = Make<Camera>("UICamera_Main", loading.transform);
		loadingManager.uiCamera_R = Make<Camera>("UICamera_R", loading.transform).gameObject;
		Make<SpriteSpinAnim>("Spinner", loading.transform);
		Make<UILabel>("Title", loading.transform).text = "Loading";
		Add<TeamLogoSFXControl>(loading).teamLogoAudio = Make<AudioSource>("LogoSound", loading.transform);
		Clip(loading, "Logo", 3.5f, 0.3f, "PlayTeamLogoSFX", 3.5f, "LoadLevel");
	}

	public static IEnumerable<UILabel> ActiveLabels()
	{
		foreach (GameObject go in Host.ActiveObjects())
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled) yield return label;
		}
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
