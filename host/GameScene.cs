/*
 * Builds the game's whole object tree in code. It registers prefab templates with Resources, then
 * creates root manager objects, the three character groups and a canvas holding the HUD, panels,
 * popups and overlays, wiring each component's fields to freshly made children. Build brackets all
 * of this between EngineHost.BeginLoad and EndLoad. Every parentless object lands in Roots, the
 * list Program walks to find objects by name and to print the screen. The small helpers at the end
 * each create one named object with a RectTransform, optionally inactive, and return the component
 * the caller wires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's Unity scene holds: the managers, the girls, the HUD, every panel and
/// popup with its fields wired, and the prefabs that Resources loads. Objects are made in wake order.
/// </summary>
public static class GameScene
{
	/// <summary>The scene's root objects in hierarchy order.</summary>
	public static readonly List<GameObject> Roots = new List<GameObject>();

	public static void Build()
	{
		// Roots only drops its references here, so after a second Build, Program's lookups see
		// only the new tree.
		Roots.Clear();
		UserDataManager.Clear();
		// Fields are wired only after AddComponent returns, yet some Awake methods read them
		// (AlbumPopup.Awake reads tmGrid). So every wiring step below must happen before EndLoad
		// closes the load.
		EngineHost.BeginLoad();

		// Prefabs come first so that any component loading a prefab path finds its template
		// registered.
		Prefabs();

		// Three columns, the first being the key column, then one column per language.
		Root<GoogleDocsLocalization>("Localization").languages = new List<string> { "Key", "Korean", "English" };
		Root<TimeManager>("TimeManager");
		Root<CloudSaveManager>("CloudSaveManager");
		Root<HttpHelper>("HttpHelper");
		Root<SoundManager>("SoundManager");
		Root<SkillManager>("SkillManager");
		Root<AdsManager>("AdsManager");
		Root<AndroidBackButton>("AndroidBackButton");
		Root<Camera>("Main Camera");
		// The background's SpriteRenderer and its BackgroundManager share one object, so the
		// manager is added to the object Root made.
		BackgroundManager back = Root<SpriteRenderer>("Background").gameObject.AddComponent<BackgroundManager>();
		// The {0:00} format pads the index, giving background_00 to background_02 here and trip_00
		// and trip_01 on the next line.
		back.backgrounds = Sprites("Background/background_{0:00}", 3);
		back.backgroundsTrip = Sprites("Background/trip_{0:00}", 2);
		EffectManager effects = Root<EffectManager>("EffectManager");
		// Each Info's prefab path is "Prefabs/Effect/" plus its name, which must match a path
		// registered in Prefabs. Renaming one side breaks the pool.
		effects.infos = new[] { Info("Damage", effects), Info("Heart", effects), Info("LovePoint", effects), Info("SkillKiss", effects) };

		GirlManager girls = Root<GirlManager>("GirlManager");
		// The counts 31 and 32 match AppData's GIRL_COUNT and REAL_COUNT, which size the saved
		// per-girl arrays. The man group has 2.
		girls.tmGirls = Girls<TapAttack>(girls.gameObject, "Girls", "Girl", 31);
		girls.tmRealGirls = Girls<TapAttack>(girls.gameObject, "RealGirls", "RealGirl", 32);
		girls.tmMans = Girls<SwipeAttack>(girls.gameObject, "Mans", "Man", 2);

		// The canvas root carries only the RectTransform that Go adds. The HUD is built first
		// because Panels parents the menu panels to it.
		GameObject canvas = Go(null, "Canvas");
		GamePanel hud = Hud(canvas);
		Add<HeartPool>(canvas, "HeartPool");
		Panels(canvas, hud);
		Popups(canvas);

		// These three overlays are the canvas's last children, so Program's screen command lists
		// their text after everything else.
		UIMessage message = Add<UIMessage>(canvas, "UIMessage");
		message.canvas = message.gameObject.AddComponent<CanvasGroup>();
		message.txtMessage = Txt(message, "txtMessage");
		UINotice notice = Add<UINotice>(canvas, "UINotice");
		notice.txtNotice = Txt(notice, "txtNotice");
		BossEffect boss = Add<BossEffect>(canvas, "BossEffect");
		// Four hidden images imgEffect0 to imgEffect3.
		boss.imgEffect = Imgs(boss.gameObject, "imgEffect", 4, false);
		boss.txt = Label(boss, "txt", "BOSS");
		// Label leaves the text active, so the fixed "BOSS" text is hidden only here after being
		// set.
		boss.txt.gameObject.SetActive(false);

		EngineHost.EndLoad();
	}

	static void Prefabs()
	{
		// Prefab names each template after the last path segment, so this one is called
		// GlobalManager.
		Prefab("Prefabs/GlobalManager", typeof(GlobalManager));
		Prefab("Prefabs/UI/UIHeart", typeof(Image), typeof(Button), typeof(UIHeart));
		Prefab("Prefabs/UI/UICoin", typeof(Image), typeof(Button), typeof(UICoin));
		Prefab("Prefabs/Effect/Damage", typeof(Text), typeof(EffectDamage));
		Prefab("Prefabs/Effect/Heart", typeof(Image), typeof(EffectHeart));
		Prefab("Prefabs/Effect/LovePoint", typeof(Text), typeof(EffectLovePoint));
		// SkillKiss reuses the EffectHeart component with an Image, like Heart, but has its own
		// path and pool.
		Prefab("Prefabs/Effect/SkillKiss", typeof(Image), typeof(EffectHeart));
	}

	/// <summary>The HUD (GamePanel) and what sits on it.</summary>
	static GamePanel Hud(GameObject canvas)
	{
		GamePanel hud = Add<GamePanel>(canvas, "GamePanel");
		GameObject h = hud.gameObject;
		hud.txtLevel = Txt(h, "txtLevel");
		hud.txtCoin = Txt(h, "txtCoin");
		hud.txtGem = Txt(h, "txtGem");
		hud.txtTicket = Txt(h, "txtTicket");
		// Badges and banners start inactive and are shown by their components.
		hud.imgQuestNew = Go(h, "imgQuestNew", false);
		hud.imgBanner = Img(h, "imgBanner", false);
		// Eight tutorial hands, hand0 to hand7, all created inactive.
		hud.hands = new GameObject[8];
		for (int i = 0; i < hud.hands.Length; i++)
			hud.hands[i] = Add<UITutorialHand>(h, "hand" + i, false).gameObject;
		UIDatePoint point = Add<UIDatePoint>(h, "UIDatePoint");
		point.txtPoint = Txt(point, "txtPoint");
		Add<UILevel>(h, "UILevel");

		GameObject menu = Go(h, "Menu");
		// Five menu buttons. Each UIMenuButton's index is its position, and its imgNew badge
		// starts hidden.
		hud.btnMenu = new GameObject[5];
		for (int i = 0; i < hud.btnMenu.Length; i++)
		{
			// Btn gives the object an Image and a Button, and the menu component joins them on the
			// same object, so Program's click check sees that Button.
			UIMenuButton button = Btn(menu, "btnMenu" + i).gameObject.AddComponent<UIMenuButton>();
			button.index = i;
			button.imgNew = Go(button.gameObject, "imgNew", false);
			hud.btnMenu[i] = button.gameObject;
		}

		GameObject skills = Go(h, "Skills");
		// Five skill buttons, matching the five entries in AppData.Real.SkillCooltime and
		// SkillDuration. imgSkill is an array holding a single image.
		hud.btnSkill = new GameObject[5];
		for (int i = 0; i < hud.btnSkill.Length; i++)
		{
			UISkillButton button = Btn(skills, "btnSkill" + i).gameObject.AddComponent<UISkillButton>();
			button.index = i;
			button.imgSkill = new[] { Img(button.gameObject, "imgSkill") };
			button.gaugeCooltime = Add<Slider>(button, "gaugeCooltime");
			button.gaugeDuration = Add<Slider>(button, "gaugeDuration");
			button.txtCooltime = Txt(button, "txtCooltime");
			hud.btnSkill[i] = button.gameObject;
		}

		// The bonus timer sits on a Button, so a click through Program is refused while it is
		// hidden or not interactable.
		UIBonusTimer bonus = Btn(h, "UIBonusTimer").gameObject.AddComponent<UIBonusTimer>();
		bonus.barTimer = Add<Slider>(bonus, "barTimer");
		bonus.txtTimer = Txt(bonus, "txtTimer");
		bonus.objHand = Go(bonus.gameObject, "objHand", false);
		UINewGirlTimer newGirl = Add<UINewGirlTimer>(h, "UINewGirlTimer");
		newGirl.barTimer = Add<Slider>(newGirl, "barTimer");
		newGirl.txtTimer = Txt(newGirl, "txtTimer");
		return hud;
	}

	/// <summary>The panels; the menu's panels (GamePanel.Show) sit on the HUD.</summary>
	static void Panels(GameObject canvas, GamePanel hud)
	{
		HeartPanel heart = Add<HeartPanel>(canvas, "HeartPanel");
		// The heart panel keeps only the image's transform, not the Image itself.
		heart.tmHeart = Img(heart.gameObject, "imgHeart").transform;
		heart.gauge = Add<Slider>(heart, "gauge");
		heart.txtHeart = Txt(heart, "txtHeart");

		SpyPanel spy = Add<SpyPanel>(canvas, "SpyPanel");
		GameObject s = spy.gameObject;
		spy.imgBackground = Img(s, "imgBackground");
		spy.barHP = Add<Slider>(spy, "barHP");
		spy.barBossTimer = Add<Slider>(spy, "barBossTimer");
		spy.txtLP = Txt(s, "txtLP");
		spy.txtDate = Txt(s, "txtDate");
		spy.txtCount = Txt(s, "txtCount");
		spy.txtWatch = Txt(s, "txtWatch");
		// imgNote is kept as a GameObject, so the panel can toggle it but not reach the Image
		// through this field.
		spy.imgNote = Img(s, "imgNote").gameObject;
		spy.objExplain = Go(s, "objExplain");

		TalkPanel talk = Add<TalkPanel>(canvas, "TalkPanel");
		// The CanvasGroup is added but not stored in any field.
		talk.gameObject.AddComponent<CanvasGroup>();
		talk.txtTalk = Txt(talk, "txtTalk");
		talk.buttons = Go(talk.gameObject, "buttons");

		IntroPanel intro = Add<IntroPanel>(canvas, "IntroPanel");
		// Three talk items. left alternates by index: items 0 and 2 are left, item 1 is right.
		intro.talks = new UIIntroTalkItem[3];
		for (int i = 0; i < intro.talks.Length; i++)
		{
			UIIntroTalkItem item = intro.talks[i] = Add<UIIntroTalkItem>(intro, "UIIntroTalkItem" + i);
			item.layout = item.gameObject.AddComponent<LayoutElement>();
			// imgTalk holds the LayoutElement added to the image object, and txtTalk is parented
			// under it through the Component overload.
			item.imgTalk = Img(item.gameObject, "imgTalk").gameObject.AddComponent<LayoutElement>();
			item.txtTalk = Txt(item.imgTalk, "txtTalk");
			item.left = i % 2 == 0;
		}
		intro.btnStart = Btn(intro.gameObject, "btnStart", false).gameObject;

		// The menu panels (skill, gift, proposal, shop, real) are children of the HUD. The other
		// panels sit directly on the canvas.
		SkillPanel skill = Add<SkillPanel>(hud, "SkillPanel");
		// A single skill row is built inside Grid.
		UISkillListItem row = Add<UISkillListItem>(Go(skill.gameObject, "Grid"), "UISkillListItem");
		row.imgBackground = Img(row.gameObject, "imgBackground");
		row.imgIcon = Img(row.gameObject, "imgIcon");
		row.txtName = Txt(row, "txtName");
		row.txtLevel = Txt(row, "txtLevel");
		row.txtDesc = Txt(row, "txtDesc");
		row.txtUpgrade = Txt(row, "txtUpgrade");
		row.txtEffect = Txt(row, "txtEffect");
		row.btnUpgrade = new Button[3];
		row.txtPrice = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// Only btnUpgrade0 starts active. Buttons 1 and 2 are created inactive, each with its
			// own txtPrice child.
			row.btnUpgrade[i] = Btn(row.gameObject, "btnUpgrade" + i, i == 0);
			row.txtPrice[i] = Txt(row.btnUpgrade[i], "txtPrice");
		}
		row.particles = new[] { Add<ParticleEmitter>(row, "particle") };
		row.imgNew = Go(row.gameObject, "imgNew", false);
		row.imgLight = Go(row.gameObject, "imgLight", false);
		skill.hand = Add<UITutorialHand>(skill, "hand", false).transform;

		GiftPanel gift = Add<GiftPanel>(hud, "GiftPanel");
		// Five gift slots named Item0 to Item4. The five parallel arrays share index i, so slot
		// i's image, labels and button line up.
		int items = 5;
		gift.imgItem = new Image[items];
		gift.txtName = new Text[items];
		gift.txtLevel = new Text[items];
		gift.txtPrice = new Text[items];
		gift.btnBuy = new Button[items];
		for (int i = 0; i < items; i++)
		{
			GameObject item = Go(gift.gameObject, "Item" + i);
			gift.imgItem[i] = Img(item, "imgItem");
			gift.txtName[i] = Txt(item, "txtName");
			gift.txtLevel[i] = Txt(item, "txtLevel");
			gift.btnBuy[i] = Btn(item, "btnBuy");
			gift.txtPrice[i] = Txt(gift.btnBuy[i], "txtPrice");
		}

		ProposalPanel proposal = Add<ProposalPanel>(hud, "ProposalPanel");
		GameObject p = proposal.gameObject;
		UIGirlThumbListItem thumb = Add<UIGirlThumbListItem>(Go(p, "Grid"), "UIGirlThumbListItem");
		thumb.toggle = thumb.gameObject.AddComponent<Toggle>();
		thumb.imgThumb = Img(thumb.gameObject, "imgThumb");
		thumb.imgBikini = Go(thumb.gameObject, "imgBikini", false);
		proposal.txtName = Txt(p, "txtName");
		proposal.panelInfo = Go(p, "panelInfo");
		// Six info rows under panelInfo, not stored in fields. The proposal panel reaches them
		// only through the hierarchy.
		for (int i = 0; i < 6; i++)
		{
			UIInfoItem info = Add<UIInfoItem>(proposal.panelInfo, "UIInfoItem" + i);
			info.txtName = Txt(info, "txtName");
			info.txtContent = Txt(info, "txtContent");
		}
		proposal.objTicket = Go(p, "objTicket");
		proposal.txtTicket = Txt(proposal.objTicket, "txtTicket");
		proposal.txtBikini = Txt(p, "txtBikini");
		proposal.hand = Add<UITutorialHand>(proposal, "hand", false).gameObject;

		ShopPanel shop = Add<ShopPanel>(hud, "ShopPanel");
		GameObject shopItems = Go(shop.gameObject, "Items");
		shop.tmItem = shopItems.transform;
		// The row count follows ShopPanel.Item.Length, so the shop's item table and its rows stay
		// the same size.
		for (int i = 0; i < ShopPanel.Item.Length; i++)
		{
			UIShopListItem item = Add<UIShopListItem>(shopItems, "UIShopListItem" + i);
			item.imgBackground = Img(item.gameObject, "imgBackground");
			item.imgIcon = Img(item.gameObject, "imgIcon");
			item.txtName = Txt(item, "txtName");
			item.txtDesc = Txt(item, "txtDesc");
			item.btnBuy = Btn(item.gameObject, "btnBuy");
			item.txtPrice = Txt(item.btnBuy, "txtPrice");
		}

		RealPanel real = Add<RealPanel>(hud, "RealPanel");
		GameObject r = real.gameObject;
		UIRealListItem realRow = Add<UIRealListItem>(Go(r, "Grid"), "UIRealListItem");
		realRow.imgIcon = Img(realRow.gameObject, "imgIcon");
		realRow.txtName = Txt(realRow, "txtName");
		realRow.txtEffectX = Txt(realRow, "txtEffectX");
		realRow.txtEffectY = Txt(realRow, "txtEffectY");
		realRow.txtLevel = Txt(realRow, "txtLevel");
		realRow.btnUpgrade = Btn(realRow.gameObject, "btnUpgrade");
		realRow.txtPrice = Txt(realRow.btnUpgrade, "txtPrice");
		// btnSalvage is created but not stored in a field. It exists only as a clickable child.
		Btn(realRow.gameObject, "btnSalvage");
		realRow.particles = new[] { Add<ParticleEmitter>(realRow, "particle") };
		real.txtGem = Txt(r, "txtGem");
		real.txtCount = Txt(r, "txtCount");
		// txtDesc is stored as its GameObject, to be shown or hidden rather than written.
		real.txtDesc = Txt(r, "txtDesc").gameObject;
		real.btnBuy = Btn(r, "btnBuy").gameObject;
		real.txtPrice = Txt(real.btnBuy, "txtPrice");
		real.hand = Add<UITutorialHand>(real, "hand", false).gameObject;

		QuestPanel quest = Add<QuestPanel>(canvas, "QuestPanel");
		UIQuestListItem questRow = Add<UIQuestListItem>(Go(quest.gameObject, "Grid"), "UIQuestListItem");
		questRow.imgBackground = Img(questRow.gameObject, "imgBackground");
		questRow.txtName = Txt(questRow, "txtName");
		questRow.txtCount = Txt(questRow, "txtCount");
		questRow.txtReward = Txt(questRow, "txtReward");
		questRow.btnUpgrade = Btn(questRow.gameObject, "btnUpgrade");
		questRow.txtUpgrade = Txt(questRow.btnUpgrade, "txtUpgrade");
		questRow.imgNew = Go(questRow.gameObject, "imgNew", false);
		questRow.tmStars = Go(questRow.gameObject, "Stars").transform;
		// Five active star images, star0 to star4, under Stars, reachable through tmStars.
		Imgs(questRow.tmStars.gameObject, "star", 5, true);

		HistoryPanel history = Add<HistoryPanel>(canvas, "HistoryPanel");
		UIHistoryListItem historyRow = Add<UIHistoryListItem>(Go(history.gameObject, "Grid"), "UIHistoryListItem");
		historyRow.txtLevel = Txt(historyRow, "txtLevel");
		historyRow.txtName = Txt(historyRow, "txtName");

		DevPanel dev = Add<DevPanel>(canvas, "DevPanel");
		UIOptionListItem option = Add<UIOptionListItem>(Go(dev.gameObject, "Grid"), "UIOptionListItem");
		option.imgBackground = Img(option.gameObject, "imgBackground");
		option.imgIcon = Img(option.gameObject, "imgIcon");
		option.txtName = Txt(option, "txtName");
		option.txtDesc = Txt(option, "txtDesc");
		option.imgOff = Go(option.gameObject, "imgOff", false);
		option.imgNew = Go(option.gameObject, "imgNew", false);
		// tmSkills points at the HUD's Skills group, the parent of skill button 0. That is why Hud
		// must run before Panels.
		dev.tmSkills = hud.btnSkill[0].transform.parent;

		ChatPanel chat = Add<ChatPanel>(canvas, "ChatPanel");
		chat.txtChat = Txt(chat, "txtChat");
		chat.scrollbar = Add<Scrollbar>(chat, "scrollbar");
		chat.inputMessage = Add<InputField>(chat, "inputMessage");
		chat.inputNickname = Add<InputField>(chat, "inputNickname");

		// HighLowPanel and TripPanel are created here so they fall between ChatPanel and
		// RealGirlPanel in sibling order.
		HighLow(canvas);
		Trip(canvas);

		RealGirlPanel realGirl = Add<RealGirlPanel>(canvas, "RealGirlPanel");
		realGirl.imgEffect = Imgs(realGirl.gameObject, "imgEffect", 4, true);
		realGirl.txtName = Txt(realGirl, "txtName");
		realGirl.txtDesc = Txt(realGirl, "txtDesc");
		realGirl.btnGo = Btn(realGirl.gameObject, "btnGo", false).gameObject;
		realGirl.btnCamera = Btn(realGirl.gameObject, "btnCamera", false).gameObject;

		RebirthPanel rebirth = Add<RebirthPanel>(canvas, "RebirthPanel");
		// Five active effect images, and three description labels under the profile group.
		rebirth.imgEffect = Imgs(rebirth.gameObject, "imgEffect", 5, true);
		rebirth.profile = Add<CanvasGroup>(rebirth, "profile");
		rebirth.txtName = Txt(rebirth.profile, "txtName");
		rebirth.txtDesc = new[] { Txt(rebirth.profile, "txtDesc0"), Txt(rebirth.profile, "txtDesc1"), Txt(rebirth.profile, "txtDesc2") };
		rebirth.btnGo = Btn(rebirth.gameObject, "btnGo", false).gameObject;
		rebirth.btnCamera = Btn(rebirth.gameObject, "btnCamera", false).gameObject;

		NextLevelPanel next = Add<NextLevelPanel>(canvas, "NextLevelPanel");
		next.txtLevel = Txt(next, "txtLevel");
	}

	static void HighLow(GameObject canvas)
	{
		HighLowPanel hl = Add<HighLowPanel>(canvas, "HighLowPanel");
		// Almost every part goes under body. Only the fade, fadeOut and light objects sit directly
		// on the panel.
		GameObject b = hl.body = Go(hl.gameObject, "body");
		hl.txtTalk = Txt(b, "txtTalk");
		hl.txtInfo = Txt(b, "txtInfo");
		hl.imgHeart = Img(b, "imgHeart");
		// Three heart dice images, plus three plain dice images under groupDice below.
		hl.imgHeartDice = Imgs(b, "imgHeartDice", 3, true);
		hl.txtHeartResult = Txt(b, "txtHeartResult");
		hl.groupChoice = Add<CanvasGroup>(b, "groupChoice");
		// The High and Low buttons have no fields. They sit under groupChoice, which the panel
		// controls as a CanvasGroup.
		Btn(hl.groupChoice.gameObject, "btnHigh");
		Btn(hl.groupChoice.gameObject, "btnLow");
		hl.groupDice = Add<CanvasGroup>(b, "groupDice");
		hl.imgDice = Imgs(hl.groupDice.gameObject, "imgDice", 3, true);

		// btnFailed is a hidden container, not a Button. It holds the ads and ticket buttons and
		// four labels, txtButton0 to txtButton3.
		hl.btnFailed = Go(b, "btnFailed", false);
		hl.btnAds = Btn(hl.btnFailed, "btnAds");
		hl.txtAds = Txt(hl.btnAds, "txtAds");
		hl.btnTicket = Btn(hl.btnFailed, "btnTicket");
		hl.txtTicketCount = Txt(hl.btnTicket, "txtTicketCount");
		hl.txtButton = new Text[4];
		for (int i = 0; i < hl.txtButton.Length; i++)
			hl.txtButton[i] = Txt(hl.btnFailed, "txtButton" + i);
		hl.txtTicket = Txt(b, "txtTicket");

		// The reward panel starts hidden, with its bonus button inside.
		hl.panelReward = Go(b, "panelReward", false);
		hl.txtReward = Txt(hl.panelReward, "txtReward");
		hl.btnAdBonus = Btn(hl.panelReward, "btnAdBonus");
		hl.txtAdBonus = Txt(hl.btnAdBonus, "txtAdBonus");

		hl.txtLevel = Txt(b, "txtLevel");
		hl.gaugeUpgrade = Add<UIGauge>(b, "gaugeUpgrade");
		// Ten gauge pips, pip0 to pip9, each an inactive Image kept as a GameObject.
		hl.gaugeUpgrade.pips = new GameObject[10];
		for (int i = 0; i < hl.gaugeUpgrade.pips.Length; i++)
			hl.gaugeUpgrade.pips[i] = Img(hl.gaugeUpgrade.gameObject, "pip" + i, false).gameObject;
		hl.imgNew = Go(b, "imgNew", false);
		hl.btnPlay = Btn(b, "btnPlay", false).gameObject;
		hl.btnBikini = Btn(b, "btnBikini").gameObject;
		hl.txtBikini = Txt(hl.btnBikini, "txtBikini");
		hl.btnEvent = Btn(b, "btnEvent", false).gameObject;
		hl.barEventTimer = Add<Slider>(hl.btnEvent, "barEventTimer");
		hl.txtEventTimer = Txt(hl.btnEvent, "txtEventTimer");

		// The fade image and both sprite renderers start inactive.
		hl.imgFade = Img(hl.gameObject, "imgFade", false);
		hl.fadeOut = Add<SpriteRenderer>(hl, "fadeOut", false);
		hl.light = Add<SpriteRenderer>(hl, "light", false);
	}

	static void Trip(GameObject canvas)
	{
		TripPanel trip = Add<TripPanel>(canvas, "TripPanel");
		GameObject b = trip.body = Go(trip.gameObject, "body");
		trip.txtTalk = Txt(b, "txtTalk");
		trip.txtCount = Txt(b, "txtCount");
		// Two trip items. Item i gets 4 - i star toggles, so item 0 has star0 to star3 and item 1
		// has star0 to star2.
		trip.items = new UITripItem[2];
		for (int i = 0; i < 2; i++)
		{
			UITripItem item = trip.items[i] = Add<UITripItem>(b, "UITripItem" + i);
			item.imgItem = Img(item.gameObject, "imgItem");
			item.stars = Go(item.gameObject, "stars");
			for (int j = 0; j < 4 - i; j++)
				Add<Toggle>(item.stars, "star" + j);
		}

		CanvasGroup cells = Add<CanvasGroup>(b, "cellPanel");
		// The cast holds because Go gives every object a RectTransform.
		trip.cellPanel = (RectTransform)cells.transform;
		trip.cellGroup = Go(cells.gameObject, "cellGroup");
		// A 25-cell grid. Each cell is an Image with a UITripCell and a Button, and its inner
		// imgItem starts hidden.
		for (int i = 0; i < 25; i++)
		{
			UITripCell cell = Img(trip.cellGroup, "UITripCell" + i).gameObject.AddComponent<UITripCell>();
			cell.gameObject.AddComponent<Button>();
			cell.imgItem = Img(cell.gameObject, "imgItem", false);
		}
		// txtShow holds the btnShow button's transform.
		trip.txtShow = Btn(b, "btnShow").transform;

		trip.btnGift = Go(b, "btnGift", false);
		trip.btnGift.AddComponent<CanvasGroup>();
		trip.imgGiftBox = Imgs(trip.btnGift, "imgGiftBox", 3, true);
		trip.imgGift = Imgs(trip.btnGift, "imgGift", 3, false);
		// txtGift has four slots: 0, 1 and 3 come from gift images 0, 1 and 2, while slot 2 stays
		// null until the reward label fills it below.
		trip.txtGift = new[] { Txt(trip.imgGift[0], "txtGift"), Txt(trip.imgGift[1], "txtGift"), null, Txt(trip.imgGift[2], "txtGift") };
		trip.imgLight = Img(trip.btnGift, "imgLight", false).transform;

		trip.btnFailed = Go(b, "btnFailed", false);
		trip.btnAds = Btn(trip.btnFailed, "btnAds");
		trip.txtAds = Txt(trip.btnAds, "txtAds");
		Btn(trip.btnFailed, "btnCoin");

		trip.reward = Go(b, "reward", false);
		trip.imgReward = Img(trip.reward, "imgReward");
		// Fills slot 2, left null above, with the label under reward.
		trip.txtGift[2] = Txt(trip.reward, "txtGift");
		trip.btnBikini = Btn(b, "btnBikini").gameObject;
		trip.txtBikini = Txt(trip.btnBikini, "txtBikini");

		trip.imgFade = Img(trip.gameObject, "imgFade", false);
		trip.fadeOut = Add<SpriteRenderer>(trip, "fadeOut", false);
		trip.light = Add<SpriteRenderer>(trip, "light", false);
	}

	static void Popups(GameObject canvas)
	{
		CommonPopup common = Add<CommonPopup>(canvas, "CommonPopup");
		common.txtTitle = Txt(common, "txtTitle");
		common.txtMessage = Txt(common, "txtMessage");
		// Btn returns a Button, a Component, so Label's Component overload parents the fixed "OK"
		// text under the button.
		common.txtOK = Label(Btn(common.gameObject, "btnOK"), "txtOK", "OK");
		common.btnCancel = Btn(common.gameObject, "btnCancel").gameObject;
		common.txtCancel = Label(common.btnCancel.transform, "txtCancel", "Cancel");

		NotePopup note = Add<NotePopup>(canvas, "NotePopup");
		note.txtTitle = Txt(note, "txtTitle");
		note.txtNote = Txt(note, "txtNote");
		note.txtReward = Txt(note, "txtReward");
		note.txtOK = Label(Btn(note.gameObject, "btnOK"), "txtOK", "OK");
		note.btnCancel = Btn(note.gameObject, "btnCancel").gameObject;
		note.txtCancel = Label(note.btnCancel.transform, "txtCancel", "Cancel");

		ExitPopup exit = Add<ExitPopup>(canvas, "ExitPopup");
		// These labels get keys instead of text. LocalizedText fills them later, and only the
		// tip's object is kept.
		Loc(exit.gameObject, "txtTitle", "exit");
		Loc(exit.gameObject, "txtMessage", "exit_desc");
		exit.objTip = Loc(exit.gameObject, "txtTip", "tip_00");

		RebirthPopup rebirth = Add<RebirthPopup>(canvas, "RebirthPopup");
		Loc(rebirth.gameObject, "txtTitle", "rebirth");
		Loc(rebirth.gameObject, "txtMessage", "skill_rebirth_desc");

		FreeChargerPopup free = Add<FreeChargerPopup>(canvas, "FreeChargerPopup");
		GameObject box = Go(free.gameObject, "box");
		// The box cast holds because Go gives every object a RectTransform.
		free.tmBox = (RectTransform)box.transform;
		// Two charger buttons and two coin buttons. Each coin button has its own txtCoin label at
		// the same index.
		free.btnCharger = new[] { Btn(box, "btnCharger0"), Btn(box, "btnCharger1") };
		free.btnCoin = new[] { Btn(box, "btnCoin0"), Btn(box, "btnCoin1") };
		free.txtCoin = new[] { Txt(free.btnCoin[0], "txtCoin"), Txt(free.btnCoin[1], "txtCoin") };

		CloudPopup cloud = Add<CloudPopup>(canvas, "CloudPopup");
		cloud.txtLastSaved = Txt(cloud, "txtLastSaved");
		cloud.btnLoad = Btn(cloud.gameObject, "btnLoad");
		cloud.btnSave = Btn(cloud.gameObject, "btnSave");

		// The share popup gets no wired fields.
		Add<SharePopup>(canvas, "SharePopup");

		RealGirlPopup realGirl = Add<RealGirlPopup>(canvas, "RealGirlPopup");
		realGirl.txtName = Txt(realGirl, "txtName");
		realGirl.imgIcon = Img(realGirl.gameObject, "imgIcon");

		AlbumPopup album = Add<AlbumPopup>(canvas, "AlbumPopup");
		GameObject grid = Go(album.gameObject, "Grid");
		album.tmGrid = grid.transform;
		// 32 slots, one per real girl. AlbumPopup.Awake collects them in child order and calls
		// Init(i), so creation order here sets each slot's girl.
		for (int i = 0; i < 32; i++)
		{
			UIAlbumItem item = Btn(grid, "UIAlbumItem" + i).gameObject.AddComponent<UIAlbumItem>();
			// The background is the Image that Btn put on the item's object.
			item.imgBackground = item.GetComponent<Image>();
			item.imgGirl = Img(item.gameObject, "imgGirl");
			item.txtGoal = Txt(item, "txtGoal");
			item.imgBar = Go(item.gameObject, "imgBar", false);
		}

		AttendancePopup attendance = Add<AttendancePopup>(canvas, "AttendancePopup");
		grid = Go(attendance.gameObject, "Grid");
		attendance.tmGrid = grid.transform;
		// 28 attendance slots, each also given a UITweenScale, with its clear mark starting
		// hidden.
		for (int i = 0; i < 28; i++)
		{
			UIAttendanceItem item = Btn(grid, "UIAttendanceItem" + i).gameObject.AddComponent<UIAttendanceItem>();
			item.gameObject.AddComponent<UITweenScale>();
			item.imgIcon = Img(item.gameObject, "imgIcon");
			item.txtDate = Txt(item, "txtDate");
			item.txtCount = Txt(item, "txtCount");
			item.imgClear = Img(item.gameObject, "imgClear", false);
		}

		EventPopup offer = Add<EventPopup>(canvas, "EventPopup");
		// Three event blocks, all starting inactive.
		offer.objEvent = new[] { Go(offer.gameObject, "objEvent0", false), Go(offer.gameObject, "objEvent1", false), Go(offer.gameObject, "objEvent2", false) };
		offer.txtPrice = Txt(offer, "txtPrice");
	}

	/// <summary>Characters under one parent, each with its sprite, face, Girl and attack.</summary>
	static Transform Girls<T>(GameObject parent, string name, string prefix, int count) where T : BaseAttack
	{
		GameObject group = Go(parent, name);
		for (int i = 0; i < count; i++)
		{
			// {1:00} pads the index, so prefix "Girl" and i = 5 give "Girl05", which loads
			// "Girls/Girl05" and "Girls/Girl05_bikini".
			string id = string.Format("{0}{1:00}", prefix, i);
			GameObject go = Go(group, id);
			go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Girls/" + id);
			// The Girl and the attack component share the character's object. Program reaches the
			// attack through it and sends mouse messages to that object.
			Girl girl = go.AddComponent<Girl>();
			girl.imgFace = Add<SpriteRenderer>(go, "imgFace");
			girl.sprBikini = Resources.Load<Sprite>("Girls/" + id + "_bikini");
			go.AddComponent<T>();
		}
		return group.transform;
	}

	static void Prefab(string path, params Type[] types)
	{
		// The name is the text after the last '/'. With no '/', LastIndexOf gives -1, so the whole
		// path becomes the name.
		Resources.Register(path, new GameObject(path.Substring(path.LastIndexOf('/') + 1), types));
	}

	static EffectBase.Info Info(string name, Component parent)
	{
		// Every effect pool is given a prewarm of 5 and parented to the given component's
		// transform.
		return new EffectBase.Info { name = name, prefab = "Prefabs/Effect/" + name, parent = parent.transform, prewarm = 5 };
	}

	static Sprite[] Sprites(string format, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Resources.Load<Sprite>(string.Format(format, i));
		return sprites;
	}

	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		// Every object, cameras and managers included, gets a RectTransform, which is what lets
		// the RectTransform casts elsewhere succeed.
		GameObject go = new GameObject(name, typeof(RectTransform));
		// SetParent with false keeps local values. Objects with no parent become roots, the only
		// entry points Program walks.
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		else
			Roots.Add(go);
		// Activity is set after parenting. Inactive objects are still created and stay findable by
		// Program.
		go.SetActive(active);
		return go;
	}

	static T Root<T>(string name) where T : Component
	{
		// The cast picks the GameObject overload of Add. A bare null would be ambiguous between
		// the GameObject and Component overloads.
		return Add<T>((GameObject)null, name);
	}

	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Go(parent, name, active).AddComponent<T>();
	}

	static T Add<T>(Component parent, string name, bool active = true) where T : Component
	{
		// The Component overload parents the new object under that component's GameObject.
		return Add<T>(parent.gameObject, name, active);
	}

	static Text Txt(GameObject parent, string name, bool active = true) { return Add<Text>(parent, name, active); }
	static Text Txt(Component parent, string name, bool active = true) { return Add<Text>(parent, name, active); }
	static Image Img(GameObject parent, string name, bool active = true) { return Add<Image>(parent, name, active); }

	static Button Btn(GameObject parent, string name, bool active = true)
	{
		// The Image comes first, then the Button. The returned Button's Image stays reachable
		// through GetComponent, as the album items use it.
		return Add<Image>(parent, name, active).gameObject.AddComponent<Button>();
	}

	static Image[] Imgs(GameObject parent, string name, int count, bool active)
	{
		Image[] images = new Image[count];
		// Names are the base plus the index, so "imgEffect" with a count of 4 gives imgEffect0 to
		// imgEffect3, all with the same active state.
		for (int i = 0; i < count; i++)
			images[i] = Img(parent, name + i, active);
		return images;
	}

	/// <summary>A label with the scene's fixed text.</summary>
	static Text Label(Component parent, string name, string text)
	{
		Text label = Txt(parent, name);
		// The label stays active with its text set here.
		label.text = text;
		return label;
	}

	/// <summary>A label whose LocalizedText fills it from the key at Start.</summary>
	static GameObject Loc(GameObject parent, string name, string key)
	{
		LocalizedText text = Add<LocalizedText>(parent, name);
		// Only the key is set. The returned object is the label itself, not its parent.
		text.key = key;
		return text.gameObject;
	}
}
