/*
 * Builds every prefab and both scenes of the game in code. Register creates the prefabs, hands
 * them to Engine.RegisterPrefab and registers BuildLobby and BuildGame as the scene builders.
 * Small helpers create each object with a RectTransform, add components by type through one cached
 * reflective call to the generic AddComponent, then size it and wire it. The scene builders work
 * top-down: they make a canvas root, fill each screen's or zone's container and assign the
 * references its script reads. The lock-container and meld-line prefabs are kept in static fields
 * that BuildLockScreen and BuildSeat read, so Register must run before either scene is built.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FlyingWormConsole3;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// What the Unity editor would have saved: the prefabs and the Lobby and Game scenes, built in code with their
/// components and inspector references. Objects get unique names, which the player's typed commands use.
/// </summary>
public static class Scenes
{
    public const string Lobby = "Lobby";
    public const string Game = "Game";

    /// <summary>
    /// The parameterless AddComponent overload is the generic AddComponent&lt;T&gt;(). It is looked
    /// up once here and closed over each requested type with MakeGenericMethod, which lets Make and
    /// Root take their component lists as Type values.
    /// </summary>
    static readonly MethodInfo AddComponentMethod = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes);
    /// <summary>
    /// Set only by Register. The scene builders copy these references into LockScreenUI and every
    /// MeldZoneScript, so building a scene before Register leaves those references null.
    /// </summary>
    static GameObject _lockContainerPrefab, _meldLinePrefab;

    /// <summary>Registers the prefabs (under the names PrefabData.json gives) and both scenes.</summary>
    public static void Register()
    {
        // A null parent sends Piece down the Root path, so the registered tile is an inactive
        // prefab root rather than a child of a scene.
        Engine.RegisterPrefab("Piece", Piece(null, "Piece").gameObject);
        Engine.RegisterPrefab("ItemImage", Root("ItemImage", typeof(Image)));
        Engine.RegisterPrefab("StackedPile", Root("StackedPile", typeof(Image), typeof(StackedPieces)));
        Engine.RegisterPrefab("CreditItem", CreditItem());
        Engine.RegisterPrefab("Tag", Tag());
        Engine.RegisterPrefab("AudioEffects", Root("AudioEffects", typeof(AudioEffects)));
        Engine.RegisterPrefab("AudioSoundtrack", Root("AudioSoundtrack", typeof(AudioSoundtrack)));
        // The assignment inside the argument both registers the panel and keeps it for
        // BuildLockScreen, which gives it to LockScreenUI as its prefab.
        Engine.RegisterPrefab("LockScreenContainer", _lockContainerPrefab = LockContainer(null).gameObject);
        Engine.RegisterPrefab("MeldLine", _meldLinePrefab = MeldLine());
        SceneManager.RegisterScene(Lobby, BuildLobby);
        SceneManager.RegisterScene(Game, BuildGame);
    }

    // ------------------------------------------------------------------ helpers

    /// <summary>A UI object under parent (or a scene root) with these components, added in order.</summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // Every object starts with a RectTransform, which is what lets the Rt helpers cast
        // transform without a check.
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps the new object's local position, rotation and scale as set, rather
        // than adjusting them to hold a world position.
        if (parent != null)
            go.transform.SetParent(parent, false);
        foreach (Type type in components)
            AddComponentMethod.MakeGenericMethod(type).Invoke(go, null);
        return go;
    }

    static T Make<T>(string name, Transform parent, params Type[] before) where T : Component
    {
        GameObject go = Make(name, parent, before);
        // Reuses a T that is already on the object, for example one pulled in because a listed
        // component requires it, and adds a fresh one otherwise.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A prefab root: inactive while it is built, so no message reaches it before it is registered.</summary>
    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // The object is deactivated before any component is added, so Awake and OnEnable of its
        // components are deferred until an instance is activated.
        go.SetActive(false);
        foreach (Type type in components)
            AddComponentMethod.MakeGenericMethod(type).Invoke(go, null);
        return go;
    }

    static RectTransform Rt(GameObject go) { return (RectTransform)go.transform; }
    static RectTransform Rt(Component c) { return (RectTransform)c.transform; }
    /// <summary>
    /// A bare container: a named RectTransform under parent, with optional components, returned as
    /// its rect for sizing.
    /// </summary>
    static RectTransform Box(string name, Transform parent, params Type[] components) { return Rt(Make(name, parent, components)); }

    static T Size<T>(T c, float width, float height) where T : Component
    {
        // Sets sizeDelta, which equals the width and height only while the anchors are left at
        // their default single point.
        Rt(c).sizeDelta = new Vector2(width, height);
        return c;
    }

    static Image Img(string name, Transform parent) { return Make<Image>(name, parent); }
    static Button Btn(string name, Transform parent) { return Make<Button>(name, parent, typeof(Image)); }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = Make<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>NameButton among the images, NameText among the texts.</summary>
    static ButtonTextPair Pair(string name, Transform images, Transform texts, string label)
    {
        // For the name "Login" this yields a LoginButton under images and a LoginText under texts,
        // keeping both names unique and the pair in their separate containers.
        return new ButtonTextPair { ButtonComponent = Btn(name + "Button", images), TextComponent = Text(name + "Text", texts, label) };
    }

    static ScrollRect Scroll(string name, Transform parent, string contentName)
    {
        ScrollRect scroll = Make<ScrollRect>(name, parent, typeof(Image));
        // The content is a child of the scroll object itself, not of a separate viewport object.
        scroll.content = Box(contentName, scroll.transform);
        return scroll;
    }

    static Canvas CanvasRoot(string name)
    {
        // 1280 by 720 is the reference screen. Full-screen containers elsewhere use the same size,
        // and positions such as the shop's offset are measured against it.
        return Size(Make<Canvas>(name, null), 1280f, 720f);
    }

    static void EventSystemRoot()
    {
        // Each scene gets its own EventSystem object driven by CustomStandaloneInputModule.
        Make("EventSystem", null, typeof(EventSystem), typeof(CustomStandaloneInputModule));
    }

    // ------------------------------------------------------------------ prefabs

    /// <summary>A tile: image, number, joker image and steal badge; draggable in reorderable lists.</summary>
    static PieceScript Piece(Transform parent, string name)
    {
        // A null parent makes an inactive prefab root. Otherwise the tile lives inside a scene, as
        // the trump tile does.
        GameObject go = parent == null ? Root(name) : Make(name, parent);
        Image image = go.AddComponent<Image>();
        LayoutElement layout = go.AddComponent<LayoutElement>();
        // The preferred sizes serve layout groups. The sizeDelta set below gives the same size
        // when the tile is placed freely, as on board rows.
        layout.preferredWidth = DataValues.PIECE_WIDTH;
        layout.preferredHeight = DataValues.PIECE_HEIGHT;
        ReorderableListElement element = go.AddComponent<ReorderableListElement>();
        PieceScript piece = go.AddComponent<PieceScript>();
        Size(piece, DataValues.PIECE_WIDTH, DataValues.PIECE_HEIGHT);
        piece.ImageComponent = image;
        piece.LayoutElement = layout;
        piece.RectTransform = Rt(go);
        piece.ReorderableListElementComponent = element;
        // Child names are built from the tile's own name, so the prefab gets PieceNumber and the
        // trump tile gets TrumpPieceNumber, and the two never clash.
        piece.TextDisplay = Text(name + "Number", go.transform, string.Empty);
        piece.JollyImage = Img(name + "Joker", go.transform);
        piece.StealOwnership = Img(name + "StealBadge", go.transform);
        piece._fontSize = DataValues.FONT_SIZE_DEFAULT_PIECE;
        return piece;
    }

    static GameObject CreditItem()
    {
        GameObject go = Root("CreditItem", typeof(Image), typeof(LayoutElement), typeof(CreditItemView));
        Transform t = go.transform;
        CreditItemView view = go.GetComponent<CreditItemView>();
        view.URLImage = Img("CreditItemIcon", t);
        view.TagImage = Img("CreditItemTag", t);
        view.ValueDisplay = Text("CreditItemValue", t, "0");
        view.CostDisplay = Text("CreditItemCost", t, string.Empty);
        // The old-cost text sits inside its own image box, CreditItemOld, rather than straight
        // under the item.
        view.OldCostDisplay = Text("CreditItemOldValue", Box("CreditItemOld", t, typeof(Image)), string.Empty);
        view.TagsContainer = Box("CreditItemTags", t);
        view.BuyButton = Btn("BuyButton", t);
        view.SMSBuyButton = Btn("SMSBuyButton", t);
        return go;
    }

    static GameObject Tag()
    {
        GameObject go = Root("Tag", typeof(CreditItemTagView));
        CreditItemTagView view = go.GetComponent<CreditItemTagView>();
        view.URLImage = Img("TagImage", go.transform);
        view.ContentDisplay = Text("TagText", go.transform, string.Empty);
        return go;
    }

    /// <summary>The lock screen's panel: message, icon, Facebook login and close buttons.</summary>
    static LockScreenContainer LockContainer(Transform parent)
    {
        // The prefab and the copy inside the lock screen share this one name.
        const string name = "LockScreenContainer";
        GameObject go = parent == null ? Root(name) : Make(name, parent);
        // The panel covers the full 1280 by 720 reference screen.
        LockScreenContainer container = Size(go.AddComponent<LockScreenContainer>(), 1280f, 720f);
        container.DisplayMessage = Text("LockMessage", go.transform, string.Empty);
        container.ErrorIconImage = Img("LockIcon", go.transform);
        container.FacebookLoginButton = Btn("LockFacebookButton", go.transform);
        container.CloseButton = Btn("LockCloseButton", go.transform);
        return container;
    }

    /// <summary>One meld of a meld zone: a sideways scrolling reorderable row of tiles.</summary>
    static GameObject MeldLine()
    {
        GameObject go = Root("MeldLine", typeof(Image), typeof(ScrollRect), typeof(LayoutElement));
        go.GetComponent<LayoutElement>().preferredHeight = DataValues.PIECE_HEIGHT;
        // The one content rect serves both the ScrollRect and MeldLine, so the rows being scrolled
        // are the rows MeldLine reorders.
        RectTransform content = Box("MeldLineContent", go.transform);
        go.GetComponent<ScrollRect>().content = content;
        MeldLine line = go.AddComponent<MeldLine>();
        line.Content = content;
        // As on the discard zone's list, IsDraggable is set to false on this row.
        line.IsDraggable = false;
        return go;
    }

    // ------------------------------------------------------------------ Lobby

    static void BuildLobby()
    {
        // The program's root comes first: its Awake loads the data assets and adds the event system the others use.
        Make("Overlord", null, typeof(Overlord), typeof(ConsoleProRemoteServer), typeof(LocalAndPushNotificationsManager));
        // The lock screen is its own root, not a child of LobbyCanvas. It is built right after
        // Overlord and before the lobby canvas exists.
        BuildLockScreen();
        EventSystemRoot();

        Transform canvas = CanvasRoot("LobbyCanvas").transform;
        // MainMenu is created before its screens and then holds the login and lobby screens built
        // next.
        MainMenuGUI menu = Make<MainMenuGUI>("MainMenu", canvas);
        menu.LoginScreen = BuildLoginScreen(canvas);
        menu.LobbyScreen = BuildLobbyScreen(canvas);
        GoxShopScreenUI shop = BuildShop(canvas);
        // The shop button lives in the lobby container, but its listener captures the shop built
        // just before it, so the shop must exist before this line.
        Btn("ShopButton", menu.LobbyScreen.Container).onClick.AddListener(() => shop.EnterViewport());
        BuildSmsInstructions(canvas);

        PopupOfferController popup = Make<PopupOfferController>("PopupOffer", canvas);
        popup.Container = Size(Box("PopupOfferContainer", popup.transform), 800f, 500f);
        popup.OfferWallButton = Btn("PopupOfferWallButton", popup.Container);
        // The popup's container starts hidden, and the controller's own object stays active.
        popup.Container.gameObject.SetActive(false);

        Make("PaymentsLoading", canvas, typeof(Image), typeof(PaymentsLoadingView));
        Make("DevTools", canvas, typeof(DevTools));

        // Built last, the loading screen is the canvas's last child. Later UI siblings draw over
        // earlier ones, so it covers every other lobby screen.
        LoadingScreen loading = Make<LoadingScreen>("LoadingScreen", canvas);
        loading.Container = Size(Box("LoadingContainer", loading.transform), 1280f, 720f);
        loading.ProgressBar = Img("LoadingBar", loading.Container);
        loading.ProgressDisplay = Text("LoadingText", loading.Container, "0%");
    }

    /// <summary>The error overlay: its own canvas root, kept across scenes; the panel starts closed.</summary>
    static void BuildLockScreen()
    {
        // A separate Canvas root, so this overlay does not depend on either scene's canvas.
        GameObject root = Make("LockScreen", null, typeof(Canvas));
        Size(Rt(root), 1280f, 720f);
        LockScreenUI ui = root.AddComponent<LockScreenUI>();
        LockScreenContainer panel = LockContainer(root.transform);
        // LockScreenUI is pointed at the same message, icon and close button the panel holds, so
        // both scripts drive the same objects.
        ui.Container = Rt(panel);
        ui.DisplayMessage = panel.DisplayMessage;
        ui.ErrorIconImage = panel.ErrorIconImage;
        ui.CloseButton = panel.CloseButton;
        ui.UpdateAppButton = Btn("UpdateAppButton", panel.transform);
        ui.RecoverIPButton = Btn("RecoverIPButton", panel.transform);
        // Comes from Register; it stays null if Register has not run.
        ui.LockScreenContainerPrefab = _lockContainerPrefab;
        // Only the panel is deactivated; the root and its LockScreenUI stay active.
        panel.gameObject.SetActive(false);
    }

    static LoginScreenUI BuildLoginScreen(Transform canvas)
    {
        LoginScreenUI ui = Make<LoginScreenUI>("LoginScreen", canvas);
        // The chained assignment sets Container and keeps a local handle to it for the children
        // below.
        RectTransform c = ui.Container = Size(Box("LoginContainer", ui.transform), 1280f, 720f);
        ui.VerifyVersionContainer = Box("VersionCheck", c);
        Text("VersionCheckText", ui.VerifyVersionContainer, "Checking the game version...");
        // The same container is passed for images and texts, so each button and its label share a
        // parent here.
        ui.LoginButton = Pair("Login", c, c, "Login");
        ui.LoginGuestButton = Pair("Guest", c, c, "Play as guest");
        ui.LoginFBButton = Pair("Facebook", c, c, "Login with Facebook");
        return ui;
    }

    static LobbyScreenUI BuildLobbyScreen(Transform canvas)
    {
        LobbyScreenUI ui = Make<LobbyScreenUI>("LobbyScreen", canvas);
        RectTransform c = ui.Container = Size(Box("LobbyContainer", ui.transform), 1280f, 720f);

        LobbyScrollArea area = Make<LobbyScrollArea>("LobbyScroll", c, typeof(Image), typeof(ScrollRect));
        Size(area, 1280f, 400f);
        area.ScrollRect = area.GetComponent<ScrollRect>();
        // The 1600-wide content is 320 wider than the 1280-wide scroll area, and that overflow is
        // what scrolls sideways.
        area.ScrollRect.content = Size(Box("LobbyRooms", area.transform), 1600f, 400f);
        // Makes four rooms, Room0 to Room3, with RoomId equal to the loop index.
        for (int i = 0; i < 4; i++)
        {
            TweenedRoomScrollButton room = Make<TweenedRoomScrollButton>("Room" + i, area.ScrollRect.content,
                typeof(Image), typeof(LayoutElement), typeof(ScaleTweenOnClick));
            room.RoomId = i;
            // Child is the room's image rect, a separate object from the room's own Image.
            room.Child = Rt(Img("Room" + i + "Image", room.transform));
        }
        ui.LobbyScrollArea = area;

        BuildDailyBonus(c);
        RectTransform header = Box("LobbyHeader", c);
        Text("LobbyGox", header, "0");
        CurrencySymbol gox = Make<CurrencySymbol>("GoxSymbol", header, typeof(Image));
        // Contaier is left as the field is named and is given the symbol's own Image.
        gox.Contaier = gox.GetComponent<Image>();
        Text("LobbyChips", header, "0");
        CurrencySymbol chips = Make<CurrencySymbol>("ChipsSymbol", header, typeof(Image));
        chips.Contaier = chips.GetComponent<Image>();
        AchievementImage achievement = Make<AchievementImage>("AchievementImage", header);
        achievement.Texture = Img("AchievementTexture", achievement.transform);
        achievement.Overlay = Img("AchievementOverlay", achievement.transform);
        Make("LanguageDropdown", header, typeof(Image), typeof(Dropdown), typeof(SetLanguageDropdown));
        return ui;
    }

    static void BuildDailyBonus(Transform parent)
    {
        DailyBonusManager manager = Make<DailyBonusManager>("DailyBonus", parent);
        Transform t = manager.transform;
        Button button = Btn("DailyBonusButton", t);
        button.gameObject.AddComponent<ScaleTweenOnClick>();
        manager.DailyBonusView = button.gameObject.AddComponent<DailyBonusView>();
        Image icon = Img("DailyBonusIcon", button.transform);
        manager.ValueDisplay = Text("DailyBonusValue", button.transform, "0");
        // The Localize component sits on the title text, and its term is written straight into
        // mTerm.
        manager.TitleLocalizeDisplay = Text("DailyBonusTitle", button.transform, string.Empty).gameObject.AddComponent<Localize>();
        manager.TitleLocalizeDisplay.mTerm = "STR_HEADER_DAILY";
        manager.CountdownDisplay = Text("DailyBonusCountdown", button.transform, "00:00:00");
        // Images holds the button's background and the icon. ObjectsToHide holds the icon and the
        // value text, so the background and title are not in that list.
        manager.Images = new[] { button.GetComponent<Image>(), icon };
        manager.ObjectsToHide = new[] { icon.gameObject, manager.ValueDisplay.gameObject };
    }

    /// <summary>The shop: a header over the GOX and chips sections, each with its tab button and item list. Its
    /// panel waits above the screen, where ScreenUI slides it out to.</summary>
    static GoxShopScreenUI BuildShop(Transform canvas)
    {
        GoxShopScreenUI shop = Make<GoxShopScreenUI>("GoxShop", canvas);
        RectTransform c = shop.Container = Size(Box("GoxShopContainer", shop.transform), 1280f, 720f);
        // With default centred pivots, the 720-tall panel centred at y 720 spans 360 to 1080. The
        // canvas top edge is at 360, so the panel sits just outside the screen, directly above it.
        c.localPosition = new Vector3(0f, 720f, 0f);
        shop.Header = Make<HeaderUI>("GoxShopHeader", c, typeof(Image));
        shop.OfferWallButton = Btn("OfferWallButton", c);
        // The close listener captures shop, which is fully set up by the time a click can arrive.
        Btn("ShopCloseButton", c).onClick.AddListener(() => shop.ExitViewport());
        // The GOX tab sits at y 150 and the chips tab at y 50, both on the shop's left.
        ShopSection(c, "Gox", GoxShopScreenUI.GoxShopSection.GOX, 150f);
        ShopSection(c, "Chips", GoxShopScreenUI.GoxShopSection.CHIPS, 50f);
        return shop;
    }

    /// <summary>The section's tab button sits at the height y on the shop's left, where the header moves to.</summary>
    static void ShopSection(Transform shop, string name, GoxShopScreenUI.GoxShopSection kind, float y)
    {
        BtnGoToSectionUI tab = Make<BtnGoToSectionUI>(name + "TabButton", shop, typeof(Image), typeof(Button));
        // On the 1280-wide panel, whose left edge is at -640, x -560 puts the tab's centre 80 in
        // from the left.
        tab.transform.localPosition = new Vector3(-560f, y, 0f);
        // The tab labels come from the section names, as GOX and CHIPS.
        Text(name + "TabText", tab.transform, name.ToUpperInvariant());
        GoxShopSectionUI section = Make<GoxShopSectionUI>(name + "Section", shop);
        section.Section = kind;
        section.AssignedButton = tab;
        section.Container = Size(Box(name + "SectionContainer", section.transform), 1100f, 500f);
        // The item lists are GoxItems and ChipsItems, each the content of its section's scroll.
        section.ScrollRect = Scroll(name + "Scroll", section.Container, name + "Items");
        section.ScrollRect.verticalScrollbar = Make<Scrollbar>(name + "Scrollbar", section.ScrollRect.transform, typeof(Image));
    }

    static void BuildSmsInstructions(Transform canvas)
    {
        SMSInstructionsScreen screen = Make<SMSInstructionsScreen>("SMSInstructions", canvas);
        SMSInstructionsScreenView view = Make<SMSInstructionsScreenView>("SMSContainer", screen.transform);
        // The view object itself serves as the screen's container, sized 900 by 600.
        screen.Container = Size(Rt(view), 900f, 600f);
        view.InstructionsDisplay = Text("SMSInstructionsText", view.transform, string.Empty);
        view.FooterDisplay = Text("SMSFooterText", view.transform, string.Empty);
        view.CostDisplay = Text("SMSCostText", view.transform, string.Empty);
        screen.CloseButton = Btn("SMSCloseButton", view.transform);
    }

    // ------------------------------------------------------------------ Game

    static void BuildGame()
    {
        // The Game scene makes its own event system before anything else.
        EventSystemRoot();
        Canvas canvas = CanvasRoot("MainGameCanvas");
        Transform c = canvas.transform;

        TableManager table = Make<TableManager>("GameTable", c);
        // The table takes 1280 by 600 of the reference screen.
        table.GameTableTransform = Size(Rt(table), 1280f, 600f);
        Transform t = table.transform;
        // The zones are created in this order under the table, so later ones draw over earlier
        // ones where they overlap.
        BuildDiscards(t);
        BuildDoubles(t);
        BuildTrump(t);
        BuildStackedPile(t);
        BuildMeldOptions(t);
        BetSum bet = Make<BetSum>("BetSum", t);
        CurrencySymbol betSymbol = Make<CurrencySymbol>("BetChipsSymbol", bet.transform, typeof(Image));
        betSymbol.Contaier = betSymbol.GetComponent<Image>();
        // The bet symbol uses the Game sprite atlas; the lobby symbols set no atlas.
        betSymbol.SpriteAtlas = SpriteData.SpriteAtlas.Game;
        Text("BetValue", bet.transform, "0");

        GameGUI gui = Make<GameGUI>("GameGUI", c);
        // Four seats, UserHolder0 to UserHolder3, all under the table. Only seat 0's meld zone is
        // given to GameGUI as the client's.
        for (int i = 0; i < 4; i++)
        {
            MeldZoneScript zone = BuildSeat(t, i);
            if (i == 0)
                gui.ClientMeldZone = zone;
        }
        // The board, instructions and timers are canvas children created after the table, so they
        // draw over it.
        BuildBoard(c);
        BuildInstructions(c);
        BuildTimers(c);

        ChatBubble bubble = Make<ChatBubble>("ChatBubble", c);
        bubble.BackgroundImage = Img("ChatBubbleBackground", bubble.transform);
        bubble.MessageDisplay = Text("ChatBubbleText", bubble.transform, string.Empty);
        // The ContentSizeFitter lets the message text resize to fit its contents.
        bubble.MessageDisplay.gameObject.AddComponent<ContentSizeFitter>();
        // Assigns the chat screen to GameGUI and keeps it locally for its panel and close button.
        ChatScreen chat = gui.ChatScreen = Make<ChatScreen>("ChatScreen", c);
        chat.Container = Size(Box("ChatPanel", chat.transform), 600f, 720f);
        chat.CloseButton = Btn("ChatCloseButton", chat.Container);

        Make("LeaveButton", c, typeof(Image), typeof(Button), typeof(SitUpLeaveSceneButton));
        Make("AnimationManager", c, typeof(AnimationManager));
        Make("_Dynamic", c);
    }

    static void BuildDiscards(Transform table)
    {
        DiscardsZone zone = Make<DiscardsZone>("DiscardsArea", table);
        // The drop area: its image takes pointer hits (and so drops) only in the DISCARD state.
        zone.ImagesContainer = Size(Box("DiscardsZone", zone.transform, typeof(Image), typeof(DiscardsZoneView)), 900f, 100f);
        // Raycasts start off, so the drop area takes no pointer hits until something turns them
        // back on.
        zone.ImagesContainer.GetComponent<Image>().raycastTarget = false;
        // At 0.8 scale the 900 by 100 area shows as 720 by 80.
        zone.ImagesContainer.localScale = new Vector3(0.8f, 0.8f, 1f);
        zone.ScrollRect = Scroll("DiscardsScroll", zone.ImagesContainer, "DiscardsContent");
        Size(zone.ScrollRect.content, 900f, 100f);
        // The drop list sits on the zone's image container and works on the discard scroll's
        // content. IsDraggable is set to false on it.
        ReorderableList drops = zone.ImagesContainer.gameObject.AddComponent<ReorderableList>();
        drops.Content = zone.ScrollRect.content;
        drops.IsDraggable = false;
        // The DiscardHere marker is a child of the scaled container, so it shrinks with it.
        zone.DiscardHereDisplayTr = Box("DiscardHere", zone.ImagesContainer, typeof(Image));
        zone.TextsContainer = Box("DiscardsTexts", zone.transform);
        Text("DiscardsLabel", zone.TextsContainer, "Discard here");
    }

    static void BuildDoubles(Transform table)
    {
        DoublesZone zone = Make<DoublesZone>("DoublesArea", table);
        zone.ImagesContainer = Box("DoublesZone", zone.transform, typeof(Image));
        zone.TextsContainer = Box("DoublesTexts", zone.transform);
        zone.ScrollRect = Scroll("DoublesScroll", zone.ImagesContainer, "DoublesContent");
        zone.BigDoublesTextValue = Text("BigDoubles", zone.TextsContainer, "0");
        zone.SmallDoublesTextValue = Text("SmallDoubles", zone.TextsContainer, "0");
        // The refuse button goes among the images and its label among the texts.
        zone.RefuseButtonTextPair = Pair("Refuse", zone.ImagesContainer, zone.TextsContainer, "Refuse");
    }

    static void BuildTrump(Transform table)
    {
        TrumpZone zone = Make<TrumpZone>("TrumpArea", table);
        zone.ImagesContainer = Box("TrumpZone", zone.transform, typeof(Image), typeof(Button));
        zone.TextsContainer = Box("TrumpTexts", zone.transform);
        Text("TrumpLabel", zone.TextsContainer, "Trump");
        zone.TrumpGamePiece = Piece(zone.ImagesContainer, "TrumpPiece");
    }

    static void BuildStackedPile(Transform table)
    {
        StackedPileZone zone = Make<StackedPileZone>("StackedPileArea", table);
        zone.ImagesContainer = Box("StackedPile", zone.transform, typeof(Image), typeof(Button));
        zone.TextsContainer = Box("StackedPileTexts", zone.transform);
        // Four stack images, each shifted 4 units right and up from the one before: StackImage3
        // sits at (12, 12). Later siblings draw on top, so StackImage3 is uppermost.
        zone.StackImages = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            zone.StackImages[i] = Size(Img("StackImage" + i, zone.ImagesContainer), DataValues.PIECE_WIDTH, DataValues.PIECE_HEIGHT);
            zone.StackImages[i].transform.localPosition = new Vector3(4f * i, 4f * i, 0f);
        }
        zone.ArrowIndicator = Size(Img("ArrowIndicator", zone.ImagesContainer), 40f, 40f).gameObject;
        // The count starts at the full number of tiles.
        zone.RemainingPiecesDisplay = Text("RemainingPieces", zone.TextsContainer, DataValues.TOTAL_NO_OF_PIECES.ToString());
    }

    static void BuildMeldOptions(Transform table)
    {
        MeldOptions options = Make<MeldOptions>("MeldOptions", table);
        options.ImagesContainer = Size(Box("MeldButtons", options.transform), 600f, 80f);
        options.TextsContainer = Size(Box("MeldTexts", options.transform), 600f, 80f);
        // All four pairs share the two 600 by 80 containers, buttons in MeldButtons and labels in
        // MeldTexts.
        options.MeldButtonTextPair = Pair("Meld", options.ImagesContainer, options.TextsContainer, "Meld");
        options.UndoMeldButtonTextPair = Pair("Undo", options.ImagesContainer, options.TextsContainer, "Undo");
        options.DoneMeldButtonTextPair = Pair("Done", options.ImagesContainer, options.TextsContainer, "Done");
        options.DeclareTrumpButtonTextPair = Pair("DeclareTrump", options.ImagesContainer, options.TextsContainer, "Declare trump");
    }

    /// <summary>Seat i (0 is the client's): the user holder and its meld zone, whose panel hides with the zone.</summary>
    static MeldZoneScript BuildSeat(Transform table, int i)
    {
        UserHolder holder = Make<UserHolder>("UserHolder" + i, table);
        // ScreenIndex takes the seat index, and the seat's child names carry the same number.
        holder.ScreenIndex = i;
        Text("UserName" + i, holder.transform, string.Empty);
        RectTransform panel = Box("MeldPanel" + i, holder.transform);
        MeldZoneScript zone = Make<MeldZoneScript>("MeldZone" + i, panel, typeof(Image), typeof(ScrollRect));
        zone.ScrollZone = zone.GetComponent<ScrollRect>();
        // The meld content has a CanvasGroup and is the meld zone's scroll content.
        zone.ScrollZone.content = Box("MeldContent" + i, zone.transform, typeof(CanvasGroup));
        // The zone keeps the prefab's LayoutElement rather than its GameObject, so this needs
        // Register to have run.
        zone.MeldLinePrefab = _meldLinePrefab.GetComponent<LayoutElement>();
        // The points window lives in the seat's panel beside the meld zone, not inside the zone.
        zone.CurrentPointsWindow = Make<PointsWindow>("Points" + i, panel);
        Text("PointsText" + i, zone.CurrentPointsWindow.transform, "0");
        zone.UserHolder = holder;
        return zone;
    }

    static void BuildBoard(Transform canvas)
    {
        BoardManager board = Make<BoardManager>("Board", canvas, typeof(Image));
        // The height fits two rows of one tile height each plus 20 spare.
        board.BoardTransform = Size(Rt(board), 1280f, 2f * DataValues.PIECE_HEIGHT + 20f);
        board.BoardTransform.anchoredPosition = new Vector2(0f, -280f);
        board.BoardRows = new List<BoardRow>();
        for (int i = 0; i < 2; i++)
        {
            BoardRow row = Make<BoardRow>("BoardRow" + i, board.transform, typeof(Image));
            // Row 0 is centred at +0.5 tile height and row 1 at -0.5. With the default centred
            // pivot the rows meet at the board's centre line, leaving 10 spare above and below.
            Size(row, 1200f, DataValues.PIECE_HEIGHT).transform.localPosition = new Vector3(0f, DataValues.PIECE_HEIGHT * (0.5f - i), 0f);
            // Each row's Content is the row's own rect, so its tiles are direct children of the
            // row.
            row.Content = Rt(row);
            board.BoardRows.Add(row);
        }
        board.ExpandBoardButton = Make<ExpandBoardButtonScript>("ExpandBoardButton", board.transform, typeof(Image));
        // The arrow image is a child of the expand button.
        board.ExpandBoardButton.ButtonArrowImage = Img("ExpandArrow", board.ExpandBoardButton.transform);
    }

    static void BuildInstructions(Transform canvas)
    {
        // GlobalLocalizationParametters is added to the object before InstructionsManager.
        InstructionsManager manager = Make<InstructionsManager>("Instructions", canvas, typeof(GlobalLocalizationParametters));
        manager.Container = Size(Box("InstructionsBanner", manager.transform, typeof(Image)), 900f, 60f);
        manager.ContainerBGImage = manager.Container.GetComponent<Image>();
        manager.TextDisplay = Text("InstructionsText", manager.Container, string.Empty);
        // The Localize component goes on the same object as the instruction text.
        manager.LocalizeDisplay = manager.TextDisplay.gameObject.AddComponent<Localize>();
        manager.ProgressBarTimer = Make<ProgressBarTimer>("InstructionsTimerBar", manager.Container);
        manager.ProgressBarTimer.TimerFiller = Img("TimerFill", manager.ProgressBarTimer.transform);
        // The fill's rect is handed to the manager as well as set as the timer's filler image.
        manager.TimerProgressFillRT = Rt(manager.ProgressBarTimer.TimerFiller);
        // The glow image is known to the manager only through its rect.
        manager.TimerProgressGlowRT = Rt(Img("TimerGlow", manager.ProgressBarTimer.transform));
    }

    static void BuildTimers(Transform canvas)
    {
        // A Timer component is added to the object before CountdownTimersManager.
        CountdownTimersManager timers = Make<CountdownTimersManager>("Timers", canvas, typeof(Timer));
        timers.GlobalTimer = Make<GlobalTimerView>("GlobalTimer", timers.transform);
        // The global and personal views differ only in their TimerState and object names.
        timers.GlobalTimer.TimerState = CountdownTimersManager.TimerStates.GENERAL;
        timers.GlobalTimer.SecondsDisplay = Text("GlobalTimerSeconds", timers.GlobalTimer.transform, "00");
        timers.PersonalTimer = Make<PersonalTimerView>("PersonalTimer", timers.transform);
        timers.PersonalTimer.TimerState = CountdownTimersManager.TimerStates.PERSONAL;
        timers.PersonalTimer.SecondsDisplay = Text("PersonalTimerSeconds", timers.PersonalTimer.transform, "00");
    }
}
