using System.Linq;
using DralaLin.Notification;
using DralaLin.UI;
using Xunit;

/// <summary>
/// The menu stack through the game's real menus, and the notifications.
/// </summary>
public class MenusTests
{
    /// <summary>
    /// Type names of the open menus, bottom first, so the last element is the top, as TestGame.Top
    /// reads it.
    /// </summary>
    private static string[] Open()
    {
        return Player.OpenMenus().Select(m => m.GetType().Name).ToArray();
    }

    [Fact]
    public void FullScreenDeactivatesTheMenuBelowUntilBackClosesIt()
    {
        using (TestGame game = new TestGame())
        {
            MainMenu main = MainMenu.Instance;
            game.Do("press OnSettingsPressed", "wait 0.5");
            Assert.Equal(new[] { "SettingsMenu" }, Open());
            // The settings menu covers the whole screen: the main menu object is kept but
            // deactivated, and the open list names only the settings menu.
            Assert.False(main.gameObject.activeSelf);

            // Logged in meanwhile: the main menu's OnEnable shows the logout button on its return.
            GameSettings.Instance.LoginToken = "token";
            game.Do("back", "wait 0.5");
            Assert.Equal(new[] { "MainMenu" }, Open());
            // Back brings back the very same main menu object and clears the settings menu's
            // instance.
            Assert.Same(main, MainMenu.Instance);
            Assert.Null(SettingsMenu.Instance);
            Assert.Contains("logoutButton: LOGOUT", game.Show());
        }
    }

    [Fact]
    public void MessageOverTheGameKeepsItActiveAndBackReachesTheTop()
    {
        using (TestGame game = new TestGame())
        {
            // No tutorial hints over the jump.
            GameSettings.Instance.Tutorial = false;
            game.Do("press OnStartPressed", "wait 1");
            Assert.Equal(new[] { "GameMenu" }, Open());

            // The game menu's back asks whether to cancel the jump, over the running game.
            game.Do("back", "wait 0.5");
            // The message box joins the stack above the game menu, which stays active under it.
            Assert.Equal(new[] { "GameMenu", "MessageMenu" }, Open());
            Assert.True(GameMenu.Instance.gameObject.activeInHierarchy);

            // The next back is the box's "No": it closes, and the jump goes on.
            game.Do("back", "wait 0.5");
            Assert.Equal(new[] { "GameMenu" }, Open());
            Assert.False(GameController.Instance.IsPaused());
        }
    }

    [Fact]
    public void ShowingAMenuLowerDownClosesThoseAbove()
    {
        using (TestGame game = new TestGame())
        {
            game.Do("press OnLoginPressed", "wait 0.5", "press OnRegisterPressed", "wait 0.5");
            Assert.Equal(new[] { "RegisterMenu" }, Open());

            SimpleMenu<MainMenu>.Show();
            game.Do("wait 0.5");
            Assert.Equal(new[] { "MainMenu" }, Open());
            Assert.Null(LoginMenu.Instance);
            Assert.Null(RegisterMenu.Instance);
            Assert.True(MainMenu.Instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void MessageShownWhileOpenComesBackWithTheNewestOnceClosed()
    {
        using (TestGame game = new TestGame())
        {
            MessageMenu.ShowInfo("first");
            MessageMenu.ShowInfo("second");
            MessageMenu.ShowError("third");
            Assert.Contains("text: first", game.Do("wait 0.5", "show"));

            // Closing "first" brings up "third", the newest waiting message; "second" never shows,
            // and closing "third" leaves only the main menu.
            string shown = game.Do("press button1", "wait 0.5", "show");
            Assert.Equal(new[] { "MainMenu", "MessageMenu" }, Open());
            Assert.Contains("text: third", shown);

            game.Do("press button1", "wait 0.5");
            Assert.Equal(new[] { "MainMenu" }, Open());

            // Back on a question is its "No", though another message waits.
            bool no = false;
            MessageMenu.ShowQuestion("sure?", () => { }, () => no = true);
            MessageMenu.ShowInfo("later");
            // The question shows first, and back runs the second delegate passed to ShowQuestion.
            game.Do("wait 0.5", "back", "wait 0.5");
            Assert.True(no);
        }
    }

    /// <summary>
    /// Empty types whose only role is to be the key a handler subscribes under.
    /// </summary>
    private class Ping
    {
    }

    private class Pong
    {
    }

    [Fact]
    public void NotificationsReachTheSubscribedTypeOnlyUntilUnsubscribed()
    {
        int pings = 0;
        int pongs = 0;
        NotificationHandler onPing = message => pings++;
        NotificationHandler onPong = message => pongs++;
        NotificationCenter.Subscribe(onPing, typeof(Ping));
        NotificationCenter.Subscribe(onPong, typeof(Pong));

        NotificationCenter.Publish(new Ping());
        Assert.Equal(1, pings);
        Assert.Equal(0, pongs);

        // Unsubscribing takes the same delegate and type; afterwards Ping goes unheard while Pong
        // still counts.
        NotificationCenter.Unsubscribe(onPing, typeof(Ping));
        NotificationCenter.Publish(new Ping());
        NotificationCenter.Publish(new Pong());
        Assert.Equal(1, pings);
        Assert.Equal(1, pongs);
        // NotificationCenter is static, so the test removes its last handler to leave nothing
        // behind for later tests.
        NotificationCenter.Unsubscribe(onPong, typeof(Pong));
    }
}
