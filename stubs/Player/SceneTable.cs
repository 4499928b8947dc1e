// Stand-in for the scene and prefab files, which are not written: for each scene, the components
// it starts with, and the few inspector values the code reads and nothing computes (the AES keys,
// the version, the language list, the array lengths loops depend on, the row type of each scroll
// list, the handler of each button the code turns off or hides, which widget sits under which). Everything
// else a scene would hold is made by SingleTon when first used.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class SceneTable
	{
		/// <summary>
		/// The port of the server stand-in, which src/Resources/Config names in every IP slot.
		/// </summary>
		public const int ServerPort = 18741;

		/// <summary>
		/// NetworkMgr's AES key (the server stand-in's too); ConfigMgr's key for the Config resource.
		/// </summary>
		public const string NetworkKey = "net-9f2c61d4b7a84e03";
		public const string ConfigKey = "cfg-5be0a3d17c294f68";

		/// <summary>
		/// Builds the named scene's objects.
		/// </summary>
		public static void Build(string _Scene)
		{
			switch (_Scene)
			{
				case "Ready":
					// The managers that live for the whole run sit in the boot scene.
					foreach (Type kept in new Type[] { typeof(SystemMgr), typeof(ConfigMgr), typeof(NetworkMgr), typeof(PrefsMgr), typeof(TableMgr), typeof(PlayerMgr), typeof(ResourceMgr), typeof(PopupMgr), typeof(ADColonyMgr), typeof(OpponentMgr), typeof(UnityIAPMgr), typeof(OneStoreMgr) })
						new GameObject(kept.Name, typeof(DontDestroyObject), kept);
					Make(typeof(ReadyUIMgr));
					// Panels of the UI root whose Start or Update the game relies on before they are first shown.
					Make(typeof(HeroAndFairyMgr));
					Make(typeof(HeroViewMgr));
					break;
				case "Title":
					Make(typeof(TitleUIMgr));
					break;
				case "Prologue":
					Make(typeof(PrologueMgr));
					Make(typeof(PrologueTextMgr));
					break;
				case "Stage":
					Battle(typeof(StageUIMgr), typeof(StageMgr));
					break;
				case "Boss":
					Battle(typeof(BossUIMgr), typeof(BossMgr));
					break;
				case "Colosseum":
					Battle(typeof(BossUIMgr), typeof(ColosseumMgr));
					break;
				case "Dungeon":
					Battle(typeof(BossUIMgr), typeof(DungeonMgr));
					break;
				case "Raid":
					Battle(typeof(BossUIMgr), typeof(RaidMgr));
					break;
				case "Tower":
					Battle(typeof(BossUIMgr), typeof(TowerMgr));
					break;
				case "ServerTableTool":
					Make(typeof(ServerTableTool));
					break;
				case "Pay":
					Make(typeof(Facebook.Unity.Example.Pay));
					break;
			}
		}

		private static Component Make(Type _Type)
		{
			return new GameObject(_Type.Name).AddComponent(_Type);
		}

		/// <summary>
		/// A battle scene: its HUD, the units, camera and effects, then the battle manager, whose
		/// Start begins the fight.
		/// </summary>
		private static void Battle(Type _HUD, Type _Manager)
		{
			Make(_HUD);
			Make(typeof(UnitMgr));
			Make(typeof(CameraMgr));
			Make(typeof(EffectMgr));
			Make(_Manager);
		}

		/// <summary>
		/// The hero and enemy units each battle scene holds: four hero slots and its enemy slots.
		/// </summary>
		private static void Units(UnitMgr _Units)
		{
			Type hero = typeof(HeroMgr);
			Type enemy = typeof(EnemyMgr);
			int enemies = 5;
			switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
			{
				case "Boss":
					hero = typeof(BossHeroMgr);
					enemy = typeof(BossEnemyMgr);
					enemies = 1;
					break;
				case "Colosseum":
					hero = typeof(ColosseumHeroMgr);
					enemy = typeof(ColosseumEnemyMgr);
					enemies = 4;
					break;
				case "Tower":
					hero = typeof(TowerHeroMgr);
					enemy = typeof(TowerEnemyMgr);
					break;
			}
			_Units._HeroMgr = new HeroMgr[4];
			for (int i = 0; i < _Units._HeroMgr.Length; i++)
				_Units._HeroMgr[i] = (HeroMgr)new GameObject("Hero" + i).AddComponent(hero);
			_Units._EnemyMgr = new EnemyMgr[enemies];
			for (int i = 0; i < _Units._EnemyMgr.Length; i++)
				_Units._EnemyMgr[i] = (EnemyMgr)new GameObject("Enemy" + i).AddComponent(enemy);
		}

		/// <summary>
		/// The row of each scroll list: the list's owner, its index in _DynamicScroll, the row type.
		/// </summary>
		private static readonly Dictionary<string, Type> _RowTypes = new Dictionary<string, Type>
		{
			{ "AchieveMgr0", typeof(AchieveItem) },
			{ "AchievePackageMgr0", typeof(AchievePackageItem) }, { "ArtifactMgr0", typeof(ArtifactItem) },
			{ "DungeonContentMgr0", typeof(DungeonContentItem) }, { "DungeonDifficultyMgr0", typeof(DungeonDifficultyItem) },
			{ "EventContentMgr0", typeof(EventContentItem) }, { "EventMgr0", typeof(EventItem) },
			{ "ExplorationListMgr0", typeof(ExplorationListItem) }, { "FairyAlbumMgr0", typeof(FairyAlbumItem) },
			{ "HeroInfoMgr0", typeof(HeroInfoSkillItem) }, { "HeroListMgr0", typeof(HeroListItem) },
			{ "MailMgr0", typeof(MailItem) }, { "OpponentListMgr0", typeof(OpponentListItem) },
			{ "RaidContentMgr0", typeof(RaidContentItem) }, { "RaidDifficultyMgr0", typeof(RaidDifficultyItem) },
			{ "RankingMgr0", typeof(RankingItem) }, { "ResurrectionMgr0", typeof(ResurrectionItem) },
			{ "SecretStoreMgr0", typeof(StoreBannerItem) }, { "SecretStoreMgr1", typeof(SecretStoreItem) },
			{ "StoreMgr0", typeof(StoreNormalItem) }, { "StoreMgr1", typeof(StoreDailyItem) }, { "StoreMgr2", typeof(StoreAchieveItem) },
			{ "InventoryMgr0", typeof(InventoryItem) }, { "EquipMgr0", typeof(EquipItem) }, { "TeamColorMgr0", typeof(TeamColorItem) },
		};

		/// <summary>
		/// The handler that each button the code turns off or hides, or a tutorial's step points at,
		/// sends when tapped (NGUI's UIButton.onClick in the prefab): the owner's field, then a handler
		/// for each button of it (null for one of neither kind). A field holding a GameObject or a
		/// widget has the button on that object.
		/// </summary>
		private static readonly Dictionary<string, string[]> _OnClick = new Dictionary<string, string[]>
		{
			{ "ColosseumInfoMgr._EnterButton", new[] { "Click_Enter" } },
			{ "ResurrectionMgr._Buttons", new[] { "Click_Resurrection", "Click_UpgradeResurrection" } },
			{ "HeroLVUPItem._LvUpButton", new[] { "Click_LvUp" } },
			{ "HeroInfoMgr._Buttons", new[] { "Click_Summon", "Click_Upgrade", "Click_Awaken" } },
			{ "AchieveItem._RewardButton", new[] { "Click_Reward" } }, { "EventItem._RewardButton", new[] { "Click_Reward" } },
			{ "EventMgr._RewardButton", new[] { "Click_FinalReward" } },
			{ "OpponentListMgr._ReflashButton", new[] { "Click_Reflash" } },
			{ "DungeonContentItem._Button", new[] { "Click_Enter" } },
			{ "StageUIMgr._EventButton", new[] { "Click_Event" } }, { "BossUIMgr._EventButton", new[] { "Click_Event" } },
			{ "HeroAndFairyMgr._FairyLvUpButton", new[] { "Click_FairyLvUp" } },
			{ "ChallengeHelpMgr._TabButtons", new[] { "Tab_Dungeon", "Tab_Raid" } },
			{ "HeroInfoHelpMgr._TabButtons", new[] { "Tab_Grade", "Tab_Awaken" } },
			{ "ColosseumHelpMgr._TabButtons", new[] { "Tab_Rule", "Tab_Reward" } },
			{ "BottomUIMgr._BottomButton", new[] { "Click_Hero", "Click_Challenge", "Click_Equip", "Click_Resurrection", "Click_Colosseum" } },
			{ "StageUIMgr._TopButton", new[] { "Click_Store", "Click_Boss" } },
			{ "BossResultMgr._CloseBtn", new[] { "Click_Close" } }, { "RaidResultMgr._CloseBtn", new[] { "Click_Close" } },
			{ "EventResultMgr._CloseBtn", new[] { "Click_Close" } },
			{ "RaidResultMgr._Sprite", new[] { "Click_Box0", "Click_Box1", "Click_Box2" } }, { "BossResultMgr._Sprite", new[] { "Click_Box" } },
			{ "PartyItem._Portrait", new[] { "Click_Portrait" } },
			{ "StoreMgr._Button", new[] { "Click_Tab0", "Click_Tab1", "Click_Tab2", "Click_Tab3", "Click_Tab4", "Click_Tab5" } },
			{ "StoreMgr._BtnBack", new[] { "Click_Back" } },
			{ "ScrollObj1._Face", new[] { "Click_Face0", "Click_Face1", "Click_Face2", "Click_Face3", "Click_Face4" } },
			{ "GachaEffectMgr._OKButton", new[] { "Click_OK" } },
			{ "TutorialMgr._SkipBtn", new[] { "Click_Skip" } }, { "PrologueMgr._SkipButton", new[] { "Click_Skip" } },
			{ "OptionMgr._LoginButton", new[] { "Click_GPGS", "Click_Facebook", "Click_LogOut" } },
			{ "OptionMgr._ObjCoupon", new[] { "Click_Coupon" } },
			{ "EquipItem._Button", new[] { "Click_Equip", "Click_Upgrade" } },
			{ "InventoryMgr._Button", new[] { "Click_Equip", "Click_Sell" } },
			{ "HeroListItem._BtnChange", new[] { "Click_Change" } }, { "FairyAlbumItem._ChangeButton", new[] { "Click_Change" } },
			{ "TeamColorItem._ButtonReward", new[] { "Click_Reward" } },
			// An artifact tab's buttons sit in its panel, which the other tabs hide.
			{ "ArtifactMgr._ButtonEnchant", new[] { "Click_Enchant", "Click_EnchantMax" } },
			{ "ArtifactMgr._ButtonAwaken", new[] { "Click_AwakenScroll", "Click_Awaken" } },
			{ "ArtifactMgr._ButtonCompose", new[] { "Click_ComposeScroll", "Click_Compose" } },
		};

		private static void Rows(DynamicScroll _Scroll)
		{
			// A scroll list is a clipped NGUI panel.
			_Scroll.gameObject.AddComponent<UIPanel>();
			// A popup's lists sit on its first panel, so the owner may be further up.
			MonoBehaviour popup = null;
			for (Transform owner = _Scroll.transform.parent; owner != null && popup == null; owner = owner.parent)
				popup = owner.GetComponent<MonoBehaviour>();
			if (popup == null || !_RowTypes.TryGetValue(popup.GetType().Name + _Scroll.name.Replace("_DynamicScroll", ""), out Type row))
				return;
			UnityEngine.Object.Destroy(_Scroll._Item);
			_Scroll._Item = Prefab("Prefab/row/" + row.Name);
		}

		/// <summary>
		/// Sets the inspector values of a component that the scene or prefab would hold.
		/// </summary>
		public static void Inspect(Component _Component)
		{
			switch (_Component)
			{
				case ConfigMgr config:
					config._Key = ConfigKey;
					break;
				case NetworkMgr network:
					network._Key = NetworkKey;
					break;
				case ServerTableTool tool:
					tool._Key = NetworkKey;
					tool._Path = "/";
					break;
				case SystemMgr system:
					system._LanguageList = new List<SystemLanguage> { SystemLanguage.Korean, SystemLanguage.English };
					system._Version = 1;
					break;
				case PrologueTextMgr prologue:
					// The six captions of the prologue: text id, delay, fade in, hold, fade out.
					prologue._Elements = new PrologueTextMgr.Element[6];
					for (int i = 0; i < 6; i++)
						prologue._Elements[i] = new PrologueTextMgr.Element { _LanguageIDX = 100 + i, _ShowDelay = 1, _ShowDuration = 1, _Duration = 6, _HideDuration = 1 };
					break;
				case InGameUIMgr hud:
					hud._Fade.onFinished.Add(new EventDelegate(hud, "FadeEnd"));
					if (hud is StageUIMgr stage)
					{
						stage._BossEffect.onFinished.Add(new EventDelegate(stage, "BossEffectEnd"));
						// The badges on the achievement, mail and event buttons.
						stage._NewPoint[1].AddComponent<UISprite>().spriteName = "NewAchieve";
						stage._NewPoint[2].AddComponent<UISprite>().spriteName = "NewMail";
						stage._NewPoint[3].AddComponent<UISprite>().spriteName = "NewEvent";
						// The store and boss buttons carry their names.
						stage._Label[3].transform.SetParent(stage._TopButton[0].transform);
						stage._Label[0].transform.SetParent(stage._TopButton[1].transform);
					}
					if (hud is BossUIMgr boss)
					{
						// The boss panel (face, name, bar) starts hidden; the first frame with a boss fills it.
						Under(boss._Boss.gameObject, new Component[] { boss._BossName, boss._BossHP });
						boss._Boss.gameObject.SetActive(false);
					}
					break;
				// The help popups' tab captions sit on their tab buttons, each tab's texts in its view.
				case ChallengeHelpMgr help:
					Tabs(help._TabButtons, help._Labels.Skip(1).Take(2), help._TabViews, new[] { help._Labels[3] }, new[] { help._Labels[4] });
					break;
				case HeroInfoHelpMgr help:
					Tabs(help._TabButtons, help._Labels.Skip(1).Take(2), help._TabViews, help._Labels.Skip(3).Take(1).Concat(help._Labels.Skip(5).Take(5)), help._Labels.Skip(4).Take(1).Concat(help._Labels.Skip(10).Take(5)));
					break;
				case ColosseumHelpMgr help:
					Tabs(help._TabButtons, help._Labels.Skip(1).Take(2), help._TabViews, new[] { help._Labels[4] }, help._RankName.Concat(help._RankValue).Append(help._Labels[3]));
					break;
				case StoreMgr store:
					// The top menu holds each menu's button with its caption and line; the menu view
					// holds the tab buttons, each with its caption, and the lists.
					for (int i = 0; i < 3; i++)
					{
						Under(store._Store[0], new[] { store._Label[2 + 2 * i] });
						Transform menu = Button(store._Label[2 + 2 * i], "Click_StoreMenu" + i);
						store._Label[3 + 2 * i].transform.SetParent(menu);
						menu.GetComponent<UIButton>().onClick.Add(new EventDelegate(store, "Click_StoreMenu" + i));
					}
					for (int i = 0; i < store._Button.Length; i++)
						Under(store._Button[i].gameObject, new[] { store._LabelTab[i] });
					Under(store._Store[1], store._Button, store._DynamicScroll);
					break;
				// A result's caption sits on its close button.
				case RaidResultMgr raidResult:
					Under(raidResult._CloseBtn, new[] { raidResult._Label[2] });
					break;
				case BossResultMgr bossResult:
					Under(bossResult._CloseBtn, new[] { bossResult._Label[2] });
					break;
				case EventResultMgr eventResult:
					Under(eventResult._CloseBtn, new[] { eventResult._Label[2] });
					break;
				case GachaEffectMgr gacha:
					Under(gacha._OKButton.gameObject, new[] { gacha._OKLabel });
					break;
				case TeamColorItem team:
					Under(team._Reward, new Component[] { team._ButtonReward, team._SpriteReward }, team._LabelReward);
					break;
				case HeroListMgr heroList:
					heroList._PopupList[0].onChange.Add(new EventDelegate(heroList, "Change_Type"));
					heroList._PopupList[1].onChange.Add(new EventDelegate(heroList, "Change_Race"));
					break;
				case HeroViewMgr heroView:
					heroView._PopupList[0].onChange.Add(new EventDelegate(heroView, "Change_Type"));
					heroView._PopupList[1].onChange.Add(new EventDelegate(heroView, "Change_Race"));
					break;
				case HeroInfoMgr heroInfo:
					// The touch area over the model.
					new GameObject("HeroInfoCtl", typeof(HeroInfoCtl)).transform.SetParent(heroInfo._Visible[0].transform);
					// Each button carries its caption; the upgrade's cost sits in its own object.
					for (int i = 0; i < heroInfo._Buttons.Length; i++)
						Under(heroInfo._Buttons[i].gameObject, new[] { heroInfo._ButtonLabels[i] });
					Under(heroInfo._UpgradeIconObject, new Component[] { heroInfo._UpgradeIcon, heroInfo._UpgradeLabel });
					break;
				case BottomUIMgr bottom:
					bottom._BottomBackground.onFinished.Add(new EventDelegate(bottom, "BottomBackgroundEnd"));
					// Each button carries its name (Heroes, Resurrection, Equipment, Challenge, Colosseum).
					int[] labelled = { 0, 3, 2, 1, 4 };
					for (int i = 0; i < labelled.Length; i++)
						bottom._Label[i].transform.SetParent(bottom._BottomButton[labelled[i]].transform);
					break;
				case UnitMgr units:
					Units(units);
					break;
				case DynamicScroll scroll:
					Rows(scroll);
					break;
				case DamageEffect damage:
					damage._TweenPosition.onFinished.Add(new EventDelegate(damage, "TweenEnd"));
					break;
				case OptionMgr option:
					// The on/off switches' knob positions and colours (on, off); each slider calls its handler.
					option._OnOffPosition = new Vector2[] { new Vector2(-30, 0), new Vector2(30, 0) };
					option._OnOffColor = new Color[] { new Color(0.3f, 0.8f, 0.3f, 1), Color.gray };
					option._Slider[0].onChange.Add(new EventDelegate(option, "Slider_FX"));
					option._Slider[1].onChange.Add(new EventDelegate(option, "Slider_BGM"));
					// Each login button carries its caption, the first its icon; the coupon's captions sit on it.
					for (int i = 0; i < option._LoginButton.Length; i++)
						Under(option._LoginButton[i].gameObject, new[] { option._LoginLabel[i] });
					Under(option._LoginButton[0].gameObject, new[] { option._ButtonSprite });
					Under(option._ObjCoupon, option._CouponLabel);
					break;
				case EventMgr events:
					// Each day tab's lock and claimable badge.
					for (int i = 0; i < 5; i++)
					{
						events._Locks[i].AddComponent<UISprite>().spriteName = "Lock";
						events._NewIcons[i].AddComponent<UISprite>().spriteName = "New";
					}
					break;
				case AttendanceItem day:
					// A day's background (as it is, today) and its marks: received, past.
					day._Color = new Color[] { Color.white, new Color(1, 0.9f, 0.4f, 1) };
					day._Obj[0].AddComponent<UISprite>().spriteName = "Check";
					day._Obj[1].AddComponent<UISprite>().spriteName = "Past";
					break;
				case ArtifactMgr artifact:
					// The waiting cover starts hidden; each slot knows its number. Each tab's widgets sit
					// in its panel, and only the first tab's panel shows.
					artifact._Waiting.SetActive(false);
					Under(artifact._Obj[0], artifact._SpriteEnchant, artifact._LabelEnchant, artifact._ButtonEnchant);
					Under(artifact._Obj[1], artifact._AwakenArtifactSlot, artifact._LabelAwaken, artifact._TweenPositionAwaken, artifact._ParticleSystemAwaken, artifact._ButtonAwaken);
					Under(artifact._Obj[2], artifact._ComposeArtifactSlot, artifact._LabelCompose, artifact._TweenPositionCompose, artifact._ParticleSystemCompose, artifact._ButtonCompose);
					artifact._Obj[1].SetActive(false);
					artifact._Obj[2].SetActive(false);
					for (int i = 0; i < 5; i++)
					{
						artifact._AwakenArtifactSlot[i]._Slot = i;
						artifact._ComposeArtifactSlot[i]._Slot = i;
					}
					break;
				case ArtifactSlot slot:
					// The artifact, its enchant and stars sit in the slot's frame.
					slot._SpriteArtifact.transform.SetParent(slot._ObjSlot.transform);
					slot._Label.transform.SetParent(slot._ObjSlot.transform);
					foreach (UISprite star in slot._SpriteStar)
						star.transform.SetParent(slot._ObjSlot.transform);
					break;
				case EquipItem equip:
					// The enchant button holds its label, price and icon; the equip button its label.
					equip._ButtonLabel[0].transform.SetParent(equip._Button[1].transform);
					equip._ButtonLabel[1].transform.SetParent(equip._Button[1].transform);
					equip._PriceIcon.transform.SetParent(equip._Button[1].transform);
					equip._ButtonLabel[2].transform.SetParent(equip._Button[0].transform);
					break;
				case InventoryItem item:
					item._LabelUpgrade.transform.SetParent(item._ObjUpgrade.transform);
					break;
				case ArtifactResultMgr result:
					// The title's colours: success, failure.
					result._Color = new Color[] { new Color(1, 0.8f, 0.2f, 1), Color.red };
					break;
				case ColosseumResultMgr colosseum:
					// The banners of the two panels.
					colosseum._Win.AddComponent<UISprite>().spriteName = "Victory";
					colosseum._Lose.AddComponent<UISprite>().spriteName = "Defeat";
					break;
				case TutorialMgr tutorial:
					// A tap on the overlay sends its message to the tutorial.
					tutorial._ButtonMessage.target = tutorial.gameObject;
					// The characters and the text sit in the dialogue box.
					foreach (UITexture npc in tutorial._NPC)
						npc.transform.SetParent(tutorial._Obj_Dialogue);
					tutorial._Dialogue.transform.SetParent(tutorial._Obj_Dialogue);
					// The buttons the steps point at that no field of their screens holds: the fairy's
					// x1/x10/x100 toggle, the dungeon entry, the rebirth dialog's confirm, the raid entry.
					tutorial._TutoBtn = new List<Transform> {
						Button(SingleTon<HeroAndFairyMgr>.Instance._Labels[3], "Click_Up"),
						Button(SingleTon<ChallengeMgr>.Instance._ChallengeName[0], "Click_Dungeon"),
						Button(SingleTon<ThreeButtonMgr>.Instance._Label[3], "Click_3"),
						Button(SingleTon<ChallengeMgr>.Instance._ChallengeName[1], "Click_Raid") };
					break;
				case TermMgr term:
					// The tick's colours: unticked, ticked.
					term._Color = new Color[] { Color.white, new Color(0.3f, 0.8f, 0.3f, 1) };
					break;
			}

			foreach (KeyValuePair<string, string[]> click in _OnClick.Where(c => c.Key.StartsWith(_Component.GetType().Name + ".")))
			{
				object field = _Component.GetType().GetField(click.Key.Split('.')[1]).GetValue(_Component);
				GameObject[] buttons = (field as Array ?? new[] { field }).Cast<object>().Select(o => o as GameObject ?? ((Component)o).gameObject).ToArray();
				for (int i = 0; i < click.Value.Length; i++)
					if (click.Value[i] != null)
						(buttons[i].GetComponent<UIButton>() ?? buttons[i].AddComponent<UIButton>()).onClick.Add(new EventDelegate((MonoBehaviour)_Component, click.Value[i]));
			}

			// A popup starts closed, on the UI root that lives for the whole run (a boss result or a
			// tutorial stays up across a scene change).
			FieldInfo visible = _Component.GetType().GetField("_Visible");
			if (visible != null && visible.GetValue(_Component) is GameObject[] panels)
			{
				foreach (GameObject panel in panels)
					panel.SetActive(false);
				if (_Component.transform.parent == null)
					UnityEngine.Object.DontDestroyOnLoad(_Component.gameObject);
			}
		}

		/// <summary>
		/// Puts widgets under the object they sit on in the prefab.
		/// </summary>
		private static void Under(GameObject _Parent, params IEnumerable<Component>[] _Widgets)
		{
			foreach (IEnumerable<Component> widgets in _Widgets)
				foreach (Component widget in widgets)
					widget.transform.SetParent(_Parent.transform);
		}

		/// <summary>
		/// A popup's two tabs: each caption on its tab button, each tab's widgets in its view.
		/// </summary>
		private static void Tabs(UIButton[] _Buttons, IEnumerable<UILabel> _Captions, GameObject[] _Views, IEnumerable<Component> _First, IEnumerable<Component> _Second)
		{
			UILabel[] captions = _Captions.ToArray();
			for (int i = 0; i < 2; i++)
				Under(_Buttons[i].gameObject, new[] { captions[i] });
			Under(_Views[0], _First);
			Under(_Views[1], _Second);
		}

		/// <summary>
		/// The button a caption of a screen sits on, named after its handler.
		/// </summary>
		private static Transform Button(UILabel _Caption, string _Handler)
		{
			GameObject button = new GameObject(_Handler, typeof(UIButton));
			button.transform.SetParent(_Caption.transform.parent);
			_Caption.transform.SetParent(button.transform);
			return button.transform;
		}

		/// <summary>
		/// Where the placeholders of a component's fields go: a popup's widgets sit on its first
		/// panel, so they are hidden, and stop, while the popup is closed; a row's on its content.
		/// </summary>
		public static Transform PlaceholderParent(Component _Owner)
		{
			FieldInfo visible = _Owner.GetType().GetField("_Visible");
			if (visible != null && visible.GetValue(_Owner) is GameObject[] panels && panels.Length > 0 && panels[0] != null)
				return panels[0].transform;
			if (visible != null && visible.GetValue(_Owner) is GameObject content)
				return content.transform;
			return null;
		}

		/// <summary>
		/// The length of a serialized array that a loop depends on, or null for the default.
		/// </summary>
		public static int? ArrayLength(Type _Owner, string _Field)
		{
			switch (_Owner.Name + "." + _Field)
			{
				case "PrologueMgr._Elements":
					return 6;
				case "UnitMgr._HeroMgr":
				case "UnitMgr._EnemyMgr":
					return 0;
				case "CameraMgr._Camera":
				case "OptionMgr._Slider":
					return 2;
				case "BottomUIMgr._HeroBtn":
				case "BottomUIMgr._SmallGear":
				case "ColosseumInfoMgr._HeroEmpty":
				case "TowerInfoMgr._HeroEmpty":
				case "OpponentListItem._Empty":
				case "HeroAndFairyMgr._HeroLvUpItems":
					return 4;
				case "PartyMgr._PartyItem":
				case "TeamColorItem._Textures":
					return 4;
				case "HeroInfoMgr._Buttons":
				case "ArtifactMgr._Obj":
				case "ArtifactMgr._Tab":
					return 3;
				case "ChallengeHelpMgr._TabButtons":
				case "ChallengeHelpMgr._TabViews":
				case "HeroInfoHelpMgr._TabButtons":
				case "HeroInfoHelpMgr._TabViews":
				case "ColosseumHelpMgr._TabButtons":
				case "ColosseumHelpMgr._TabViews":
					return 2;
				case "TutorialMgr._Visible":
				case "TutorialMgr._NPC":
					return 2;
				case "ScrollObj1._Face":
				case "ScrollObj1._Race":
				case "ScrollObj1._Class":
					return 5;
				case "HeroInfoMgr._Star":
				case "SummonEffectMgr._Starts":
					return 6;
				case "BottomUIMgr._BottomButton":
				case "EventMgr._Tabs":
				case "EventMgr._Locks":
				case "EventMgr._NewIcons":
					return 5;
				case "ArtifactMgr._AwakenArtifactSlot":
				case "ArtifactMgr._ComposeArtifactSlot":
				case "ArtifactMgr._TweenPositionAwaken":
				case "ArtifactMgr._TweenPositionCompose":
				case "ArtifactItem._SpriteStar":
				case "ArtifactSlot._SpriteStar":
				case "EquipItem._Star":
				case "InventoryItem._SpriteStar":
				case "ArtifactResultMgr._Star":
					return 5;
				case "ArtifactMgr._ButtonEnchant":
				case "ArtifactMgr._ButtonAwaken":
				case "ArtifactMgr._ButtonCompose":
				case "EquipItem._Button":
				case "InventoryMgr._Button":
				case "InventoryMgr._Tab":
					return 2;
				case "ArtifactMgr._ParticleSystemAwaken":
				case "ArtifactMgr._ParticleSystemCompose":
					return 6;
				case "ExplorationMgr._ObjLocation":
				case "ExplorationMgr._SpriteAnimation":
					return 10;
				case "ExplorationListMgr._Texture":
					return 4;
				case "ExplorationListMgr._Visible":
					return 2;
				case "ExplorationListMgr._Button":
					return 7;
				case "ResurrectionMgr._Buttons":
					return 2;
				case "ColosseumHelpMgr._RankName":
				case "ColosseumHelpMgr._RankValue":
					return 14;
				case "StoreMgr._Button":
					return 6;
				case "GachaEffectMgr._Items":
					return 11;
				case "AchievePackageItem._ItemSprite":
				case "AchievePackageItem._ArtifactSprite":
				case "AchievePackageItem._HeroTexture":
					return 3;
				case "ServerTableTool._Input":
					return 2;
				case "AttendanceMgr._AttendanceItem":
					return 7;
				case "OptionMgr._LoginButton":
				case "OptionMgr._LoginLabel":
				case "MailMgr._Tab":
				case "RankingMgr._Tab":
				case "StoreMgr._DynamicScroll":
					return 3;
				case "SecretStoreMgr._DynamicScroll":
					return 2;
			}
			if (_Field == "_Visible" || _Field == "_DynamicScroll")
				return 1;
			return null;
		}

		private static readonly Dictionary<string, GameObject> _Prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// The placeholder prefab at a Prefab/ path: a blank object carrying the script its name
		/// names (Prefab/effect/hiteffect3 carries HitEffect with _Num 3; Prefab/ScrollObj/ScrollObj1
		/// carries ScrollObj1), a model (hero, boss, enemy) an Animation, anything else nothing.
		/// </summary>
		public static GameObject Prefab(string _Path)
		{
			if (_Prefabs.TryGetValue(_Path, out GameObject found) && found != null)
				return found;

			string[] parts = _Path.Split('/');
			string name = parts[parts.Length - 1];
			string kind = name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
			int.TryParse(name.Substring(kind.Length), out int num);
			Type script = typeof(SceneTable).Assembly.GetType(name) ?? typeof(SceneTable).Assembly.GetTypes()
				.FirstOrDefault(t => typeof(MonoBehaviour).IsAssignableFrom(t) && string.Equals(t.Name, kind, StringComparison.OrdinalIgnoreCase));

			GameObject prefab = Engine.MakeAsset(name, go =>
			{
				if (script != null)
				{
					Component c = go.AddComponent(script);
					FieldInfo field = script.GetField("_Num");
					if (field != null && field.FieldType == typeof(int))
						field.SetValue(c, num);
				}
				else if (parts[1] == "hero" || parts[1] == "boss" || parts[1] == "enemy")
					go.AddComponent<Animation>();
			});
			_Prefabs[_Path] = prefab;
			return prefab;
		}
	}
}
