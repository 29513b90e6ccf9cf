using System.Collections.Generic;
using System.IO;
using System.Linq;
using Michsky.UI.Zone;
using Normal.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// One test a job of the lobby and the room, each from the start's commands to the job's result.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void SignInLoadsProfileAndAvatar()
    {
        Run("login ana@example.com ana-pass");
        Assert.Equal(("1", "Ana Lima", "ana@example.com", "token-1"), (User.userID, User.userName, User.userEmail, User.accessToken));
        Assert.Equal("12345678", User.avatarID);
    }

    [Fact]
    public void GuestUsesSharedAvatarWithoutProfile()
    {
        Run("guest Zoe");
        // A guest gets the ID GUEST and avatar 99000000 and loads no profile, so the user list on
        // api_User is still null.
        Assert.Equal(("GUEST", "Zoe", "99000000"), (User.userID, User.userName, User.avatarID));
        Assert.Null(Find<api_User>().users);
    }

    [Fact]
    public void AnnouncementsFollowTheAvatar()
    {
        Run("guest Zoe");
        Assert.Equal(new[] { "Welcome", "Maintenance" }, Find<api_Announcements>().announcements.Select(a => a.title));
        // IndexOf on the captured console output compares first appearances: the avatar reply,
        // which carries mask_color, must be written before the first announcement title.
        Assert.True(log.ToString().IndexOf("\"mask_color\"") < log.ToString().IndexOf("Welcome"));
    }

    [Fact]
    public void CategoryButtonsOpenTheirPanel()
    {
        Run("guest Zoe");
        categoriesLoader loader = Find<categoriesLoader>();
        TooltipContent tooltip = loader.myCategoryObjs[1].GetComponent<TooltipContent>();
        Assert.Equal(("Outdoors", "Open air places."), (tooltip.title, tooltip.description));
        Assert.Equal("outdoors", loader.myCategoryObjs[1].GetComponent<categoryUpdater>().thumbnail_2.sprite.texture.name);
        Run("category 1");
        Assert.Equal(new[] { false, true }, loader.myCategoryPanelObjs.Select(p => p.activeSelf));
    }

    [Fact]
    public void PanelsListTheirEnvironments()
    {
        Run("guest Zoe");
        singleEnvironmentUpdater[] cards = Find<environmentUpdater>().environmentObjects.Select(o => o.GetComponent<singleEnvironmentUpdater>()).ToArray();
        Assert.Equal(new[] { "Board Room", "Studio" }, cards.Select(c => c.myTitle.text));
        Assert.Equal(("A stage with a screen.", "studio"), (cards[1].myDescription.text, cards[1].envThumbnail.sprite.texture.name));
    }

    [Fact]
    public void SignedInUserCreatesARoomAndEntersIt()
    {
        Run("login ana@example.com ana-pass", "create 1");
        StoredRow created = Stored("rooms").Last();
        Assert.Equal(("ana@example.com", 2, "4822"), (created.user, created.environment, created.room_code));
        Assert.Equal(("4822", "studio"), (Room.room_code, Room.environment_bundle));
        Assert.True(Find<generalUtilities>().inRoom);
    }

    [Fact]
    public void JoinByCodeCopiesTheRoomAndFetchesTheBundle()
    {
        Run("guest Zoe", "join 4821");
        Assert.Equal(("ana@example.com", 1, "Board Room", "boardroom"), (Room.user, Room.environment, Room.environment_name, Room.environment_bundle));
        Assert.Equal("rooms.example/4821", Find<roomCodeManager>().inpRoomCodeBox.text);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "boardroom")));
    }

    [Fact]
    public void OwnRoomIsFoundByEmail()
    {
        Run("login ana@example.com ana-pass", "myroom");
        Assert.Equal("4821", Room.room_code);
    }

    [Fact]
    public void GuestRoomCodeIsGenerated()
    {
        Run("guest Zoe");
        List<string> raisedWith = new List<string>();
        // The listener is added after the guest start, so only raises caused by guestroom are
        // recorded; exactly one is expected, and it must come after the room data already holds
        // the new code.
        Find<api_Room>().gotRoom.AddListener(() => raisedWith.Add(Room.room_code));
        Run("guestroom 3");
        // guest_room uses the number directly as the environment id, with no check against the
        // environments list, and stores the room under the owner GUEST.
        Assert.Equal(("GUEST", 3, "4822"), (Stored("rooms").Last().user, Stored("rooms").Last().environment, Stored("rooms").Last().room_code));
        Assert.Equal(new[] { "4822" }, raisedWith);
        Assert.Equal("rooms.example/4822", Find<roomCodeManager>().inpRoomCodeBox.text);
    }

    [Fact]
    public void EnteringTheRoom()
    {
        EnterRoom();
        Assert.True(Find<generalUtilities>().inRoom);
        Assert.Equal(("USER CONNECTED TO: 4821", "ana@example.com"), (Stored("analytics")[0].data, Stored("analytics")[0].user));
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        Assert.False(Find<loadingManager>().loadingScreen.activeSelf);
        Assert.Equal("Room Code: 4821", Find<uiOverlayPC>().roomCodeOverlay.text);
    }

    [Fact]
    public void ObjectsAreMadeFromTheirPrefabs()
    {
        EnterRoom();
        GameObject[] objects = GameObject.FindGameObjectsWithTag("object");
        Assert.Equal(new[] { "chair(Clone)", "table(Clone)" }, objects.Select(o => o.name));
        // Instantiated objects carry Unity's (Clone) suffix; position and angles are compared as
        // printed, so the chair stands at x -2, z 3, turned 90 degrees about y.
        Assert.Equal("(-2.00, 0.00, 3.00) (0.00, 90.00, 0.00)", objects[0].transform.position + " " + objects[0].transform.eulerAngles);
    }

    [Fact]
    public void LastImagePackBecomesTheSlides()
    {
        EnterRoom();
        presentationBoardController board = Find<presentationBoardController>();
        Assert.Equal(new[] { 32, 24 }, board.mySlides.Select(s => s.width));
        Assert.Same(board.mySlides[0], board.GetComponent<RawImage>().texture);
    }

    [Fact]
    public void LeavingPostsTheDisconnect()
    {
        EnterRoom();
        Run("leave");
        Assert.Equal("USER DISCONNECTED FROM: 4821", Stored("analytics").Last().data);
        Assert.False(Find<generalUtilities>().inRoom);
    }

    [Fact]
    public void EscapeTogglesTheMenuAndTheLocalView()
    {
        EnterRoom();
        Run("key Escape");
        Assert.True(GameObject.Find("menu").activeSelf);
        Assert.Equal((false, false), (LocalCamera.GetComponent<Camera>().enabled, LocalCamera.GetComponent<SimpleSmoothMouseLook>().enabled));
        Assert.True(GameObject.Find("remoteUser").GetComponentInChildren<Camera>().enabled);
        Run("key Escape");
        // GameObject.Find sees only active objects, so null here means the second Escape hid or
        // removed the menu.
        Assert.Null(GameObject.Find("menu"));
        Assert.True(LocalCamera.GetComponent<Camera>().enabled);
        Run("key Escape", "close");
        Assert.Equal((true, true), (LocalCamera.GetComponent<Camera>().enabled, LocalCamera.GetComponent<SimpleSmoothMouseLook>().enabled));
    }

    [Fact]
    public void MuteKeyStatusAndVoiceIcon()
    {
        EnterRoom();
        Run("key M");
        Assert.True(Find<RealtimeAvatarVoice>().mute);
        Assert.Equal("Mute Status: Muted (Press [M] To Change)", Find<avatarMuteControl>().uiStatus.text);
        Assert.NotNull(GameObject.Find("muted"));
        // Voice levels 0.1 and 0.05 fall on either side of the speaking threshold, so the icon
        // changes from speaking to notSpeaking.
        Run("key M", "voice 0.1");
        Assert.Equal("Mute Status: Not Muted (Press [M] To Change)", Find<avatarMuteControl>().uiStatus.text);
        Assert.Equal((true, false), (GameObject.Find("speaking") != null, GameObject.Find("notSpeaking") != null));
        Run("voice 0.05");
        Assert.NotNull(GameObject.Find("notSpeaking"));
    }

    [Fact]
    public void KeysMoveAlongTheCamera()
    {
        EnterRoom();
        Run("hold W 10", "hold A 20");
        // Each held frame moves 0.05 along the camera's axes from x 0, z 0: ten frames of W give z
        // 0.5 and twenty of A give x -1, while height stays 1 and the remote copy does not move.
        Assert.Equal("(-1.00, 1.00, 0.50)", GameObject.Find("localUser").transform.position.ToString());
        Assert.Equal("(-3.00, 1.00, -3.00)", GameObject.Find("remoteUser").transform.position.ToString());
    }

    [Fact]
    public void ClickOnTheScreenPlaysIt()
    {
        EnterRoom();
        Run("click");
        Assert.True(Find<VideoPlayer>().isPlaying);
        Assert.Equal("videoRenderTexture", Find<videoPlayerControls>().GetComponent<RawImage>().material.name);
    }

    [Fact]
    public void VideoAndMusicTakeTurns()
    {
        EnterRoom();
        videoPlayerControls video = Find<videoPlayerControls>();
        // Before any command the music plays and the video does not; play and stop then swap which
        // of the two runs and which button shows.
        Assert.Equal((false, true), (video.myVP.isPlaying, video.bgMusic.isPlaying));
        Assert.Same(video.myVP.texture, video.GetComponent<RawImage>().texture);
        Run("play");
        Assert.Equal((true, false, false, true), (video.myVP.isPlaying, video.bgMusic.isPlaying, video.btnPlay.activeSelf, video.btnStop.activeSelf));
        Run("stop");
        Assert.Equal((true, true, false), (video.bgMusic.isPlaying, video.btnPlay.activeSelf, video.btnStop.activeSelf));
    }

    [Fact]
    public void RemoteCopiesTurnOffLocalParts()
    {
        EnterRoom();
        GameObject remote = GameObject.Find("remoteUser");
        Assert.False(remote.GetComponent<pcMovementController>().enabled);
        Assert.False(remote.GetComponentInChildren<raycastSelectorWithClick>().enabled);
        Assert.Null(remote.GetComponentInChildren<realtimeDisableGO>());
        Assert.True(LocalCamera.GetComponent<raycastSelectorWithClick>().enabled);
        Assert.NotNull(GameObject.Find("localUser").GetComponentInChildren<realtimeDisableGO>());
    }

    [Fact]
    public void RemoteDesktopMouseAndQuit()
    {
        EnterRoom();
        Run("remote");
        Assert.NotNull(GameObject.Find("remoteDesktop"));
        Run("key Escape");
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
        Run("quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SlidesRiseWaitFadeAndWrap()
    {
        EnterRoom();
        GameObject[] slides = Find<slideAnimator>().mySlides;
        // Frame counts add up: after 20 frames the first slide has risen above y 0.5, after 260
        // only the second shows, and after 720 the show has wrapped back to the first at full
        // opacity.
        Run("frames 20");
        Assert.True(slides[0].transform.localPosition.y > 0.5f);
        Run("frames 240");
        Assert.Equal(new[] { false, true, false }, slides.Select(s => s.activeSelf));
        Run("frames 460");
        Assert.Equal(new[] { true, false, false }, slides.Select(s => s.activeSelf));
        Assert.Equal(1, slides[0].GetComponent<Image>().color.a);
    }

    [Fact]
    public void PropsMove()
    {
        EnterRoom();
        Transform spinner = GameObject.Find("spinner").transform, joint = GameObject.Find("joint").transform;
        Quaternion spun = spinner.rotation;
        // The colour is set to white before the frames, so the later check shows that (200, 40,
        // 40) is applied during those frames.
        GameObject.Find("colouredProp").GetComponent<MeshRenderer>().material.color = Color.white;
        Run("frames 30");
        Vector3 turn = (Quaternion.Inverse(spun) * spinner.rotation).eulerAngles;
        Assert.True(turn.x > 1 && turn.y > 1 && turn.z > 1);
        // The joint's forward and right vectors must have no height, so it turns only about the
        // vertical axis, and its y angle must not be 0.
        Assert.True(System.Math.Abs(joint.forward.y) + System.Math.Abs(joint.right.y) < 1e-4);
        Assert.NotEqual(0, joint.eulerAngles.y);
        Assert.InRange(GameObject.Find("drone").transform.position.y, 1, 5);
        Assert.True(GameObject.Find("colouredProp").GetComponent<MeshRenderer>().material.color == new Color32(200, 40, 40, 255));
        Assert.Null(GameObject.Find("meshProp").GetComponent<MeshCollider>());
    }
}
