// The engine host's part, in place of the game's scenes and assets: builds in code the objects that
// the scenes would hold. Sprites and clips are blank placeholders named for what they stand for.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Scene
	{
		/// <summary>
		/// The names serve as folder names of the voice clips and as the flag buttons' names and
		/// sprite prefixes, so their order sets the flags' places from left to right.
		/// </summary>
		public static readonly string[] LanguageNames = { "English", "German", "French" };
		/// <summary>
		/// Levels sets the count of level buttons, puzzles and Start/Finish voice pairs; each
		/// puzzle gets Pieces slots and pieces, with outlines on the first ShownPlaceholders slots,
		/// three of five.
		/// </summary>
		public const int Levels = 8;
		public const int Pieces = 5;
		public const int ShownPlaceholders = 3;

		// The clips that CharacterAnimatorController's sound events play.
		static readonly string[] characterSounds = { "CarStartEngine", "CarDoorClose", "CarDoorOpen", "CarHorn", "Zipper", "FirePlace", "BoatStartEngine", "LocomotiveHorn", "LocomotiveLeave", "PlaneTakeOff", "BikeBell", "WoodenDoor" };

		static AudioClip click;

		/// <summary>
		/// An empty scene, then every object of the game. Frames run from here on.
		/// </summary>
		public static void Build()
		{
			FrameLoop.Reset();
			foreach (string language in LanguageNames)
			{
				// Each language gets the twelve character sounds plus Start0 to Start7 and Finish0
				// to Finish7, 28 clips, 84 in all, under paths such as Sounds/German/Finish3, the
				// form LanguageAudio.LoadSoundByName asks for.
				foreach (string name in characterSounds.Concat(Enumerable.Range(0, Levels).SelectMany(l => new[] { "Start" + l, "Finish" + l })))
				{
					Resources.Add("Sounds/" + language + "/" + name, Sound(language + "/" + name));
				}
			}
			// One click clip, made before any button, is shared by every button that Button makes.
			click = Sound("Click");
			// The camera stays at the origin; Camera.main finds it, and touches, Alignment and
			// Show convert points through it.
			Make("Main Camera", null, 0, 0).AddComponent<Camera>();
			Make("InputManager", null, 0, 0).AddComponent<InputManager>();
			Make("Languages", null, 0, 0).AddComponent<Languages>();

			GameObject audio = Make("LanguageAudio", null, 0, 0);
			LanguageAudio languageAudio = audio.AddComponent<LanguageAudio>();
			// Each group starts with two sources; getFreeAudiosource adds more to the list when
			// both are busy.
			languageAudio.Environment = new List<AudioSource> { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
			languageAudio.LevelBG = new List<AudioSource> { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
			languageAudio.ClaraCrying = audio.AddComponent<AudioSource>();
			languageAudio.ClaraVoice = audio.AddComponent<AudioSource>();

			GameObject managerObject = Make("GameManager", null, 0, 0);
			GameManager manager = managerObject.AddComponent<GameManager>();
			manager.music = managerObject.AddComponent<AudioSource>();
			// Order 100 puts the fade above everything else built here, whose highest order is 16;
			// it starts fully transparent and inactive.
			manager.fadeScreen = Make("Fade", null, 0, 0, "Fade", 100);
			manager.fadeScreen.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
			manager.fadeScreen.SetActive(false);

			// Every screen controller is a component on the GameManager object, while its visuals
			// hang under a separate root that starts inactive.
			SplashController splash = managerObject.AddComponent<SplashController>();
			splash.self = ScreenRoot("SplashScreen");
			Make("Logo", splash.self.transform, 0, 0, "Logo");

			// The list must follow the order of GameManager.Scenes, since LayoutTransition indexes
			// it by the enum's number: splash 0, menu 1, levels 2, playground 3.
			manager.screens = new List<BaseController> { splash, BuildMenu(managerObject), BuildLevels(managerObject), BuildPlayground(managerObject) };
		}

		static MenuController BuildMenu(GameObject managerObject)
		{
			MenuController menu = managerObject.AddComponent<MenuController>();
			menu.self = menu.menuGUI = ScreenRoot("MenuScreen");
			Transform root = menu.self.transform;
			menu.menuMusicAudioclip = Sound("MenuMusic");
			menu.SmallBannerPosition = AdmobAd.AdLayout.Bottom;
			menu.playButton = Button("Play", root, 0, 0, ButtonController.Button.Play);
			menu.newGameButton = Button("NewGame", root, 0, -2, ButtonController.Button.OpenNewGameTable);
			// The table has no collider and order 15; its OK and Cancel buttons take 16 so they
			// draw above it.
			menu.newGameTable = Make("NewGameTable", root, 0, 0, "NewGameTable", 15);
			menu.okButton = Button("OK", menu.newGameTable.transform, -1, -0.5f, ButtonController.Button.Clear, 16);
			menu.cancleButton = Button("Cancel", menu.newGameTable.transform, 1, -0.5f, ButtonController.Button.CloseNewGameTable, 16);
			menu.purchaseButton = Button("Purchase", root, -6.5f, 4, ButtonController.Button.Purchase);
			menu.rateButton = Button("Rate", root, 5, 4, ButtonController.Button.Rate);
			menu.moreGamesButton = Button("MoreGames", root, 6.5f, 4, ButtonController.Button.MoreGames);
			menu.moreGamesButton.click_sound = null;
			menu.sounds_btn = Radio("Sounds", root, -6.5f, -4, ButtonController.Button.Sounds);
			menu.music_btn = Radio("Music", root, -5, -4, ButtonController.Button.Music);
			menu.ChooseLanguageButton = Button("ChooseLanguage", root, 6.5f, -4, ButtonController.Button.ChooseLanguage);
			menu.flagPannel = Make("Flags", root, 4, -2.5f, "Flags", 12);
			// Flags sit at x -1.5, 0 and 1.5 within the panel, one per language, each object named
			// after its language.
			menu.flags = LanguageNames.Select((language, i) => Button(language, menu.flagPannel.transform, 1.5f * i - 1.5f, 0, ButtonController.Button.Flag, 13)).ToList();
			// Flag colliders start off, so topmostAt passes over the flags until something enables
			// them.
			menu.flags.ForEach(flag => flag.GetComponent<Collider2D>().enabled = false);
			return menu;
		}

		static LevelController BuildLevels(GameObject managerObject)
		{
			LevelController levels = managerObject.AddComponent<LevelController>();
			levels.self = ScreenRoot("LevelScreen");
			Transform root = levels.self.transform;
			levels.levelButtons = new List<LevelButtonController>();
			for (int level = 0; level < Levels; level++)
			{
				// Four buttons a row: level % 4 gives x -4.5, -1.5, 1.5 or 4.5, and levels 0 to 3
				// take the upper row, so level 5 sits at (-1.5, -1.5). The name is the level
				// number, which LevelButtonController turns into the key level_5.
				ButtonController button = Button(level.ToString(), root, 3 * (level % 4) - 4.5f, level < 4 ? 1.5f : -1.5f, ButtonController.Button.Level);
				LevelButtonController levelButton = button.gameObject.AddComponent<LevelButtonController>();
				// The state picture is a child at order 11, over the button's 10, and shows Locked
				// until LevelButtonController.Init sets it.
				levelButton.stateRenderer = Make("State", button.transform, 0, 0, "Locked", 11).GetComponent<SpriteRenderer>();
				// The order must match the stored values: 0 locked, 1 open, 2 completed.
				levelButton.stateSprites = new[] { Picture("Locked"), Picture("Open"), Picture("Completed") };
				levels.levelButtons.Add(levelButton);
			}
			// These two are kept in no field; only their ButtonController type says what they do.
			Button("Menu", root, -6.5f, 4, ButtonController.Button.Menu);
			Button("FillAll", root, 6.5f, 4, ButtonController.Button.FillAll);
			return levels;
		}

		static PlaygroundController BuildPlayground(GameObject managerObject)
		{
			PlaygroundController playground = managerObject.AddComponent<PlaygroundController>();
			playground.self = ScreenRoot("PlaygroundScreen");
			Transform root = playground.self.transform;
			playground.completePuzzle = Sound("CompletePuzzle");
			playground.claraCrying = Sound("ClaraCrying");
			playground.constructionSounds = new List<AudioClip> { Sound("Construction1"), Sound("Construction2") };

			// The panel sits at the bottom left with only the pause button on screen; pausing slides
			// the rest in.
			GameObject panel = Make("PausePanel", root, 0, 0, "PausePanel", 9);
			Alignment alignment = panel.AddComponent<Alignment>();
			// The anchor stays at its default zero, and the offset places the panel two units left
			// of that point and 0.7 up.
			alignment.offset = new Vector2(-2, 0.7f);
			playground.pausePannel = panel.transform;
			Button("Menu", panel.transform, -3, 0, ButtonController.Button.Menu);
			playground.soundButton = Radio("Sounds", panel.transform, -1.5f, 0, ButtonController.Button.Sounds);
			playground.musicButton = Radio("Music", panel.transform, 0, 0, ButtonController.Button.Music);
			// Pause and Resume share one spot with the same order and z, so when both are active
			// topmostAt's tie-break decides which takes a tap.
			playground.pauseButton = Button("Pause", panel.transform, 2.8f, 0, ButtonController.Button.Pause);
			playground.resumeButton = Button("Resume", panel.transform, 2.8f, 0, ButtonController.Button.Resume);

			// Both characters stand at y -1 with order 3, above the puzzle pieces at 2.
			playground.peppaController = Character("Peppa", root, -6.5f);
			playground.claraController = Character("Clara", root, -5);
			// Each character holds the other, so each controller can reach its partner.
			playground.peppaController.anotherPlayerController = playground.claraController;
			playground.claraController.anotherPlayerController = playground.peppaController;
			playground.initiatorController = new List<CharacterAnimatorController>();
			playground.finalScene = Make("FinalScene", root, 0, 0, "FinalScene", 5);
			playground.finalScene.SetActive(false);

			// The puzzles hang under this inactive object, so none of them is active while they
			// stay under it.
			GameObject prefabs = Make("Prefabs", null, 0, 0);
			prefabs.SetActive(false);
			// The list's index is the level number.
			playground.puzzlesList = Enumerable.Range(0, Levels).Select(level => Puzzle(level, prefabs.transform)).ToList();
			return playground;
		}

		/// <summary>
		/// A level's prefab: slots in a row with pieces that belong in them, the first slots outlined,
		/// the pile where the pieces wait, the completed picture and an environment animator.
		/// </summary>
		static GameObject Puzzle(int level, Transform prefabs)
		{
			GameObject root = Make("Puzzle" + level, prefabs, 0, 0);
			root.AddComponent<Animator>();
			CharacterAnimatorController animator = root.AddComponent<CharacterAnimatorController>();
			PuzzleController puzzle = root.AddComponent<PuzzleController>();
			puzzle.animator = animator;
			puzzle.SmallBannerPosition = AdmobAd.AdLayout.Top;
			// Sorting orders layer the level back to front: background -5, environment -4, frame
			// -2, outlines -1, completed picture 1, pieces 2, characters 3, train 6 and its door
			// 7.
			puzzle.BG = Make("Background", root.transform, 0, 0, "Background" + level, -5).transform;
			puzzle.puzzle = Make("Picture", root.transform, 0, 0);
			puzzle.frame = Make("Frame", puzzle.puzzle.transform, 0, 1, "Frame", -2).transform;
			puzzle.placeholdersGroup = Make("Slots", puzzle.puzzle.transform, 0, 0);
			puzzle.showedPlaceholdersGroup = Make("Outlines", puzzle.puzzle.transform, 0, 0);
			// The pile sits at (5.5, -2.5) within the picture; every piece starts at its origin,
			// stacked on the others.
			puzzle.piecesGroup = Make("Pieces", puzzle.puzzle.transform, 5.5f, -2.5f);
			for (int i = 0; i < Pieces; i++)
			{
				// Slots have no sprite, only a place: x runs -3, -1.5, 0, 1.5, 3 at y 1.
				Make("Slot" + i, puzzle.placeholdersGroup.transform, 1.5f * i - 3, 1);
				if (i < ShownPlaceholders)
				{
					Make("Outline" + i, puzzle.showedPlaceholdersGroup.transform, 1.5f * i - 3, 1, "Outline", -1);
				}
				GameObject piece = Make("Piece" + i, puzzle.piecesGroup.transform, 0, 0, "Piece" + i, 2);
				// The box collider, one unit square scaled with the piece, gives it an area that
				// can be touched.
				piece.AddComponent<BoxCollider2D>();
				piece.AddComponent<PuzzleItemController>();
			}
			puzzle.completedPuzzle = Make("Completed", root.transform, 0, 1, "Completed" + level, 1);
			// The environment animator starts disabled, and the same one fills both lists.
			Animator environment = Make("Environment", root.transform, 4, 3, "Environment" + level, -4).AddComponent<Animator>();
			environment.enabled = false;
			puzzle.environmentController = new List<Animator> { environment };
			puzzle.environment = new List<Animator> { environment };
			// These clips are made apart from the Resources entries and carry names without a
			// language, such as Start3.
			puzzle.soundNameStart = Sound("Start" + level);
			puzzle.soundNameFinish = Sound("Finish" + level);
			puzzle.BackgGroundAudio = new List<AudioClip> { Sound("Background" + level) };
			// Only the last level, 7, gets the train, whose door at order 7 draws over the train's
			// 6.
			if (level == Levels - 1)
			{
				GameObject train = Make("Train", root.transform, -2, 3, "Train", 6);
				train.AddComponent<ChangeDoorLayerTrainScene>().doorRenderer = Make("TrainDoor", train.transform, 0.5f, 0, "TrainDoor", 7).GetComponent<SpriteRenderer>();
			}
			return root;
		}

		static CharacterAnimatorController Character(string name, Transform parent, float x)
		{
			// The Animator is added before the controller on the same object, as in Puzzle.
			GameObject character = Make(name, parent, x, -1, name, 3);
			character.AddComponent<Animator>();
			return character.AddComponent<CharacterAnimatorController>();
		}

		static GameObject ScreenRoot(string name)
		{
			// Screens start inactive; GameManager.LayoutTransition turns one on at a time.
			GameObject screen = Make(name, null, 0, 0);
			screen.SetActive(false);
			return screen;
		}

		static ButtonController Button(string name, Transform parent, float x, float y, ButtonController.Button type, int order = 10)
		{
			// The object shows NameUp at first; sprites keeps up at index 0 and down at 1, and
			// order defaults to 10.
			GameObject obj = Make(name, parent, x, y, name + "Up", order);
			obj.AddComponent<BoxCollider2D>();
			ButtonController button = obj.AddComponent<ButtonController>();
			button.type = type;
			button.sprites = new[] { Picture(name + "Up"), Picture(name + "Down") };
			button.click_sound = click;
			return button;
		}

		/// <summary>
		/// A radio button's sprites: up and down when on, then up and down when off.
		/// </summary>
		static ButtonController Radio(string name, Transform parent, float x, float y, ButtonController.Button type)
		{
			ButtonController button = Button(name, parent, x, y, type);
			button.radio = true;
			// The four sprites replace the two that Button set; the renderer keeps its NameUp
			// picture until something else changes it.
			button.sprites = new[] { Picture(name + "OnUp"), Picture(name + "OnDown"), Picture(name + "OffUp"), Picture(name + "OffDown") };
			return button;
		}

		static GameObject Make(string name, Transform parent, float x, float y, string sprite = null, int order = 0)
		{
			GameObject obj = new GameObject(name);
			// The parent is set first, so x and y are relative to it; with no parent they are
			// world coordinates.
			obj.transform.parent = parent;
			obj.transform.localPosition = new Vector3(x, y);
			// Objects made without a sprite get no renderer, so Show never lists them and
			// topmostAt counts them at order 0.
			if (sprite != null)
			{
				SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
				renderer.sprite = Picture(sprite);
				renderer.sortingOrder = order;
			}
			return obj;
		}

		static Sprite Picture(string name)
		{
			// Each call makes a new object, so two pictures of one name are equal only by name.
			return new Sprite { name = name };
		}

		static AudioClip Sound(string name)
		{
			return new AudioClip { name = name };
		}
	}
}
