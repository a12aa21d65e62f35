// The host's scene builders: the objects and field values the game's four scene files would hold,
// with blank placeholder meshes, materials, textures, sprites and sounds.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds each scene's objects in code and records the ones the text screen reads; Host.Draw
	/// lists only those entries that are still active in the hierarchy.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Each of the seven per-car lists in Intro gets this many entries, added together in one
		/// loop, so index i names the same car in every list.
		/// </summary>
		public const int CarCount = 39;
		// What the text screen shows, gathered as the scene is built.
		public static readonly List<GameObject> panels = new List<GameObject>();
		public static readonly List<Text> texts = new List<Text>();
		public static readonly List<Button> buttons = new List<Button>();
		/// <summary>
		/// Set by Logo, which starts it fully transparent; Host.Draw prints its alpha while the
		/// intro scenes fade it.
		/// </summary>
		public static Image logo;
		/// <summary>
		/// Set by BuildUi to the indicator canvas, which starts hidden; Host.Draw shows
		/// "loading..." only while it is active.
		/// </summary>
		public static GameObject loading;

		public static void Register()
		{
			Engine.AddScene("BrirarenIntro", () =>
			{
				// Each builder clears first, because these lists are static and would otherwise
				// keep entries from the scene that was loaded before.
				Clear();
				Add<BrirarenIntro>(Obj("BrirarenIntro"))._logoImage = Logo("BrandLogo");
			});
			Engine.AddScene("Intro", () =>
			{
				Clear();
				Add<Intro>(Obj("Intro"))._logoImage = Logo("GameLogo");
				// PreLoadCars.SetMainResource later copies these lists into MainResource, so the
				// seven lists must stay the same length and in the same order.
				PreLoadCars cars = Add<PreLoadCars>(Obj("PreLoadCars"));
				for (int i = 0; i < CarCount; i++)
				{
					cars._carMeshs.Add(new Mesh { name = "car" + i });
					cars._carMaterials.Add(new Material("car" + i));
					cars._carMeshsUp.Add(new Mesh { name = "car" + i + "up" });
					cars._carMaterialsUp.Add(new Material("car" + i + "up"));
					cars._carExplostionColors.Add(new Color(1, 0.5f, 0));
					// The format pads to two digits: i = 5 gives "car_05", and i = 38 gives
					// "car_38".
					cars._carProductNames.Add(string.Format("car_{0:00}", i));
					cars._carNames.Add("Car " + i);
				}
				Add<PauseChecker>(Obj("PauseChecker"));
			});
			Engine.AddScene("Tutorial", BuildTutorial);
			Engine.AddScene("GamePlayScene", BuildGamePlay);
		}

		static void Clear()
		{
			panels.Clear();
			texts.Clear();
			buttons.Clear();
			logo = null;
			loading = null;
		}

		static void BuildTutorial()
		{
			Clear();
			// At z 0 the tutorial car already stands where a run would move it, so the tutorial
			// needs no start step.
			BuildWorld(0);
			TutorialController controller = Add<TutorialController>(Obj("TutorialController"));
			// Eight pooled segments, each built inactive at z 90, as Segments shows.
			controller._moveObjs = Segments(8);
			// The cube step shows cube 2; here it stands in the centre lane, where the guided moves leave the car.
			foreach (MoveObject segment in controller._moveObjs) segment._cubes[2].transform.localPosition = Vector3.zero;
			controller._trees = Add<Trees>(Obj("Trees"));
			controller._leftTrees = Trees(14);
			controller._rightTrees = Trees(14);
			controller._grounds = new[] { Ground("Ground") };

			Transform canvas = Ui("Canvas", null).transform;
			TutorialUIObjects hints = Add<TutorialUIObjects>(Obj("TutorialUIObjects"));
			GameObject[] panel = new GameObject[8];
			// The eight hint panels start hidden and go into panels, so the text screen names
			// whichever one the tutorial turns on.
			for (int i = 0; i < 8; i++) panel[i] = Panel("TutorialPanel" + i, canvas, false);
			hints._tutorialPanel0 = panel[0]; hints._tutorialPanel1 = panel[1]; hints._tutorialPanel2 = panel[2];
			hints._tutorialPanel3 = panel[3]; hints._tutorialPanel4 = panel[4]; hints._tutorialPanel5 = panel[5];
			hints._tutorialPanel6 = panel[6]; hints._tutorialPanel7 = panel[7];

			TutorialBullet bullet = Add<TutorialBullet>(Obj("TutorialBullet"));
			bullet._bullets = new GameObject[2];
			bullet._cautions = new SpriteRenderer[2];
			for (int i = 0; i < 2; i++)
			{
				// Bullets start hidden, tagged "Bullet", with a one-unit box collider, 100 units
				// down the road at height 1.
				bullet._bullets[i] = Obj("Bullet" + i, null, false);
				bullet._bullets[i].tag = "Bullet";
				bullet._bullets[i].transform.localPosition = new Vector3(0, 1, 100);
				Box(bullet._bullets[i], new Vector3(1, 1, 1), Vector3.zero);
				bullet._cautions[i] = Add<SpriteRenderer>(Obj("Caution" + i));
				// Each caution starts red with alpha 0, so it is invisible until its alpha is
				// raised.
				bullet._cautions[i].color = new Color(1, 0, 0, 0);
			}
		}

		static void BuildGamePlay()
		{
			Clear();
			// A run's car starts 6 units behind z 0 and is moved up to z 0 when the run begins.
			BuildWorld(-6);
			PreLoadCars scenery = Add<PreLoadCars>(Obj("PreLoadCars"));
			scenery._oldScreen = Obj("OldScreen", null, false);
			scenery._rightSideWater = Obj("RightSideWater");
			scenery._leftSideWater = Obj("LeftSideWater");
			scenery._rightSideField = Ground("RightSideField").gameObject;
			// Ground builds active objects with a scrolling material, so the two side fields are
			// switched off at the end of this block.
			scenery._leftSideField = Ground("LeftSideField").gameObject;
			// Fence builds each fence and bar hidden, with its own renderer and RoadGroundScroll.
			scenery._rightSideFence = Fence("RightSideFence");
			scenery._leftSideFence = Fence("LeftSideFence");
			scenery._rightSideBar = Fence("RightSideBar");
			scenery._leftSideBar = Fence("LeftSideBar");
			scenery._rightFieldSideFence = Fence("RightFieldSideFence");
			scenery._leftFieldSideFence = Fence("LeftFieldSideFence");
			scenery._rightSideField.SetActive(false);
			scenery._leftSideField.SetActive(false);
			// Posts stays active; GameController.HandOut hands out posts only while this object is
			// active, and both post pools are parented to it.
			scenery._posts = Obj("Posts");

			GameController controller = Add<GameController>(Obj("GameController"));
			// GameController's Start copies these arrays into the Global pools, and HandOut takes
			// them from the front of those pools.
			controller._moveObjs = Segments(8);
			controller._trees = Add<Trees>(Obj("Trees"));
			controller._leftTrees = Trees(14);
			controller._rightTrees = Trees(14);
			controller._leftPosts = Posts(5, scenery._posts.transform);
			controller._rightPosts = Posts(5, scenery._posts.transform);
			controller._grounds = new[] { Ground("Ground") };
			BuildUi();
		}

		// What both driving scenes hold: camera, car, map with light and water, sounds. A run moves
		// the car up to z 0 when it starts; the tutorial's car is there from the first frame.
		static void BuildWorld(float carZ)
		{
			GameObject camera = Obj("Main Camera");
			camera.tag = "MainCamera";
			// The camera sits 8 up and 14 behind the origin and is pitched 20 degrees down toward
			// the road.
			camera.transform.localPosition = new Vector3(0, 8, -14);
			camera.transform.localEulerAngles = new Vector3(20, 0, 0);
			Add<Camera>(camera);
			Add<TouchScript>(camera);

			GameObject car = Obj("MyCar");
			car.transform.localPosition = new Vector3(0, 0, carZ);
			// A box 2 high centred at y 1 spans y 0 to 2, so the collider rests on the car's own
			// origin.
			Box(car, new Vector3(2, 2, 4), new Vector3(0, 1, 0));
			MyCarScript script = Add<MyCarScript>(car);
			GameObject body = Obj("Body", car.transform);
			// The MeshFilter is added before Renderer, which then finds it and does not add a
			// second one.
			script._mesh = Add<MeshFilter>(body);
			script._renderer = Renderer(body, "CarBody");
			script._explosion = Obj("Explosion", car.transform, false);
			script._particle = Add<ParticleSystemRenderer>(Obj("Particle", car.transform));
			script._particle.material = new Material("Particle");

			Map map = Add<Map>(Obj("Map"));
			map._directionalLight = Obj("Directional Light", null, false);
			Add<Light>(map._directionalLight);
			GameObject water = Obj("Water");
			// The wave values are set on the material returned by the water's new renderer.
			map._waterMaterial = Renderer(water, "Water").material;
			map._waterMaterial.SetVector("WaveSpeed", new Vector4(9, 4.5f, -8, -3.5f));
			map._waterMaterial.SetFloat("_WaveScale", 0.06f);
			Add<MyWaterBasic>(water);

			SoundResource sound = Add<SoundResource>(Obj("SoundResource"));
			sound._carReady = Add<AudioSource>(sound.gameObject);
			sound._carGoing = Add<AudioSource>(sound.gameObject);
			sound._carBg = Add<AudioSource>(sound.gameObject);
			sound._carCrush = Add<AudioSource>(sound.gameObject);
			sound._carPass = Add<AudioSource>(sound.gameObject);
			sound._coin = Add<AudioSource>(sound.gameObject);
			// The ready sound plays as soon as the scene is built, before any input.
			sound._carReady.Play();
			Add<AutoScreenChecker>(Obj("AutoScreenChecker"));
			Add<PauseChecker>(Obj("PauseChecker"));
		}

		static void BuildUi()
		{
			Transform canvas = Ui("Canvas", null).transform;
			UIObjects ui = Add<UIObjects>(Obj("UIObjects"));
			ui._mainPanel = Panel("MainPanel", canvas, true);
			ui._titleImg = Add<Image>(Ui("Title", ui._mainPanel.transform));
			// The title sits 120 units above its anchor, inside the main panel.
			ui._titleImg.rectTransform.anchoredPosition = new Vector2(0, 120);
			ui._scoreText = Label("Score", canvas, "0");
			ui._topScoreText = Label("Best", canvas, "0");
			ui._coinText = Label("Coins", canvas, "0");
			// The pause button starts hidden.
			ui._pauseBtn = Btn("Pause", canvas, false);
			ui._windParticle1 = Obj("WindParticle1", null, false);
			ui._windParticle2 = Obj("WindParticle2", null, false);

			ui._rankingResultPanel = Panel("RankingPanel", canvas, false);
			Transform ranking = ui._rankingResultPanel.transform;
			ui._goldName = Label("1st", ranking, "-");
			ui._goldScore = Label("1stScore", ranking, "-");
			ui._silverName = Label("2nd", ranking, "-");
			ui._silverScore = Label("2ndScore", ranking, "-");
			ui._bronzeName = Label("3rd", ranking, "-");
			ui._bronzeScore = Label("3rdScore", ranking, "-");
			ui._myRank = Label("MyRank", ranking, "-");
			ui._myScore = Label("MyScore", ranking, "-");
			ui._resultRemainTime = Label("RemainTime", ranking, "-");
			// Close is the ranking panel's only active child. The labels show "-" until results
			// fill them in.
			ui._rankresultCloseBtn = Btn("CloseRanking", ranking, true);

			// The result panel and its popups all start hidden.
			ui._resultPanel = Panel("ResultPanel", canvas, false);
			Transform result = ui._resultPanel.transform;
			ui._newRecordBg = Panel("NewRecord", result, false);
			Ui("NewRecordImage", ui._newRecordBg.transform);
			Label("NewRecordText", ui._newRecordBg.transform, string.Empty);
			ui._continueBg = Panel("ContinuePopup", result, false);
			ui._continueCloseBtn = Btn("CloseContinue", ui._continueBg.transform, true);
			ui._getCarBg = Panel("GetCarPopup", result, false);
			ui._getCarBtn = Btn("GetCar", ui._getCarBg.transform, false);
			ui._freeCoinBg = Panel("FreeCoinPopup", result, false);
			ui._getCoinBtn = Btn("GetCoin", ui._freeCoinBg.transform, true);
			Add<Image>(ui._getCoinBtn.gameObject);
			ui._getCoinImg1 = new Sprite { name = "FreeCoin" };
			ui._getCoinText = Label("GetCoinText", ui._freeCoinBg.transform, string.Empty);
			ui._watchingAdBg = Panel("WatchAdPopup", result, false);
			Ui("WatchAdImage", ui._watchingAdBg.transform);
			Btn("WatchAd", ui._watchingAdBg.transform, false);
			ui._rateUsBg = Panel("RatePopup", result, false);
			ui._shareBg = Panel("SharePopup", result, false);
			ui._puzzleBg = Panel("PuzzlePopup", result, false);
			Ui("PuzzleImage", ui._puzzleBg.transform);
			Btn("BuyPuzzle", ui._puzzleBg.transform, false);

			ui._countdownText = Label("Countdown", result, "5");
			// Label has no active flag, so the countdown is hidden after it is built.
			ui._countdownText.gameObject.SetActive(false);
			ui._likeBtn = Btn("Like", result, false);
			ui._rankingBtn = Btn("Ranking", result, false);
			ui._achievementBtn = Btn("Achievements", result, false);
			ui._homeBtn = Btn("Home", result, false);
			ui._continueBtn = Btn("Continue", result, false);
			ui._reStartBtn = Btn("Restart", result, false);
			ui._reStart2Btn = Btn("Restart2", result, false);

			// The navigator's order is the order of these eleven buttons. Pause, WatchAd and
			// BuyPuzzle are not among them, and Host.Draw brackets whichever one is Selected.
			Add<UITabNavigator>(Obj("UITabNavigator"))._buttons = new[] {
				ui._rankresultCloseBtn, ui._continueCloseBtn, ui._getCarBtn, ui._getCoinBtn, ui._likeBtn, ui._rankingBtn,
				ui._achievementBtn, ui._homeBtn, ui._continueBtn, ui._reStartBtn, ui._reStart2Btn };

			Indicator indicator = Add<Indicator>(Obj("Indicator"));
			// One object serves both as the indicator's canvas and as the loading flag on the text
			// screen.
			indicator._canvas = loading = Ui("IndicatorCanvas", canvas);
			loading.SetActive(false);
		}

		// A road segment: three lane cars, three cubes each with a holder of coins (mesh child 0, effect child 1).
		static MoveObject[] Segments(int count)
		{
			// Counts match the indexes Enemy uses: 10 cars for numbers 0 to 9, 3 obstacles for 10
			// to 12, and 2 police meshes read at 0 and 1. Every enemy in every segment shares
			// these lists.
			List<Mesh> cars = Meshes("enemy", 10), obstacles = Meshes("obstacle", 3), police = Meshes("police", 2);
			List<Material> carMaterials = Materials(cars), obstacleMaterials = Materials(obstacles), policeMaterials = Materials(police);
			MoveObject[] segments = new MoveObject[count];
			for (int s = 0; s < count; s++)
			{
				// Segments wait hidden at z 90, which is the point GameController.HandOut measures
				// its 20-unit spacing from.
				GameObject road = Obj("Road" + s, null, false);
				road.transform.localPosition = new Vector3(0, 0, 90);
				MoveObject segment = segments[s] = Add<MoveObject>(road);
				// An empty hearts array, so code that loops over the hearts has nothing to touch.
				segment._hearts = new GameObject[0];
				segment._enemies = new GameObject[3];
				segment._cubes = new GameObject[3];
				for (int lane = 0; lane < 3; lane++)
				{
					// Lanes 0, 1 and 2 get x -3.9, 0 and 3.9; Host.Draw reverses this by rounding
					// x / 3.9 and adding 1.
					float x = (lane - 1) * 3.9f;
					GameObject enemy = segment._enemies[lane] = Obj("Enemy" + lane, road.transform, false);
					enemy.tag = "Enemy";
					enemy.transform.localPosition = new Vector3(x, 0, 0);
					Box(enemy, new Vector3(2, 2, 4), new Vector3(0, 1, 0));
					Enemy e = Add<Enemy>(enemy);
					e._mesh = Add<MeshFilter>(enemy);
					e._renderer = Renderer(enemy, "Enemy");
					e._carMeshs = cars; e._carMaterials = carMaterials;
					e._obstacleMeshs = obstacles; e._obstacleMaterials = obstacleMaterials;
					e._policeMeshs = police; e._policeMaterials = policeMaterials;

					GameObject cube = segment._cubes[lane] = Obj("Cube" + lane, road.transform, false);
					cube.tag = "Cube";
					cube.transform.localPosition = new Vector3(x, 0, 0);
					// The box is 3.6 high and centred at 1.8, so it spans y 0 to 3.6, and the
					// coins at 4.5 float above its top.
					Box(cube, new Vector3(3.5f, 3.6f, 8), new Vector3(0, 1.8f, 0));
					Transform holder = Obj("Coins", cube.transform).transform;
					for (int c = 0; c < 3; c++)
					{
						GameObject coin = Obj("Coin" + c, holder);
						coin.tag = "Coin";
						// Three coins are spaced along z at -2.5, 0 and 2.5 over the cube.
						coin.transform.localPosition = new Vector3(0, 4.5f, (c - 1) * 2.5f);
						Box(coin, new Vector3(1, 1, 1), Vector3.zero);
						Renderer(Obj("CoinMesh", coin.transform), "Coin");
						// Creating the mesh before the effect is what makes them child 0 and child
						// 1 of each coin.
						Obj("CoinEffect", coin.transform, false);
					}
				}
			}
			return segments;
		}

		// Roadside models, one placeholder list a theme that every tree of the side shares.
		static Tree[] Trees(int count)
		{
			// The lists are built anew on each call, so the left and right sides get separate
			// lists, shared only within one side.
			List<Mesh> tree = Meshes("tree", 8), building = Meshes("building", 14), holloween = Meshes("holloween", 8),
				egypt = Meshes("egypt", 3), racing = Meshes("racing", 6), construction = Meshes("const", 9), field = Meshes("field", 4),
				cloud = Meshes("cloud", 3), oldbuilding = Meshes("oldbuilding", 5), maya = Meshes("maya", 8), zoo = Meshes("zoo", 10);
			List<Material> treeMaterials = Materials(tree), buildingMaterials = Materials(building),
				holloweenMaterials = Materials(holloween), egyptMaterials = Materials(egypt), racingMaterials = Materials(racing),
				constructionMaterials = Materials(construction), fieldMaterials = Materials(field), cloudMaterials = Materials(cloud),
				oldbuildingMaterials = Materials(oldbuilding), mayaMaterials = Materials(maya), zooMaterials = Materials(zoo);
			Tree[] trees = new Tree[count];
			for (int i = 0; i < count; i++)
			{
				// Trees wait hidden at z 90 like the segments, until the Trees component moves
				// them.
				GameObject g = Obj("Tree", null, false);
				g.transform.localPosition = new Vector3(0, 0, 90);
				Tree t = trees[i] = Add<Tree>(g);
				t._mesh = Add<MeshFilter>(g);
				t._renderer = Renderer(g, "Tree");
				t._treeMeshs = tree; t._treeMaterials = treeMaterials;
				t._buildingMeshs = building; t._buildingMaterials = buildingMaterials;
				t._holloweenMeshs = holloween; t._holloweenMaterials = holloweenMaterials;
				t._egyptMeshs = egypt; t._egyptMaterials = egyptMaterials;
				t._racingMeshs = racing; t._racingMaterials = racingMaterials;
				t._constMeshs = construction; t._constMaterials = constructionMaterials;
				t._fieldMeshs = field; t._fieldMaterials = fieldMaterials;
				t._cloudMeshs = cloud; t._cloudMaterials = cloudMaterials;
				t._oldbuildingMeshs = oldbuilding; t._oldbuildingMaterials = oldbuildingMaterials;
				t._mayaMeshs = maya; t._mayaMaterials = mayaMaterials;
				t._zooMeshs = zoo; t._zooMaterials = zooMaterials;
			}
			return trees;
		}

		static Post[] Posts(int count, Transform parent)
		{
			Post[] posts = new Post[count];
			for (int i = 0; i < count; i++)
			{
				// Each post waits hidden at z 90 under the Posts object, with its point light
				// child also hidden.
				GameObject g = Obj("Post", parent, false);
				g.transform.localPosition = new Vector3(0, 0, 90);
				Post p = posts[i] = Add<Post>(g);
				p._mesh = Add<MeshFilter>(g);
				p._renderer = Renderer(g, "Post");
				p._pointLight = Obj("PointLight", g.transform, false);
			}
			return posts;
		}

		static GroundScroll Ground(string name)
		{
			GameObject g = Obj(name);
			GroundScroll ground = Add<GroundScroll>(g);
			ground._ground = Renderer(g, name).material;
			ground._groundTextures = new Texture[15];
			// Fifteen textures, indexed 0 to 14, are available for GroundScroll to switch between.
			for (int i = 0; i < 15; i++) ground._groundTextures[i] = new Texture { name = "ground" + i };
			return ground;
		}

		static GameObject Fence(string name)
		{
			GameObject g = Obj(name, null, false);
			Renderer(g, name);
			Add<RoadGroundScroll>(g);
			return g;
		}

		static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			GameObject g = new GameObject(name);
			// A null parent leaves the object at the scene root.
			g.transform.SetParent(parent);
			g.SetActive(active);
			return g;
		}

		static GameObject Ui(string name, Transform parent)
		{
			// UI objects get a RectTransform, stay active, and are not recorded, so they never
			// appear on the text screen.
			GameObject g = new GameObject(name, typeof(RectTransform));
			g.transform.SetParent(parent);
			return g;
		}

		static GameObject Panel(string name, Transform parent, bool active)
		{
			GameObject g = Ui(name, parent);
			g.SetActive(active);
			// Recording the panel lets Host.Draw list it by name whenever it is active in the
			// hierarchy.
			panels.Add(g);
			return g;
		}

		static Text Label(string name, Transform parent, string text)
		{
			Text t = Add<Text>(Ui(name, parent));
			t.text = text;
			// A label under a hidden panel is not active in the hierarchy, so Host.Draw leaves it
			// out along with the panel.
			texts.Add(t);
			return t;
		}

		static Button Btn(string name, Transform parent, bool active)
		{
			GameObject g = Ui(name, parent);
			g.SetActive(active);
			Button b = Add<Button>(g);
			// Btn records the button so Host.Draw lists it whenever it is active in the hierarchy.
			buttons.Add(b);
			return b;
		}

		static Image Logo(string name)
		{
			logo = Add<Image>(Ui(name, null));
			// White with alpha 0, so the logo starts invisible and is shown by raising its alpha.
			logo.color = new Color(1, 1, 1, 0);
			return logo;
		}

		static Renderer Renderer(GameObject g, string material)
		{
			// Reuses a MeshFilter that the caller has already added, so an object never ends up
			// with two.
			if (!g.GetComponent<MeshFilter>()) Add<MeshFilter>(g);
			MeshRenderer r = Add<MeshRenderer>(g);
			r.material = new Material(material);
			return r;
		}

		static void Box(GameObject g, Vector3 size, Vector3 center)
		{
			BoxCollider box = Add<BoxCollider>(g);
			box.size = size;
			box.center = center;
		}

		static List<Mesh> Meshes(string name, int count)
		{
			List<Mesh> list = new List<Mesh>();
			for (int i = 0; i < count; i++) list.Add(new Mesh { name = name + i });
			return list;
		}

		static List<Material> Materials(List<Mesh> meshes)
		{
			// One material per mesh, named after it, so index i of both lists describes the same
			// model.
			return meshes.ConvertAll(m => new Material(m.name));
		}

		/// <summary>
		/// Returns the new component so callers can set its fields in the same statement.
		/// </summary>
		static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
	}
}
