// Stands in for the engine loading the scene files, which are not here: builds the lobby, and
// registers the room scene that the environment bundles name and the Resources prefabs that the
// object JSON names, joined to the scripts as the scene files would join them.
using Michsky.UI.Zone;
using Normal.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// Creates the lobby objects, wires their fields by hand, chains the start-up events so sign-in
    /// leads to profile, avatar, announcements, categories and environments in turn, and registers
    /// the room builder and prop templates.
    /// </summary>
    public static void BuildLobby()
    {
        // Only one config object is made, since scripts read the single static
        // globalConfigInstance.instance.
        GameObject config = new GameObject("config");
        globalConfigInstance globalConfig = config.AddComponent<globalConfigInstance>();
        inputManager inputs = config.AddComponent<inputManager>();
        // Each name is passed to Input.GetAxis every frame, so it must be an axis the input system
        // defines.
        inputs.inputs.Add(new jlInput { inputName = "Vertical" });
        inputs.inputs.Add(new jlInput { inputName = "Horizontal" });
        globalConfig.gc.inputManagerData = inputs;

        loadingManager loading = new GameObject("loading").AddComponent<loadingManager>();
        loading.loadingScreen = child(loading.gameObject, "loadingScreen");
        // loadingText is a child of loadingScreen, so deactivating the screen hides the text with
        // it.
        loading.loadingText = child<TextMeshProUGUI>(loading.loadingScreen, "loadingText");

        GameObject signIn = new GameObject("signIn");
        login form = signIn.AddComponent<login>();
        form.inpEmail = child<TMP_InputField>(signIn, "email");
        form.inpPassword = child<TMP_InputField>(signIn, "password");
        signIn.AddComponent<enterGuestName>()._GuestName = child<TMP_InputField>(signIn, "guestName");

        GameObject api = new GameObject("api");
        api_User users = api.AddComponent<api_User>();
        api_Avatar avatars = api.AddComponent<api_Avatar>();
        api_Announcements announcements = api.AddComponent<api_Announcements>();
        api_EnvironmentCategories categories = api.AddComponent<api_EnvironmentCategories>();
        api_Environments environments = api.AddComponent<api_Environments>();
        api_Room rooms = api.AddComponent<api_Room>();
        api_Objects objects = api.AddComponent<api_Objects>();
        api_ImagePacks imagePacks = api.AddComponent<api_ImagePacks>();
        generalUtilities utilities = api.AddComponent<generalUtilities>();
        utilities.myAnalytics = api.AddComponent<api_Analytics>();
        assetBundleDownloader bundles = api.AddComponent<assetBundleDownloader>();
        // Both API scripts get the form, whose userEmail holds the typed email; api_Room also gets
        // the bundle downloader and a roomCodeManager on the same object.
        users.LoginData = form;
        rooms.LoginData = form;
        rooms.assetDownloader = bundles;
        rooms.myRoomCodeManager = api.AddComponent<roomCodeManager>();

        // These templates are handed to the loader and panel below as the button, card and panel
        // to build from, so their child references are wired once here.
        GameObject categoryButton = Engine.Prefab("categoryButton");
        categoryButton.AddComponent<TooltipContent>();
        categoryUpdater button = categoryButton.AddComponent<categoryUpdater>();
        button.thumbnail_1 = child<Image>(categoryButton, "thumbnail1");
        button.thumbnail_2 = child<Image>(categoryButton, "thumbnail2");

        GameObject environmentCard = Engine.Prefab("environmentCard");
        singleEnvironmentUpdater card = environmentCard.AddComponent<singleEnvironmentUpdater>();
        card.envThumbnail = child<Image>(environmentCard, "thumbnail");
        card.myTitle = child<TextMeshProUGUI>(environmentCard, "title");
        card.myDescription = child<TextMeshProUGUI>(environmentCard, "description");

        GameObject categoryPanel = Engine.Prefab("categoryPanel", typeof(RectTransform));
        environmentUpdater panel = categoryPanel.AddComponent<environmentUpdater>();
        // Each panel template carries the card template, giving the nesting category button,
        // category panel, environment cards.
        panel.environmentPrefab = environmentCard;
        panel.panelList = child(categoryPanel, "list");

        GameObject mainUI = new GameObject("mainUI");
        categoriesLoader loader = child<categoriesLoader>(mainUI, "categoryButtons");
        loader.myCategories = categories;
        loader.mainPanelManager = mainUI.AddComponent<MainPanelManager>();
        loader.mouseTooltipObj = child(mainUI, "tooltip");
        loader.mouseTitle = child<TextMeshProUGUI>(loader.mouseTooltipObj, "title");
        loader.mouseDescription = child<TextMeshProUGUI>(loader.mouseTooltipObj, "description");
        loader.newCategoryButton = categoryButton;
        loader.categoryPanelsParent = child(mainUI, "categoryPanels");
        loader.newCategoryPanelPrefab = categoryPanel;
        loader.mainUI = mainUI;
        // loadingUI is the same object that loadingManager shows and hides.
        loader.loadingUI = loading.loadingScreen;
        enterRoomCode join = child<enterRoomCode>(mainUI, "joinRoom");
        join.roomCodeEntered = child<TMP_InputField>(join.gameObject, "roomCode");
        join.myRoomAPI = rooms;
        // The popup and link box sit under mainUI but are written by api_Room and its
        // roomCodeManager.
        rooms.inpRoomCodePopUp = child<TMP_InputField>(mainUI, "roomCodePopUp");
        rooms.myRoomCodeManager.inpRoomCodeBox = child<TMP_InputField>(mainUI, "roomLink");

        // Each listener starts the next request when the previous reply's event fires, so the
        // steps run strictly one after another.
        form.signedIn.AddListener(users.GetUserProfile);
        users.gotUser.AddListener(avatars.GetAvatar);
        // Listeners run in the order added, so syncAvatarData runs before GetAnnouncements.
        avatars.gotAvatar.AddListener(avatars.syncAvatarData);
        avatars.gotAvatar.AddListener(announcements.GetAnnouncements);
        announcements.gotAnnouncement.AddListener(categories.GetEnvironmentCats);
        categories.gotEnvironmentCat.AddListener(environments.GetEnvironments);
        // Category buttons are built and the loading screen is hidden only once environments
        // arrive.
        environments.gotEnvironment.AddListener(loader.loadCategories);
        environments.gotEnvironment.AddListener(loading.finishLoading);
        // After the room scene loads: mark in room, send join analytics, disable the mouse, fetch
        // placed objects and image packs, then hide the loading screen.
        bundles.gotEnvironmentScene.AddListener(utilities.setInRoomTrue);
        bundles.gotEnvironmentScene.AddListener(utilities.updateJoinedRoomAnalytics);
        bundles.gotEnvironmentScene.AddListener(utilities.disableMouse);
        bundles.gotEnvironmentScene.AddListener(objects.GetObjects);
        bundles.gotEnvironmentScene.AddListener(imagePacks.GetImagePacks);
        bundles.gotEnvironmentScene.AddListener(loading.finishLoading);

        foreach (string prop in new[] { "chair", "table" })
        {
            // Keys follow props/NAME, e.g. props/chair maps to the chair template.
            Engine.resources["props/" + prop] = Engine.Prefab(prop);
        }
        // Stored, not called: the room objects exist only once a scene named meetingRoom is
        // loaded.
        Engine.scenes["meetingRoom"] = BuildRoom;
    }

    static void BuildRoom()
    {
        // The room reuses the lobby's generalUtilities, so it must be built after the lobby, which
        // an additive load leaves in place.
        generalUtilities utilities = Object.FindObjectOfType<generalUtilities>();
        new GameObject("bgMusic").AddComponent<AudioSource>();

        GameObject localUser = user("localUser", true, new Vector3(0, 1, 0));
        RealtimeAvatarVoice voice = localUser.AddComponent<RealtimeAvatarVoice>();
        GameObject voiceUI = child(localUser, "voice");
        userDisplayUpdater display = voiceUI.AddComponent<userDisplayUpdater>();
        // The mute control and the voice icons share one userDisplayUpdater and one
        // RealtimeAvatarVoice, so they read the same mute state.
        avatarMuteControl mute = voiceUI.AddComponent<avatarMuteControl>();
        mute.myVoice = voice;
        mute.uiStatus = child<TextMeshProUGUI>(voiceUI, "muteStatus");
        mute.userDisplayUpdate = display;
        voiceIconController icons = voiceUI.AddComponent<voiceIconController>();
        icons.displayUpdater = display;
        icons.avatarVoice = voice;
        icons.userSpeaking = child(voiceUI, "speaking");
        icons.userNotSpeaking = child(voiceUI, "notSpeaking");
        icons.userMuted = child(voiceUI, "muted");
        // The remote copy gets no voice or voice UI.
        user("remoteUser", false, new Vector3(-3, 1, -3));

        GameObject overlay = new GameObject("overlay");
        uiOverlayPC overlayUI = overlay.AddComponent<uiOverlayPC>();
        overlayUI.roomCodeOverlay = child<TextMeshProUGUI>(overlay, "roomCode");
        overlayUI.remoteDesktopUI = child(overlay, "remoteDesktop");
        // Starts hidden, like the escape menu below.
        overlayUI.remoteDesktopUI.SetActive(false);
        overlay.AddComponent<quitApplication>();

        escapeKeyManager escape = new GameObject("escapeMenu").AddComponent<escapeKeyManager>();
        escape.myGeneralUtilities = utilities;
        GameObject menu = child(escape.gameObject, "menu");
        // The menu starts closed; opening it enables the mouse and closing it disables it again,
        // the state the room is entered in.
        menu.SetActive(false);
        escape.showMenu.AddListener(() => menu.SetActive(true));
        escape.showMenu.AddListener(utilities.enableMouse);
        escape.hideMenu.AddListener(() => menu.SetActive(false));
        escape.hideMenu.AddListener(utilities.disableMouse);

        GameObject board = at("presentationBoard", -4, 2, 6);
        board.AddComponent<RawImage>();
        board.AddComponent<presentationBoardController>();

        GameObject screen = at("videoScreen", 0, 1.6f, 8);
        // The collider is 4 wide, 3 high and 0.2 deep, centred on the screen at (0, 1.6, 8),
        // giving rays a surface to hit.
        screen.AddComponent<BoxCollider>().size = new Vector3(4, 3, 0.2f);
        screen.AddComponent<VideoPlayer>();
        screen.AddComponent<RawImage>();
        videoPlayerControls video = screen.AddComponent<videoPlayerControls>();
        video.btnPlay = child(screen, "play");
        video.btnStop = child(screen, "stop");
        video.myRTMat = new Material { name = "videoRenderTexture" };
        interactable clickable = screen.AddComponent<interactable>();
        // Listing pcClick lets a click selector act on the screen, which then calls
        // playAndSetTexture, the same call the play command makes.
        clickable.myInteractions.Add(interaction.pcClick);
        clickable.interactionEvent.AddListener(video.playAndSetTexture);

        slideAnimator slides = at("slideShow", 4, 0, 6).AddComponent<slideAnimator>();
        // Three children, slide0 to slide2, fill mySlides by index.
        slides.mySlides = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            slides.mySlides[i] = child<Image>(slides.gameObject, "slide" + i).gameObject;
        }
        slides.slideEndPosition = new Vector3(0, 1, 0);

        at("drone", -2, 3, 4).AddComponent<droneHover>();
        at("spinner", 2, 2, 4).AddComponent<rotateMultipleAxis>();
        at("joint", 3, 1, 4).AddComponent<randomJointRotation>().rotateY = true;
        GameObject colouredProp = at("colouredProp", -3, 0, 2);
        overrideMatColor colour = colouredProp.AddComponent<overrideMatColor>();
        colour.myMR = colouredProp.AddComponent<MeshRenderer>();
        // Color32 channels are bytes, so 200, 40, 40 correspond to about 0.78, 0.16, 0.16 in float
        // colour, the form show prints.
        colour.myColor = new Color32(200, 40, 40, 255);
        GameObject meshProp = at("meshProp", -4, 0, 2);
        meshProp.AddComponent<MeshCollider>();
        meshProp.AddComponent<removeMeshCollider>();

        // Centred at x 5, the wall spans x 4.9 to 5.1, y -1 to 3 and z -10 to 10.
        at("wall", 5, 1, 0).AddComponent<BoxCollider>().size = new Vector3(0.2f, 4, 20);
    }

    /// <summary>A user copy: owned locally, or a remote user's copy as the network makes it.</summary>
    static GameObject user(string name, bool ownedLocally, Vector3 position)
    {
        // Both copies are tagged user, so tag-based lookups find either.
        GameObject u = at(name, position.x, position.y, position.z);
        u.tag = "user";
        // The body and its camera get separate views with the same ownership flag.
        u.AddComponent<RealtimeView>().isOwnedLocally = ownedLocally;
        pcMovementController movement = u.AddComponent<pcMovementController>();
        GameObject camera = child(u, "camera");
        // The camera sits 0.6 above the body, e.g. at y 1.6 for localUser at y 1.
        camera.transform.localPosition = new Vector3(0, 0.6f, 0);
        camera.AddComponent<RealtimeView>().isOwnedLocally = ownedLocally;
        camera.AddComponent<Camera>();
        camera.AddComponent<SimpleSmoothMouseLook>();
        camera.AddComponent<raycastSelectorWithClick>();
        movement.myCamera = camera.transform;
        child(u, "ownerOnly").AddComponent<realtimeDisableGO>();
        return u;
    }

    static GameObject at(string name, float x, float y, float z)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static GameObject child(GameObject parent, string name)
    {
        // Parenting first and then zeroing localPosition puts the child exactly on its parent,
        // e.g. localUser/voice at (0, 1, 0).
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = Vector3.zero;
        return g;
    }

    /// <summary>
    /// Returns the new component, not the object; callers use .gameObject when they need the child
    /// itself.
    /// </summary>
    static T child<T>(GameObject parent, string name) where T : Component
    {
        return child(parent, name).AddComponent<T>();
    }
}
