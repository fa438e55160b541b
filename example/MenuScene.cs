using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

// The main menu "0_NewUI", as its scene file would hold it: the objects, names, components, field
// values and button wiring that UIController and the menu's panels look up or need. Art is blank.
public static class MenuScene
{
	const string Anchor = "UI Root/Camera/Anchor";

	public static void Build()
	{
		// services that live beside the UI
		CB cb = new GameObject("CB").AddComponent<CB>(); // a fresh one: the first CB ever made lives on (DontDestroyOnLoad)
		cb.AppIDAndroid = "android-app-id";
		cb.AppSignatureAndroid = "android-app-signature";
		cb.AppIDiOS = "ios-app-id";
		cb.AppSignatureiOS = "ios-app-signature";

		SoundManager sound = Add<SoundManager>("SoundManager");
		sound._backgroundMusic = Clip("MenuMusic");

		Add<GameAnalytics>("GameAnalytics");

		UIHandler fb = Add<UIHandler>("FB");

		// the UI root, its camera and the screen anchor
		GameObject root = Obj("UI Root");
		root.AddComponent<UIRoot>();
		Add<Camera>("UI Root/Camera");
		GameObject anchor = Obj(Anchor);
		anchor.AddComponent<UIAnchor>();
		anchor.AddComponent<BannerSize>();
		UIController ui = root.AddComponent<UIController>();

		// a screen-wide background the pause/menu sprites are sized against
		UISprite background = Add<UISprite>(Anchor + "/BackgroundSprite");
		background.spriteName = "bg";
		Obj(Anchor + "/BackgroundSprite").AddComponent<backgroundAdjustment>().PauseBackground = background;

		// ---- main screen
		string main = Anchor + "/MainScreenPanel";
		Obj(main).AddComponent<UIPanel>();
		Obj(main).AddComponent<BannerSize>();
		Add<UITexture>(main + "/Background");
		Obj(main + "/Background").AddComponent<ResolutionCheck>();
		Add<UISprite>(main + "/Logo").spriteName = "logo";
		Obj(main + "/Logo").AddComponent<scaleAspectRatio>();
		Add<UISprite>(main + "/Sprite_empty").spriteName = "empty";
		Obj(main + "/Sprite_empty").AddComponent<positionadjustment>();

		Obj(main + "/chaseUI").AddComponent<positionadjustment>();
		GameObject btnChase = Btn(main + "/chaseUI/BtnChaseMode", root, "ChaseModePressed", "Chase Mode");

		Obj(main + "/storyUiElements").AddComponent<positionadjustment>();
		GameObject btnPlanes = Btn(main + "/storyUiElements/BtnPlanes", root, "PlanePressed", "Planes");
		GameObject btnStore = Btn(main + "/storyUiElements/BtnStore", root, "StorePressed", "Store");
		GameObject btnScores = Btn(main + "/storyUiElements/BtnScores", root, "ScoresPressed", "Scores");
		Btn(main + "/storyUiElements/BtnLeaderboard", root, "LeaderboardPressed", "Leaderboard");
		Btn(main + "/storyUiElements/BtnFriends", root, "FriendPressed", "Friends");

		// the stats panel (mineStats finds these children)
		string stats = main + "/Stats";
		Obj(stats).AddComponent<mineStats>();
		Label(stats + "/Coin/lblCoin", "0");
		Label(stats + "/Gem/lblGem", "0");
		Label(stats + "/Magnet/lblMagnet", "0");
		Label(stats + "/Speed/lblSpeed", "0");
		Label(stats + "/lblScoreCount", "0");
		Label(stats + "/Marker/lblMarker", "0");

		// the player's picture
		Add<UITexture>(main + "/UserImage");
		Obj(main + "/UserImage").AddComponent<userImage>();

		// days until release
		CountDown countDown = Add<CountDown>(main + "/CountDown");
		countDown.releaseDateLabel = Label(main + "/CountDown/Label", "");

		// "Slider": its listener names SliderControl.ValueChange, which shows the value on the label
		UISlider slider = Add<UISlider>(main + "/Slider");
		slider.value = 1f;
		SliderControl sliderControl = Obj(main + "/Slider").AddComponent<SliderControl>();
		sliderControl.slider = Label(main + "/Slider/Value", "").gameObject;
		slider.onChange.Add(new EventDelegate(sliderControl, "ValueChange"));

		// ---- a dialog (ClickHandler): opened from the social anchor, it blocks the four menu buttons
		GameObject social = Obj("UI Root/Camera/AnchorSocial");
		social.AddComponent<UIAnchor>();
		social.AddComponent<AnchorAnchor>();
		string dialog = Anchor + "/Dialog";
		ClickHandler clickHandler = Add<ClickHandler>(dialog);
		Add<UISprite>(dialog + "/Background").spriteName = "dialog";
		clickHandler.play = btnChase.GetComponent<BoxCollider>();
		clickHandler.leader = btnScores.GetComponent<BoxCollider>();
		clickHandler.coin = btnStore.GetComponent<BoxCollider>();
		clickHandler.plane = btnPlanes.GetComponent<BoxCollider>();
		clickHandler.label = Label(dialog + "/Label", "");
		clickHandler.result = Label(dialog + "/Result", "");
		clickHandler.input = Add<UIInput>(dialog + "/Input");
		// wired through UIButton.onClick, which calls ClickHandler directly (the dialog is off when opened)
		ClickButton(dialog + "/BtnClose", clickHandler, "Hide", "Close");
		ClickButton("UI Root/Camera/AnchorSocial/BtnDialog", clickHandler, "Display", "Invite");
		Obj(dialog).SetActive(false);

		BuildPlaneSelection(ui);

		// ---- store
		string store = Anchor + "/StorePanel";
		Add<StorePanelController>(store);
		Label(store + "/Title", "Store");

		BuildScores(fb);

		// ---- pop-ups and loading
		string confirm = Anchor + "/ConfirmationPopUp";
		Label(confirm + "/Label", "Buy this plane?");
		Btn(confirm + "/BtnYes", root, "yes", "Yes");
		Btn(confirm + "/BtnNo", root, "no", "No");
		ui._confirmationPopUp = Obj(confirm);
		Obj(confirm).SetActive(false);

		string waiting = Anchor + "/WaitingPopUp";
		Label(waiting + "/Label", "Not enough tokens");
		ui._waitingPopUp = Obj(waiting);
		Obj(waiting).SetActive(false);

		string loading = Anchor + "/LoadingPanel";
		ui.LoadingPanel = Obj(loading);
		ui._loadingPercentage = Label(loading + "/Label", "Loading 0%");
		Add<UIProgressBar>(loading + "/Progress Bar").value = 0f;
		Add<UISprite>(loading + "/LoadingAnim").spriteName = "loading";
		Obj(loading + "/LoadingAnim").AddComponent<BannerSize>();
		Obj(loading).SetActive(false);
	}

