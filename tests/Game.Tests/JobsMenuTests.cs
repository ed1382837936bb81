/*
 * Tests that play the game through a TestGame the way a player would, with scripted Do steps such
 * as press, type, wait, back, show, tap, tilt and stick. They read back the screen text that show
 * returns, the name of the top menu from Top, and the lines the game wrote to Output. Most tests
 * start on server data from TestGame.ServerData and register a player first. Many then log out to
 * reach the login and register forms empty-handed. State between steps lives in singletons such as
 * GameSettings.Instance and Menu<ChallengeMenu>.Instance, and Restart reloads the game from its
 * data directory to show what was saved.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DralaLin.UI;
using Xunit;

/// <summary>
/// The jobs of the menus, the forms and the saved state, one test each, typed as a player would.
/// </summary>
public class JobsMenuTests
{
    [Fact]
    public void Job01_TheLoaderFillsItsBarAndLoadsTheStartScene()
    {
        // With start set to false the game is not started, so the test loads the loader scene
        // itself and can watch its progress bar from the first frame.
        using (TestGame game = new TestGame(start: false))
        {
            SceneManager.LoadScene(Scenes.Loader);
            Scrollbar bar = UnityEngine.Object.FindObjectOfType<Scrollbar>();
            float filled = 0;
            // Unity's overloaded equality reports a destroyed object as null, so the loop runs
            // frames until the loader scene and its bar are gone, keeping the largest size it saw.
            while (bar != null)
            {
                filled = Mathf.Max(filled, bar.size);
                Player.Frame();
            }
            Player.Wait(0.5f);
            // The bar must have stopped somewhere in between, for example at 0.5, rather than
            // staying empty or jumping straight to full.
            Assert.InRange(filled, 0.3f, 0.9f);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal("MainMenu", game.Top());
        }
    }

    [Fact]
    public void Job03_MainMenuShowsTheTickerTheLoginButtonAndAsksBeforeQuitting()
    {
        using (TestGame game = new TestGame())
        {
            string screen = game.Show();
            Assert.Contains("newsTicker: Welcome to ski flying!", screen);
            Assert.Contains("loginButton: LOGIN", screen);
            Assert.DoesNotContain("LOGOUT", screen);

            // Back on the main menu opens the quit dialog, and the waits give it time to appear
            // before it is read or pressed.
            Assert.Contains("text: Quit the game?", game.Do("back", "wait 0.5", "show"));
            // The second button declines, so no quit may be requested; the first button then
            // confirms.
            game.Do("press button2", "wait 0.5");
            Assert.False(PlayerLoop.quitRequested);
            game.Do("back", "wait 0.5", "press button1");
            Assert.True(PlayerLoop.quitRequested);
        }
    }

    [Fact]
    public void Job04_LoginChecksTheFormAndTheServerAnswer()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            game.Register("ann@ski.test", "secret", "Ann");
            // Logs the registered player out, confirming with the first button, and opens the
            // login form so every check below starts from an empty form.
            game.Do("press OnLogoutPressed", "wait 0.5", "press button1", "wait 0.5", "press OnLoginPressed", "wait 0.5");

            // An address with no dot after the at sign is rejected by the form before anything is
            // sent.
            Assert.Contains("text: Please enter a valid email address!", game.Do("type emailInputField ann@ski", "press OnLoginPressed", "wait 0.5", "show"));
            // The first button closes the error dialog, and the address is retyped in mixed case
            // with a trailing space; the successful login below shows the form accepts it.
            game.Do("press button1", "wait 0.5", "type emailInputField Ann@Ski.test ");
            Assert.Contains("text: Please enter your password!", game.Do("press OnLoginPressed", "wait 0.5", "show"));
            game.Do("press button1", "wait 0.5", "type passwordInputField wrong");
            // A wrong password passes the form checks, so the text here is the failure answer from
            // the server.
            Assert.Contains("text: Login fehlgeschlagen...", game.Do("press OnLoginPressed", "wait 0.5", "show"));
            game.Do("press button1", "wait 0.5", "type passwordInputField secret", "press OnLoginPressed", "wait 1");
            Assert.Equal("MainMenu", game.Top());
            Assert.Contains("logoutButton: LOGOUT", game.Show());
            Assert.Equal("Ann", GameSettings.Instance.Nickname);

            // The same login without a form.
            game.Do("press OnLogoutPressed", "wait 0.5", "press button1", "wait 0.5");
            // Calls LoginMsgHandler directly, without the form; a non-empty LoginToken afterwards
            // shows the server accepted the login.
            GameController.Instance.gameObject.AddComponent<LoginMsgHandler>().Login("ann@ski.test", "secret");
            Player.Wait(0.5f);
            Assert.NotEqual(string.Empty, GameSettings.Instance.LoginToken);
        }
    }

    [Fact]
    public void Job05_RegisterChecksTheFormAndATakenEmail()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            game.Register("bob@ski.test", "pw", "Bob");
            Assert.Equal("Bob", GameSettings.Instance.Nickname);
            // Logs out, then goes from the login menu to the register form.
            game.Do("press OnLogoutPressed", "wait 0.5", "press button1", "wait 0.5", "press OnLoginPressed", "wait 0.5", "press OnRegisterPressed", "wait 0.5");

            // Each row holds nickname, email, password, repeated password and the expected error.
            // Each row breaks one rule while the other fields stay valid. A lone space counts as
            // an empty field.
            string[][] forms =
            {
                new[] { " ", "new@ski.test", "pw", "pw", "Please enter your nickname!" },
                new[] { "Bo", "new@ski", "pw", "pw", "Please enter a valid email address!" },
                new[] { "Bo", "new@ski.test", " ", " ", "Please enter your password!" },
                new[] { "Bo", "new@ski.test", "pw", "pw2", "The passwords do not match!" },
            };
            foreach (string[] form in forms)
            {
                game.Do("type nicknameInputField " + form[0], "type emailInputField " + form[1], "type passwordInputField " + form[2], "type passwordRepeatInputField " + form[3]);
                // On the register form the submit button is also bound to OnLoginPressed.
                string screen = game.Do("press OnLoginPressed", "wait 0.5", "show");
                Assert.Contains("title: REGISTRATION ERROR", screen);
                Assert.Contains("text: " + form[4], screen);
                game.Do("press button1", "wait 0.5");
            }
            // A fully valid form whose email is already registered reaches the server, which
            // answers with a message that names the address.
            game.Do("type nicknameInputField Bo", "type emailInputField bob@ski.test", "type passwordInputField pw", "type passwordRepeatInputField pw");
            string taken = game.Do("press OnLoginPressed", "wait 0.5", "show");
            Assert.Equal("MessageMenu", game.Top());
            Assert.Contains("bob@ski.test", taken);
            // The player is still logged out, so no token was stored by the failed registration.
            Assert.Equal(string.Empty, GameSettings.Instance.LoginToken);
        }
    }

    [Fact]
    public void Job06_ResetAForgottenPasswordWithThePinFromTheMail()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            game.Register("cy@ski.test", "old", "Cy");
            game.Do("press OnLogoutPressed", "wait 0.5", "press button1", "wait 0.5", "press OnLoginPressed", "wait 0.5");
            // The reset form takes over the email already typed in the login form.
            Assert.Contains("emailInputField: [cy@ski.test]", game.Do("press OnResetPasswordPressed", "wait 0.5", "show"));
            // Do without a show step returns an empty string, so the concatenation is just the
            // name of the top menu.
            Assert.Equal("MessageMenu", game.Do("press OnResetPressed", "wait 0.5") + game.Top());
            string output = game.Output.ToString();
            // The marker text before the PIN is 21 characters long, so the PIN is the rest of that
            // output line, trimmed.
            string pin = output.Substring(output.IndexOf("PIN for cy@ski.test: ") + 21).Split('\n')[0].Trim();

            // Closing the message opens the PIN form, which shows the address the PIN was sent to.
            Assert.Contains("emailText: cy@ski.test", game.Do("press button1", "wait 0.5", "show"));
            game.Do("type pinInputField " + pin, "type passwordInputField new", "type passwordRepeatInputField new", "press OnLoginPressed", "wait 0.5");
            Assert.Equal("MessageMenu", game.Top());
            game.Do("press button1", "wait 1");
            Assert.Equal("LoginMenu", game.Top());
            // Only the password is typed, so the email field still holds the address from before
            // the reset.
            game.Do("type passwordInputField new", "press OnLoginPressed", "wait 1");
            Assert.Equal("Cy", GameSettings.Instance.Nickname);
            Assert.Contains("logoutButton: LOGOUT", game.Show());
        }
    }

    [Fact]
    public void Job07_LogoutAsksFirst()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            game.Register("di@ski.test", "pw", "Di");
            // The logout dialog names the logged-in player.
            Assert.Contains("text: Log out player Di?", game.Do("press OnLogoutPressed", "wait 0.5", "show"));
            // The second button cancels, so the player stays logged in.
            game.Do("press button2", "wait 0.5");
            Assert.Contains("logoutButton: LOGOUT", game.Show());
            game.Do("press OnLogoutPressed", "wait 0.5", "press button1", "wait 0.5");
            Assert.Contains("loginButton: LOGIN", game.Show());
            Assert.Equal(string.Empty, GameSettings.Instance.LoginToken);
        }
    }

    [Fact]
    public void Job15_ChallengesAreBrowsedChosenOnBackAndTheirInfoOpened()
    {
        // Later is visible now but active only in a coming year, so it is listed but not chosen.
        // Hidden is not yet visible, so it never shows up, despite its higher priority.
        string data = TestGame.ServerData("Challenges/later/challenge.txt",
            "displayName=Later\nvisibleFrom=2020-01-01T00:00:00\nvisibleUntil=2099-01-01T00:00:00\nactiveFrom=2098-01-01T00:00:00\nactiveUntil=2099-01-01T00:00:00\npriority=0\n",
            "Challenges/hidden/challenge.txt",
            "displayName=Hidden\nvisibleFrom=2098-01-01T00:00:00\nvisibleUntil=2099-01-01T00:00:00\nactiveFrom=2098-01-01T00:00:00\nactiveUntil=2099-01-01T00:00:00\npriority=9\n");
        using (TestGame game = new TestGame(data))
        {
            // The list opens at the active challenge, the default one, which comes last.
            game.Do("press OnChallengesPressed", "wait 0.5");
            string[] titles = new string[4];
            for (int i = 0; i < 4; i++)
            {
                titles[i] = Menu<ChallengeMenu>.Instance.titleText.text;
                game.Do("press OnPreviousPressed");
            }
            // The fourth title repeats the third, so Previous stops at the first entry and does
            // not wrap around.
            Assert.Equal(new[] { "Ski flying", "Later", "Sample Challenge", "Sample Challenge" }, titles);
            // Later has no logo: the sample's is not kept.
            game.Do("press OnNextPressed");
            // Moving from the sample to Later must clear the logo texture rather than leave the
            // sample's in place.
            Assert.Null(Menu<ChallengeMenu>.Instance.rawImageLogo.texture);
            game.Do("press OnPreviousPressed");
            Assert.Contains("descriptionText: Jump as far as you can in the sample challenge.", game.Show());
            Assert.Contains("buttonInfo: INFO", game.Show());
            // The info button opens a web page, and the test game writes the address it opens to
            // Output.
            game.Do("press OnInfoPressed");
            Assert.Contains("open https://example.com/", game.Output.ToString());
            // Leaving the list with back makes the challenge then shown the active one.
            game.Do("back", "wait 0.5");
            Assert.Equal("sample", GameSettings.Instance.ActiveChallengeName);
            Assert.Equal("MainMenu", game.Top());
        }
    }

    [Fact]
    public void Job16_SettingsAreSwitchedAndSavedCreditsAndPrivacyPageShown()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            // Each press flips one setting, and the screen text shows the new state of all three.
            string screen = game.Do("press OnSettingsPressed", "wait 0.5", "press OnJoystickPressed", "press OnModeratorPressed", "press OnTutorialPressed", "show");
            Assert.Contains("joystickText: JOYSTICK: ON", screen);
            Assert.Contains("moderatorText: COMMENTATOR: OFF", screen);
            Assert.Contains("tutorialText: TUTORIAL: OFF", screen);
            game.Do("press OnAGBPressed");
            Assert.Contains("open http://www.studio.example/privacy-policy/", game.Output.ToString());
            // The credits screen shows the trimmed text of the server's CREDITS.txt.
            string credits = File.ReadAllText(Path.Combine(TestGame.ServerData(), "CREDITS.txt")).Trim();
            Assert.Contains("creditsText: " + credits, game.Do("press OnCreditsPressed", "wait 0.5", "show"));

            // After a restart the three settings must come back as they were left, so they were
            // saved.
            game.Restart();
            screen = game.Do("press OnSettingsPressed", "wait 0.5", "show");
            Assert.Contains("joystickText: JOYSTICK: ON", screen);
            Assert.Contains("moderatorText: COMMENTATOR: OFF", screen);
            Assert.Contains("tutorialText: TUTORIAL: OFF", screen);

            // With the joystick on, the on-screen stick steers the jumper instead of the tilt.
            game.Do("back", "wait 0.5", "press OnStartPressed", "wait 1", "tap", "tap", "tilt -1", "stick 1 0.5", "wait 0.5");
            Assert.True(game.Jumper.position > 0.1f);
            float position = game.Jumper.position;
            // Let go, only the wind moves it; the tilt of -1 would have taken it down by 0.8.
            game.Do("stick 0 0", "wait 0.5");
            Assert.InRange(game.Jumper.position, position - 0.3f, position + 0.3f);
            // The stick comes and goes with the game menu.
            Assert.Equal("the joystick is not shown", game.Do("back", "wait 0.5", "press button1", "wait 1", "stick 1 0"));
        }
    }

    [Fact]
    public void Job17_SavedStateSurvivesARestartAndADamagedFileIsDiscarded()
    {
        using (TestGame game = new TestGame())
        {
            game.Do("press OnSettingsPressed", "wait 0.5", "press OnJoystickPressed", "back", "wait 0.5");
            // Records one high score with a jump distance of 180.
            GameSettings.Instance.AddToHighscore(180, 1, 150, 150, 54);
            string clientToken = GameSettings.Instance.ClientToken;
            game.Restart();
            Assert.True(GameSettings.Instance.Joystick);
            Assert.Single(GameSettings.Instance.highscore);
            Assert.Equal(180, GameSettings.Instance.highscore[0].jumpDistance);
            Assert.Equal(clientToken, GameSettings.Instance.ClientToken);

            string file = Path.Combine(game.Data, "game.dat");
            byte[] bytes = File.ReadAllBytes(file);
            // XOR with 0x55 changes byte 20 of the save file, so the file must be at least 21
            // bytes long. On the next start the damaged file is thrown away.
            bytes[20] ^= 0x55;
            File.WriteAllBytes(file, bytes);
            game.Restart();
            // All saved state is back to its defaults: joystick off, no scores and a newly made
            // client token.
            Assert.False(GameSettings.Instance.Joystick);
            Assert.Empty(GameSettings.Instance.highscore);
            Assert.NotEqual(clientToken, GameSettings.Instance.ClientToken);
        }
    }

    [Fact]
    public void Job18_TextsComeFromTheServersFileElseTheShippedResourceElseTheGermanDefaults()
    {
        // The UI culture is process-wide, so it is saved here and put back in finally whatever the
        // test does.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
        try
        {
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
            using (TestGame game = new TestGame(TestGame.ServerData("Localization/French.txt", "ConfirmQuit=Quitter le jeu ?\nYes=Oui\n")))
            {
                // The server's French.txt is copied into the game's data directory during the
                // start sync. The restart then loads the texts from that copy.
                Assert.True(File.Exists(Path.Combine(game.Data, "Localization", "French.txt")));
                game.Restart();
                string screen = game.Do("back", "wait 0.5", "show");
                Assert.Contains("text: Quitter le jeu ?", screen);
                Assert.Contains("button1: Oui", screen);
                // The server file has no key for the title, so the title falls back to the German
                // default.
                Assert.Contains("title: BEENDEN", screen);
            }
            using (TestGame game = new TestGame())
            {
                // Without server data there is no French file, and the title is expected as QUIT.
                Assert.Contains("title: QUIT", game.Do("back", "wait 0.5", "show"));
            }
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void Job23_EditorHelpersPlaceAndScatterObjects()
    {
        using (TestGame game = new TestGame())
        {
            GameObject target = new GameObject("Target");
            ObjectPosition position = target.AddComponent<ObjectPosition>();
            position.newPosition = new Vector3(1, 2, 3);
            // With setYPosition only the y part of newPosition is applied, taking the target from
            // the origin to 0, 2, 0.
            position.setYPosition = true;
            Player.Frame();
            Assert.Equal(new Vector3(0, 2, 0), target.transform.position);
            // setWordPosition applies the whole vector.
            position.setWordPosition = true;
            Player.Frame();
            Assert.Equal(new Vector3(1, 2, 3), target.transform.position);

            RandomTransform scatter = target.AddComponent<RandomTransform>();
            Transform child = new GameObject("Child").transform;
            child.SetParent(target.transform, false);
            scatter.positionFrom = new Vector3(1, 0, 0);
            scatter.positionTo = new Vector3(2, 0, 0);
            // setTransform places each child at random between positionFrom and positionTo. The
            // flag turns itself off after one frame, so the scatter happens only once.
            scatter.setTransform = true;
            Player.Frame();
            Assert.InRange(child.localPosition.x, 1, 2);
            Assert.False(scatter.setTransform);
        }
    }

    [Fact]
    public void Job24_UIHelpersShowHideAndHookPanels()
    {
        using (TestGame game = new TestGame())
        {
            GameObject panel = new GameObject("Panel");
            Animator animator = panel.AddComponent<Animator>();
            animator.AddTrigger("Show", 0.1f);
            animator.AddTrigger("Hide", 0.1f);
            GameObject other = new GameObject("Other");
            other.AddComponent<Animator>().AddTrigger("Show", 0.1f);
            GameObject button = new GameObject("OkButton");
            button.transform.SetParent(panel.transform, false);
            button.AddComponent<Button>();
            // The button starts inactive, so the message step below must leave it that way.
            button.SetActive(false);

            // SwitchPanels fires Hide on the first panel and Show on the second.
            UIUtils.SwitchPanels(panel, other);
            Assert.Equal("Hide", animator.state);
            Assert.Equal("Show", other.GetComponent<Animator>().state);

            int clicks = 0;
            bool hooked = false;
            // The hook set here runs on every button click wired up through UIUtils, alongside the
            // action passed for that button.
            UIUtils.SetOnButtonClickAction(() => hooked = true);
            Assert.Same(button, UIUtils.FindChildAndAddOnClickEvent(panel, "OkButton", () => clicks++));
            button.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(1, clicks);
            Assert.True(hooked);
            // The hook is process-wide, so it is cleared again to keep it out of later tests.
            UIUtils.SetOnButtonClickAction(null);

            GameObject toggle = new GameObject("SoundToggle");
            toggle.transform.SetParent(panel.transform, false);
            toggle.AddComponent<Toggle>();
            bool? changedTo = null;
            int toggleHooks = 0;
            UIUtils.SetOnToggleClickAction(isOn => toggleHooks++);
            // FindChildAndAddOnValueChangedEvent returns the Toggle, so invoking its event runs
            // both the given action and the toggle hook.
            UIUtils.FindChildAndAddOnValueChangedEvent(panel, "SoundToggle", isOn => changedTo = isOn).onValueChanged.Invoke(true);
            Assert.Equal(true, changedTo);
            Assert.Equal(1, toggleHooks);
            UIUtils.SetOnToggleClickAction(null);

            GameObject text = new GameObject("Text");
            text.transform.SetParent(panel.transform, false);
            // SetMessagePanel registers the panel and the button that ShowMessage uses.
            // ShowMessage then activates the text, keeps the button hidden and shows the panel.
            UIUtils.SetMessagePanel(panel, button);
            UIUtils.ShowMessage(text);
            Assert.True(text.activeSelf);
            Assert.False(button.activeSelf);
            Assert.True(UIUtils.ActiveMessageText(text));
            Assert.Equal("Show", animator.state);

            // DisableButtonTransitions walks the panel's children and sets each Button's
            // transition to None.
            UIUtils.DisableButtonTransitions(panel.transform);
            Assert.Equal(Selectable.Transition.None, button.GetComponent<Button>().transition);
        }
    }
}
