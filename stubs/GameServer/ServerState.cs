// Stand-in for the game's server, which can't be had here: players, tokens, PINs and jumps live in
// memory only and are gone when it stops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using Protocol;

/// <summary>
/// Does the work of each command. Every connection thread calls in here, so all state is guarded
/// by one lock.
/// </summary>
internal class ServerState
{
    private class Account
    {
        public string password;
        public Player player;
    }

    private class Jump
    {
        public double exactPoints;
        public string owner;
        public JumpRecord record;
    }

    private readonly object sync = new object();
    private readonly DataFolder data;
    private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    private readonly Dictionary<string, string> pins = new Dictionary<string, string>();
    // Per challenge, best exactPoints first; equal points keep the order they came in
    private readonly Dictionary<string, List<Jump>> jumps = new Dictionary<string, List<Jump>>();

    public ServerState(DataFolder data)
    {
        this.data = data;
    }

    public static ErrorMessage Error(string code, string title, string message)
    {
        ErrorMessage error = new ErrorMessage();
        error.code = code;
        error.title = title;
        error.message = message;
        return error;
    }

    private static TextMessage Text(string title, string text)
    {
        TextMessage message = new TextMessage();
        message.title = title;
        message.text = text;
        return message;
    }

    private static string Key(string email)
    {
        return (email ?? "").Trim().ToLowerInvariant();
    }

    public object Handle(object command, string userToken)
    {
        if (command is InitializeGameCommand)
        {
            return InitializeGame((InitializeGameCommand)command);
        }
        if (command is SignUpCommand)
        {
            return SignUp((SignUpCommand)command);
        }
        if (command is LoginCommand)
        {
            return Login((LoginCommand)command);
        }
        if (command is ResetPasswordCommand)
        {
            return ResetPassword((ResetPasswordCommand)command);
        }
        if (command is SetPasswordCommand)
        {
            return SetPassword((SetPasswordCommand)command);
        }
        if (command is RecordJumpCommand)
        {
            return RecordJump((RecordJumpCommand)command, userToken);
        }
        return GetHighScore((GetHighScoreCommand)command, userToken);
    }

    private InitializeGameMessage InitializeGame(InitializeGameCommand command)
    {
        InitializeGameMessage message = new InitializeGameMessage();
        message.timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (data.LastChange() > command.lastUpdateTime)
        {
            message.configs = data.ReadConfigs();
            message.challenges = data.ReadChallenges();
        }
        return message;
    }

    private object SignUp(SignUpCommand command)
    {
        string key = Key(command.email);
        if (key.Length == 0)
        {
            return Error("NO_EMAIL", "Sign up failed", "Please enter an e-mail address.");
        }
        lock (sync)
        {
            if (accounts.ContainsKey(key))
            {
                return Error("EMAIL_TAKEN", "Sign up failed", "The e-mail address " + command.email + " is already registered.");
            }
            Account account = new Account();
            account.password = command.password;
            account.player = new Player();
            account.player.email = command.email.Trim();
            account.player.nickname = command.nickname;
            accounts[key] = account;
            return LoggedIn(key, account);
        }
    }

    private LoginMessage Login(LoginCommand command)
    {
        string key = Key(command.email);
        lock (sync)
        {
            Account account;
            if (!accounts.TryGetValue(key, out account) || account.password != command.password)
            {
                LoginMessage failed = new LoginMessage();
                failed.status = "FAILED";
                return failed;
            }
            return LoggedIn(key, account);
        }
    }

    // Called under the lock
    private LoginMessage LoggedIn(string key, Account account)
    {
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        tokens[token] = key;
        LoginMessage message = new LoginMessage();
        message.status = "SUCCESS";
        message.token = token;
        message.player = account.player;
        return message;
    }

    private object ResetPassword(ResetPasswordCommand command)
    {
        string key = Key(command.email);
        string pin = RandomNumberGenerator.GetInt32(10000).ToString("D4");
        lock (sync)
        {
            if (!accounts.ContainsKey(key))
            {
                return Error("UNKNOWN_EMAIL", "Password reset failed", "The e-mail address " + command.email + " is not registered.");
            }
            pins[key] = pin;
        }
        // In place of the mail
        Console.WriteLine("PIN for " + command.email.Trim() + ": " + pin);
        return Text("Password reset", "A PIN to set a new password was mailed to " + command.email.Trim() + ".");
    }

    private object SetPassword(SetPasswordCommand command)
    {
        string key = Key(command.email);
        string code = (command.code ?? "").Trim().ToLowerInvariant();
        lock (sync)
        {
            string pin;
            Account account;
            if (!pins.TryGetValue(key, out pin) || pin != code || !accounts.TryGetValue(key, out account))
            {
                return Error("WRONG_PIN", "Password not set", "The PIN is wrong or was used already.");
            }
            pins.Remove(key);
            account.password = command.password;
        }
        return Text("Password set", "Your new password is set. Please log in with it.");
    }

    private object RecordJump(RecordJumpCommand command, string userToken)
    {
        lock (sync)
        {
            string key;
            if (userToken == null || !tokens.TryGetValue(userToken, out key))
            {
                return Error("NOT_REGISTERED", "Jump not recorded", "A registration is needed to enter the high score. Please sign up or log in.");
            }
            double exactPoints;
            if (!double.TryParse(command.exactPoints, NumberStyles.Float, CultureInfo.InvariantCulture, out exactPoints))
            {
                return Error("BAD_POINTS", "Jump not recorded", "The points " + command.exactPoints + " could not be read.");
            }
            Jump jump = new Jump();
            jump.exactPoints = exactPoints;
            jump.owner = key;
            jump.record = new JumpRecord();
            jump.record.challenge = command.challenge;
            jump.record.exactPoints = command.exactPoints;
            jump.record.points = command.points;
            jump.record.distance = command.distance;
            jump.record.windPoints = command.windPoints;
            jump.record.posePoints = command.posePoints;
            jump.record.player = accounts[key].player;

            List<Jump> list = JumpsOf(command.challenge);
            int index = 0;
            while (index < list.Count && list[index].exactPoints >= exactPoints)
            {
                index++;
            }
            list.Insert(index, jump);

            ResultMessage message = new ResultMessage();
            message.jumpRecord = jump.record;
            message.position = index + 1;
            return message;
        }
    }

    private HighScoreMessage GetHighScore(GetHighScoreCommand command, string userToken)
    {
        HighScoreMessage message = new HighScoreMessage();
        message.jumps = new List<JumpRecord>();
        lock (sync)
        {
            List<Jump> list = JumpsOf(command.challenge);
            int pageSize = command.pageSize;
            int first = Math.Max(0, command.firstResult);
            string key;
            if (command.myPosition && pageSize > 0 && userToken != null && tokens.TryGetValue(userToken, out key))
            {
                int best = list.FindIndex(x => x.owner == key);
                if (best >= 0)
                {
                    first = best / pageSize * pageSize;
                }
            }
            for (int i = first; i < list.Count && i - first < pageSize; i++)
            {
                message.jumps.Add(list[i].record);
            }
            message.totalCount = list.Count;
            message.firstResult = first;
        }
        return message;
    }

    // Called under the lock
    private List<Jump> JumpsOf(string challenge)
    {
        List<Jump> list;
        if (!jumps.TryGetValue(challenge ?? "", out list))
        {
            list = new List<Jump>();
            jumps[challenge ?? ""] = list;
        }
        return list;
    }
}
