/*
 * Wires up a whole game scene by hand, and callers inspect the result through the public fields.
 * Make creates a named GameObject at a world position under a parent. Components are added to it,
 * and their private serialized fields are filled by name through Engine.SetField. Prefab,
 * Definition and AdView build the repeated parts. The order of steps matters wherever one
 * component's wake-up reads another's setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the engine would load it: its objects, their components and serialized fields.
/// Everything is built under an inactive root, which is then activated, so each component wakes with its
/// fields already set.
/// </summary>
public class GameScene
{
	public GameObject root;
	public PlayerControl player;
	public Text infoText;
	public AudioSource pickupAudio;
	public PowerUpsBank bank;
	public PowerupSpawner spawner;
	public BlockDetails block;
	public FallingPillar pillar;
	public ColorManager colorManager;
	public PlayFabManager playFab;
	public CustomAdsManager ads;
	public ButtonCustomAdsManager buttonAds;
	public Image buttonIcon;
	public FullScreenCustomAdsManager fullScreenAds;
	public Image fullScreenImage;
	public RankingCloudAdapter ranking;
	public ProductStoreManager store;

	public GameScene()
	{
		root = new GameObject("Scene");
		root.SetActive(false);

		player = Make("Player", root).AddComponent<PlayerControl>();
		infoText = Make("Info", root).AddComponent<Text>();
		CanvasGroup infoGroup = infoText.gameObject.AddComponent<CanvasGroup>();
		// The info text stays hidden until GameManager.ShowInfo runs its fade, which raises alpha
		// to 1.
		infoGroup.alpha = 0f;
		GameManager gameManager = Make("GameManager", root).AddComponent<GameManager>();
		// GameManager.Start passes this list to an UpgradeToMultiplierAdapter for PowerupManager;
		// no Magnet entry is given.
		Engine.SetField(gameManager, "upgrades", new List<UpgradeInfo> {
			new UpgradeInfo { type = UpgradeEnum.Battery, currentLevel = 10 },
			new UpgradeInfo { type = UpgradeEnum.Coins, currentLevel = 5 },
			new UpgradeInfo { type = UpgradeEnum.Multiplier, currentLevel = 4 } });
		Engine.SetField(gameManager, "infoText", infoText);
		Engine.SetField(gameManager, "infoGroup", infoGroup);

		GameObject level = Make("LevelManager", root);
		level.AddComponent<LevelManager>();
		// The bank is a child of LevelManager's object because LevelManager.Awake finds it with
		// GetComponentInChildren.
		bank = Make("PowerUpsBank", level).AddComponent<PowerUpsBank>();
		bank.EnergyPrefab = Prefab("EnergyPowerUp", UpgradeEnum.Battery);
		// FindChild relies on Prefab naming its child Powerup, and the EnergyPowerUp goes on that
		// child, not on the prefab root.
		bank.EnergyPrefab.transform.FindChild("Powerup").gameObject.AddComponent<EnergyPowerUp>().planePulseColor = Color.blue;
		bank.CreditPrefab = Prefab("CreditPowerUp", UpgradeEnum.Coins);
		bank.MultiplierPrefab = Prefab("MultiplierPowerUp", UpgradeEnum.Multiplier);

		PowerupManager powerupManager = Make("PowerupManager", root).AddComponent<PowerupManager>();
		// Every entry gets isPickup true, minValue 1 and maxValue 2; only Battery changes the
		// pickup amount.
		Engine.SetField(powerupManager, "powerupDefinitionList", new List<PowerUpMultiplierDefinition> {
			Definition(UpgradeEnum.Battery, 2f, true),
			Definition(UpgradeEnum.Coins, 0f, false),
			Definition(UpgradeEnum.Multiplier, 0.5f, false) });
		spawner = Make("PowerupSpawner", root).AddComponent<PowerupSpawner>();

		block = Make("Block", root).AddComponent<BlockDetails>();
		// The spawn points at z 10, 20 and 30 and the pillar at z 35 all lie between StartLeft at
		// z 0 and EndRight at z 40.
		block.StartLeft = Make("StartLeft", block.gameObject, -5f, 0f, 0f).transform;
		block.EndRight = Make("EndRight", block.gameObject, 5f, 0f, 40f).transform;
		Renderer plane = Make("Plane", block.gameObject).AddComponent<Renderer>();
		// The colour is set before activation, so PlanePulseOnPickup.Awake stores this grey as the
		// colour each pulse eases back to.
		plane.material.color = new Color(0.5f, 0.5f, 0.5f);
		Make("SpawnPoint", block.gameObject, -2f, 0f, 10f).AddComponent<PowerupSpawnPoint>();
		Make("SpawnPoint", block.gameObject, 2f, 0f, 20f).AddComponent<PowerupSpawnPoint>();
		Make("EnergySpawnPoint", block.gameObject, 0f, 0f, 30f).AddComponent<PowerupSpawnPoint>().spawnEnergy = true;
		pillar = Make("Pillar", block.gameObject, 0f, 0f, 35f).AddComponent<FallingPillar>();
		pillar.motionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		pillar.Zoffset = 10f;
		pillar.Direction = Directions.right;
		pillar.DegreesToRotate = 90f;
		// Make sets world positions, so the column sits at the pillar's own point, z 35, not 35
		// further on.
		BoxCollider column = Make("Column", pillar.gameObject, 0f, 0f, 35f).AddComponent<BoxCollider>();
		column.center = new Vector3(0f, 5f, 0f);
		column.size = new Vector3(2f, 10f, 2f);

		colorManager = Make("ColorManager", root).AddComponent<ColorManager>();
		colorManager.camera = Make("Camera", root).AddComponent<Camera>();
		colorManager.speed = 10f;

		GameObject sound = Make("SoundManager", root);
		pickupAudio = sound.AddComponent<AudioSource>();
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		Engine.SetField(soundManager, "pickupSource", pickupAudio);
		// With one clip, SoundManager.PlayPickupSfx accepts only index 0.
		Engine.SetField(soundManager, "pickupClips", new[] { new AudioClip { name = "Pickup" } });
		Make("VibrationManager", root).AddComponent<VibrationManager>();
		PlanePulseOnPickup pulse = Make("PlanePulse", root).AddComponent<PlanePulseOnPickup>();
		Engine.SetField(pulse, "plane", plane);

		PlayFabSettings.TitleFolder = Path.Combine(AppContext.BaseDirectory, "title");
		ads = Make("CustomAds", root).AddComponent<CustomAdsManager>();
		// ads is assigned first because AdView writes it into each view's customAdsManager field.
		// Each view stays inactive when the root is activated, so these managers don't wake with
		// the rest.
		buttonAds = AdView<ButtonCustomAdsManager>("ButtonAds", "icon", out buttonIcon);
		fullScreenAds = AdView<FullScreenCustomAdsManager>("FullScreenAds", "adsImage", out fullScreenImage);
		Engine.SetField(ads, "buttonCustomAdsManager", buttonAds);
		Engine.SetField(ads, "fullScreenCustomAdsManager", fullScreenAds);
		playFab = Make("PlayFab", root).AddComponent<PlayFabManager>();
		Engine.SetField(playFab, "Key", "GamesInfo");
		Engine.SetField(playFab, "customAdsManager", ads);

		GameObject rankingObject = Make("Ranking", root);
		// DummyRanking shares this object so that RankingCloudAdapter.Awake finds it through
		// GetComponent<IRanking>.
		rankingObject.AddComponent<DummyRanking>();
		ranking = rankingObject.AddComponent<RankingCloudAdapter>();
		ranking.leaderboardsCfg = new[] { new LeaderboardCfg { leaderboardEnum = RCLeaderboard.leaderboard_high_score, leaderboardId = "high_score", leaderboardName = "High score" } };
		ranking.achievementsCfg = new[] { new AchievementsCfg { achievementEnum = RCAchievement.achievement_booster_frenzy, achievementId = "booster_frenzy" } };
		// An empty array rather than null, so Init receives no hidden achievements.
		ranking.hiddenAchievements = new AchivementReveal[0];

		GameObject storeObject = Make("Store", root);
		// IAPManager.Start looks for an IStoresMethod on this same object. Start runs after the
		// Awake calls, so the adapter added below is already in place.
		storeObject.AddComponent<IAPManager>();
		store = storeObject.AddComponent<ProductStoreManager>();
		store.m_storeItems.Add(new StoreItem { storeId = "coins_pack" });
		storeObject.AddComponent<IAPAndroidPluginAdapter>();

		// Activation wakes everything in one pass. GameManager.Awake finds the player,
		// LevelManager.Awake finds the bank, and RankingCloudAdapter.Awake calls Init with the
		// config arrays set above. Those arrays would still have been null had the root been
		// active from the start.
		root.SetActive(true);
	}

	static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		var obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}

	/// <summary>
	/// Builds an inactive template under root, holding a PowerupCollectable of the given type and
	/// an empty child named Powerup. Because it is inactive, it never runs in the scene itself.
	/// </summary>
	GameObject Prefab(string name, UpgradeEnum type)
	{
		GameObject prefab = Make(name, root);
		prefab.SetActive(false);
		prefab.AddComponent<PowerupCollectable>().PowerupType = type;
		Make("Powerup", prefab);
		return prefab;
	}

	static PowerUpMultiplierDefinition Definition(UpgradeEnum type, float amountPerSection, bool changePickupAmount)
	{
		var definition = new PowerUpMultiplierDefinition();
		Engine.SetField(definition, "type", type);
		Engine.SetField(definition, "isPickup", true);
		Engine.SetField(definition, "amountPerSection", amountPerSection);
		Engine.SetField(definition, "changePickupAmount", changePickupAmount);
		Engine.SetField(definition, "minValue", 1f);
		Engine.SetField(definition, "maxValue", 2f);
		return definition;
	}

	/// <summary>
	/// imageField names the private field that receives the new Image, and the view's CanvasGroup
	/// starts at alpha 0.
	/// </summary>
	T AdView<T>(string name, string imageField, out Image image) where T : MonoBehaviour
	{
		GameObject view = Make(name, root);
		view.SetActive(false);
		view.AddComponent<CanvasGroup>().alpha = 0f;
		image = Make("Image", view).AddComponent<Image>();
		T manager = view.AddComponent<T>();
		Engine.SetField(manager, "customAdsManager", ads);
		Engine.SetField(manager, imageField, image);
		return manager;
	}
}