	// PlaneSelection: the list of planes (FillPlaneList), the turning model (PlaneDisplay), the
	// buy/select buttons (PlaneSelectionButtonHandler) and the cards (PlaneLockManager, PlanePurchase).
	static void BuildPlaneSelection(UIController ui)
	{
		string panel = Anchor + "/PlaneSelection";
		Obj(panel).AddComponent<UIPanel>();
		Btn(panel + "/BtnBack", ui.gameObject, "PlaneSelectionBack", "Back");

		PlaneDisplay display = Add<PlaneDisplay>(panel + "/PlaneDisplay");
		display.transform.localPosition = new Vector3(0f, 120f, -200f);

		// the buttons under the model
		string buttons = panel + "/Buttons";
		PlaneSelectionButtonHandler handler = Add<PlaneSelectionButtonHandler>(buttons);
		GameObject buy = Btn(buttons + "/Buy", handler.gameObject, "BuyPressed", "Buy");
		UIButton buyButton = buy.AddComponent<UIButton>();
		GameObject select = Btn(buttons + "/Select", handler.gameObject, "SelectPressed", "Select");
		GameObject selected = Label(buttons + "/Selected", "Selected").gameObject;
		buy.SetActive(false);
		select.SetActive(false);
		selected.SetActive(false);
		Set(handler, "ui", ui);
		Set(handler, "btnObjBuy", buyButton);
		Set(handler, "btnObjSelect", select);
		Set(handler, "lblObjSelected", selected);

		// the list: one entry per plane, made from the list-entry prefab
		PlaneInfo[] planes = Planes();
		string list = panel + "/PlaneList";
		UIScrollView scrollView = Add<UIScrollView>(list);
		Obj(list).AddComponent<UIPanel>();
		Obj(list).transform.localPosition = new Vector3(-600f, -200f, 0f);
		GameObject grid = Obj(list + "/Grid");
		UIGrid uiGrid = grid.AddComponent<UIGrid>();
		uiGrid.cellWidth = 200f;
		uiGrid.cellHeight = 100f;
		FillPlaneList fill = grid.AddComponent<FillPlaneList>();
		Set(fill, "scrollView", scrollView);
		Set(fill, "display", display);
		Set(fill, "planes", planes);
		Set(fill, "listEntry", ListEntryPrefab());

		// the cards: a card shows its parts only inside the limits; the lock manager marks bought planes
		for (int i = 0; i < planes.Length; i++)
		{
			PlaneInfo info = planes[i];
			string card = panel + "/Cards/Card" + (int)info.id;
			PlanePurchase purchase = Add<PlanePurchase>(card);
			purchase.leftLimit = -700f;
			purchase.rightLimit = 700f;
			Obj(card).transform.localPosition = new Vector3(-300f + 250f * i, 300f, 0f);
			string lockPath = card + "/" + (info.id == PlaneIdentifier.PlaneIDs.DEFAULT
				? " 5Sprite_originalPlane"
				: (int)info.id + "Sprite_" + PlaneIdentifier.GetName(info.id).ToLowerInvariant() + "Plane");
			PlaneLockManager lockManager = Add<PlaneLockManager>(lockPath);
			lockManager.Key = PlaneIdentifier.GetDBKey(info.id);
			Add<UISprite>(lockPath + "/UnlockImage").spriteName = "unlocked";
			lockManager.PurchaseButton = Add<UIButton>(lockPath + "/PurchaseButton");
			Add<UISprite>(lockPath + "/PurchaseButton/Background").spriteName = "btn-purchase";
			Label(lockPath + "/PurchaseButton/Label", "Buy " + info.price);
			Label(card + "/Name", info.planeName);
		}
	}

