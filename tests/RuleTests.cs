using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void WrongPasswordLoadsNothing()
    {
        Run("login ana@example.com wrong");
        Assert.Contains("Login Failed", log.ToString());
        Assert.Equal(("", null, null), (User.userID, User.accessToken, User.avatarID));
        Assert.Empty(Find<categoriesLoader>().myCategoryObjs);
    }

    [Fact]
    public void UnknownUserEndsTheLoading()
    {
        Find<login>().userEmail = "nobody@example.com";
        Find<api_User>().GetUserProfile();
        Engine.RunUntilIdle();
        Assert.False(Find<loadingManager>().loadingScreen.activeSelf);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void ACategoryIconThatFailsLeavesTheOtherThumbnails()
    {
        server.List("env_categories").Add(new JsonObject { ["id"] = 3, ["title"] = "Events", ["description"] = "Talks.", ["icon"] = "events.png" });
        Run("guest Zoe");
        Assert.All(Find<environmentUpdater>().environmentObjects, o => Assert.NotNull(o.GetComponent<singleEnvironmentUpdater>().envThumbnail.sprite));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void SigningInAgainReleasesTheOldButtonsAndCards()
    {
        Run("login ana@example.com ana-pass", "login ana@example.com ana-pass", "frames 2");
        // The bundle downloader, two category buttons and the two cards of the shown panel.
        Assert.Equal(5, LargeFileDownloader.FileDownloader.onComplete.GetInvocationList().Length);
    }

    [Fact]
    public void FailedRoomCreationShowsTheLobbyAgain()
    {
        Run("login ana@example.com ana-pass");
        // The removal comes after sign-in, so choice 1 still names id 2, which POST /rooms no
        // longer lists, and it answers an empty array. Then the expired token has no owner and
        // gets 401. Split yields one more piece than there are matches, so this expects two
        // failures.
        server.List("environments").RemoveAt(1);
        Run("create 1");
        Assert.Equal((false, true), (Find<loadingManager>().loadingScreen.activeSelf, GameObject.Find("mainUI") != null));
        User.accessToken = "expired";
        Run("create 0");
        Assert.Equal((false, true), (Find<loadingManager>().loadingScreen.activeSelf, GameObject.Find("mainUI") != null));
        Assert.Equal(2, log.ToString().Split("Room Creation Failed").Length - 1);
    }

    [Fact]
    public void UnknownRoomCodeLeavesTheRoomData()
    {
        Run("guest Zoe", "join 4821", "join 9999");
        Assert.Contains("Room Doesn't Exist", log.ToString());
        Assert.Equal(("4821", "boardroom"), (Room.room_code, Room.environment_bundle));
    }

    [Fact]
    public void GuestCreatesAGuestRoomAndEntersIt()
    {
        Run("guest Zoe", "create 0");
        Assert.Equal(("GUEST", 1, "4822"), (Stored("rooms").Last().user, Stored("rooms").Last().environment, Stored("rooms").Last().room_code));
        Assert.Equal("4822", Room.room_code);
        Assert.True(Find<generalUtilities>().inRoom);
    }

    [Fact]
    public void StaffKeepTheirUserIdAsAvatar()
    {
        // With user ID 1 among the staff IDs, the avatar ID stays 1 instead of 12345678.
        Find<api_Avatar>().ralrolorStaffUserIDs.Add("1");
        Run("login ana@example.com ana-pass");
        Assert.Equal("1", User.avatarID);
    }

    [Fact]
    public void EscapeOutsideARoomDoesNothing()
    {
        EnterRoom();
        Run("leave", "key Escape");
        Assert.False(Find<escapeKeyManager>().menuShowing);
        Assert.True(LocalCamera.GetComponent<Camera>().enabled);
    }

    [Fact]
    public void MovementStopsTwoUnitsBeforeAWall()
    {
        EnterRoom();
        Run("hold W 200", "hold D 200");
        // The wall's face is at x 4.9 and the screen's at z 7.9; a step of 0.05 is taken while
        // what is ahead is more than 2 away.
        Assert.InRange(GameObject.Find("localUser").transform.position.x, 2.85f, 2.96f);
        Assert.InRange(GameObject.Find("localUser").transform.position.z, 5.85f, 5.96f);
    }

    [Fact]
    public void ClickWithoutPcClickInteractionDoesNothing()
    {
        EnterRoom();
        Find<interactable>().myInteractions.Clear();
        Run("click");
        Assert.False(Find<VideoPlayer>().isPlaying);
    }

    [Fact]
    public void SecondRoomEntryDoesNotDoubleTheSlides()
    {
        EnterRoom();
        Run("leave", "join 4821");
        // A second entry must still give two images and two slides on each board, not four.
        Assert.Equal(2, Find<api_ImagePacks>().images.Count);
        Assert.All(Object.FindObjectsOfType<presentationBoardController>(), b => Assert.Equal(2, b.mySlides.Count));
    }
}