	// Every plane the list offers: price in tokens, markers needed before it can be bought.
	static PlaneInfo[] Planes()
	{
		var table = new List<KeyValuePair<PlaneIdentifier.PlaneIDs, int[]>>
		{
			Plane(PlaneIdentifier.PlaneIDs.DEFAULT, 0, 0),
			Plane(PlaneIdentifier.PlaneIDs.FIRE, 250, 0),
			Plane(PlaneIdentifier.PlaneIDs.WATER, 400, 3),
			Plane(PlaneIdentifier.PlaneIDs.LEAF, 500, 5),
			Plane(PlaneIdentifier.PlaneIDs.CLOUD, 600, 6),
			Plane(PlaneIdentifier.PlaneIDs.LIGHTNING, 750, 8),
			Plane(PlaneIdentifier.PlaneIDs.FRIED, 800, 10),
			Plane(PlaneIdentifier.PlaneIDs.ICE, 900, 12),
			Plane(PlaneIdentifier.PlaneIDs.BEAST, 1000, 15),
			Plane(PlaneIdentifier.PlaneIDs.DARK, 1200, 18),
			Plane(PlaneIdentifier.PlaneIDs.PIZZA, 2000, 20),
			Plane(PlaneIdentifier.PlaneIDs.SPARK, 3000, 30),
			Plane(PlaneIdentifier.PlaneIDs.KAMI, 5000, 50),
		};
		var planes = new PlaneInfo[table.Count];
		for (int i = 0; i < table.Count; i++)
		{
			PlaneIdentifier.PlaneIDs id = table[i].Key;
			planes[i] = new PlaneInfo
			{
				id = id,
				price = table[i].Value[0],
				markerUnlockRequirement = table[i].Value[1],
				planeName = PlaneIdentifier.GetName(id),
				powerMultiplier = PlaneIdentifier.GetPowerMultiplier(id),
				prefab = PlanePrefab(id),
			};
		}
		return planes;
	}

	static KeyValuePair<PlaneIdentifier.PlaneIDs, int[]> Plane(PlaneIdentifier.PlaneIDs id, int price, int markers)
	{
		return new KeyValuePair<PlaneIdentifier.PlaneIDs, int[]>(id, new[] { price, markers });
	}

	// A plane model: a mesh named after the plane.
	static GameObject PlanePrefab(PlaneIdentifier.PlaneIDs id)
	{
		GameObject prefab = Engine.Asset("Plane_" + PlaneIdentifier.GetName(id));
		prefab.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Paper_Plane_" + PlaneIdentifier.GetName(id) };
		prefab.AddComponent<MeshRenderer>();
		return prefab;
	}

	// The list entry: a clickable name (PlaneSelected.Clicked) that drags the list.
	static GameObject ListEntryPrefab()
	{
		GameObject entry = Engine.Asset("PlaneListEntry");
		entry.AddComponent<BoxCollider>().size = new Vector3(180f, 80f, 1f);
		UIButtonMessage message = entry.AddComponent<UIButtonMessage>();
		message.functionName = "Clicked";
		entry.AddComponent<PlaneSelected>();
		entry.AddComponent<UIDragScrollView>();
		Label("Label", "", entry).fontSize = 63;
		return entry;
	}

	// Scores: rows filled by UIHandler ("FB"), recycled by testscroll as they pass ColliderUp/ColliderDown,
	// moved by the scroll buttons (ScrollMovementAttachment starts a ScrollMoveOnButton on the view).
	// The view is turned a quarter: its rows run top-first along its own y, which the scroll buttons'
	// x steps (in the panel) move along.
	static void BuildScores(UIHandler fb)
	{
		string panel = Anchor + "/Scores";
		Obj(panel).AddComponent<UIPanel>();
		GameObject ui = Obj("UI Root");
		Btn(panel + "/BtnBack", ui, "ScoreBack", "Back");

		string view = panel + "/ScrollView";
		GameObject viewObj = Obj(view);
		viewObj.AddComponent<UIScrollView>();
		viewObj.AddComponent<UIPanel>();
		viewObj.AddComponent<ScrollMovementAttachment>();
		viewObj.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);

		const int rows = 4;
		const float rowStep = 80f;
		fb._rows = new GameObject[rows];
		for (int i = 0; i < rows; i++)
		{
			string row = view + "/Row" + i;
			GameObject rowObj = Obj(row);
			rowObj.tag = "trap";
			rowObj.transform.localPosition = new Vector3(0f, -rowStep * i, 0f);
			rowObj.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 10f);
			rowObj.AddComponent<UIDragScrollView>().scrollView = viewObj.GetComponent<UIScrollView>();
			Add<UITexture>(row + "/FBImage");
			Label(row + "/NameLabel", "");
			Label(row + "/RankLabel", "");
			Label(row + "/ScoreLabel", "");
			fb._rows[i] = rowObj;
		}

		// the recyclers: "up" is before the first row, "down" after the last one
		Recycler(panel + "/ColliderUp", -120f);
		Recycler(panel + "/ColliderDown", rowStep * (rows - 1) + 140f);

		// the tabs refill the rows and point the scroll buttons at this view (scrolltargets.click)
		GameObject tabLeader = Btn(panel + "/BtnLeaderboard", ui, "LeaderboardPressed", "Leaderboard");
		Tab(tabLeader, viewObj);
		GameObject tabFriends = Btn(panel + "/BtnFriends", ui, "FriendPressed", "Friends");
		Tab(tabFriends, viewObj);

		Btn(panel + "/scrollleft_button", viewObj, "ScrollLeftPressed", "<");
		Btn(panel + "/scrollright_button", viewObj, "ScrollRightPressed", ">");
		Obj(panel + "/BtnBack").transform.localPosition = new Vector3(-400f, 260f, 0f);
		tabLeader.transform.localPosition = new Vector3(-100f, 260f, 0f);
		tabFriends.transform.localPosition = new Vector3(100f, 260f, 0f);
		Obj(panel + "/scrollleft_button").transform.localPosition = new Vector3(-400f, -260f, 0f);
		Obj(panel + "/scrollright_button").transform.localPosition = new Vector3(400f, -260f, 0f);
	}

	static void Recycler(string path, float x)
	{
		GameObject go = Obj(path);
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(100f, 400f, 10f);
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<testscroll>();
	}

	static void Tab(GameObject tab, GameObject target)
	{
		tab.AddComponent<scrolltargets>().Target = target;
		tab.AddComponent<UIButtonMessage>().functionName = "click";
	}

	// A menu button: collider, UIButtonMessage to the handler, and its caption.
	static GameObject Btn(string path, GameObject target, string functionName, string caption)
	{
		GameObject go = Button(path, target, functionName);
		go.GetComponent<BoxCollider>().size = new Vector3(160f, 60f, 1f);
		Label(path + "/Label", caption);
		return go;
	}

	// A button whose UIButton.onClick calls METHOD on TARGET, and its caption.
	static void ClickButton(string path, MonoBehaviour target, string method, string caption)
	{
		Add<BoxCollider>(path).size = new Vector3(160f, 60f, 1f);
		Add<UIButton>(path).onClick.Add(new EventDelegate(target, method));
		Label(path + "/Label", caption);
	}
}
