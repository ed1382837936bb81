/*
 * Checks the data formats that saves and the wire rest on. BALoadSave round trips values added
 * after InitSave or InitBuffer, read back after Load in the same order and type. Frame builds a
 * wire frame as a length word before the CryptEncoder output; Reader reassembles it from partial
 * reads, and LengthDecoder unwraps it before CryptDecoder checks it. ProtoModelSerializer round
 * trips an envelope whose data field carries a second serialized object, and EmailIsValid is run
 * over accepted and rejected addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the saves and the wire rest on: the scrambled save files, the frames and their
/// check byte, the protocol's model and the e-mail check.
/// </summary>
public class RulesDataTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder; the "N"
    /// format gives 32 hex digits without dashes.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "skijump-rules-" + Guid.NewGuid().ToString("N"));

    public RulesDataTests()
    {
        Directory.CreateDirectory(folder);
        // Set before any test body creates a BALoadSave, and removed with everything in it by
        // Dispose.
        Application.persistentDataPath = folder;
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void SavedGameDataReadsBackInOrder()
    {
        // Each getter on the loading side reads the next value in the order written here, so the
        // reads below mirror these adds one for one.
        BALoadSave save = new BALoadSave("game.dat");
        save.InitSave();
        save.AddInt(-7);
        save.AddBool(true);
        save.AddLong(long.MinValue + 3);
        save.AddFloat(1.25f);
        save.AddDouble(-2.5);
        save.AddString("Grüße=Kulm");
        // A null string is accepted and reads back as an empty string, as the matching assertion
        // shows.
        save.AddString(null);
        save.AddByteArray(new byte[] { 0, 255, 9 });
        save.AddIntArray(new[] { 1, -2 });
        save.AddLongArray(new[] { 3L });
        save.AddFloatArray(new[] { 0.5f, -4f });
        save.AddIntList(new List<int> { 42 });
        save.AddByte(200);
        save.Save();

        BALoadSave load = new BALoadSave("game.dat");
        load.Load();
        Assert.Equal(-7, load.GetInt());
        Assert.True(load.GetBool());
        Assert.Equal(long.MinValue + 3, load.GetLong());
        Assert.Equal(1.25f, load.GetFloat());
        // The double is read with ReadDoubleFromBuffer, not a GetDouble counterpart.
        Assert.Equal(-2.5, load.ReadDoubleFromBuffer());
        Assert.Equal("Grüße=Kulm", load.GetString());
        Assert.Equal(string.Empty, load.GetString());
        Assert.Equal(new byte[] { 0, 255, 9 }, load.GetByteArray());
        Assert.Equal(new[] { 1, -2 }, load.GetIntArray());
        Assert.Equal(new[] { 3L }, load.GetLongArray());
        Assert.Equal(new[] { 0.5f, -4f }, load.GetFloatArray());
        Assert.Equal(new List<int> { 42 }, load.GetIntList());
        Assert.Equal(200, load.GetByte());
        // One read past the last value yields 0 rather than throwing.
        Assert.Equal(0, load.GetInt());
    }

    [Fact]
    public void AppendedScoresReadBackWithTheSeedsAndTheLastChecksum()
    {
        BALoadSave scores = new BALoadSave("score.dat");
        // The same two seeds must be given to Load for the file to read back.
        scores.InitBuffer(1234, 98765);
        scores.AddInt(1);
        scores.AddString("Anna");
        // Append takes the previous check byte, 101 for the first record, and returns the next;
        // chained this way, the last value returned is the one Load is given below.
        byte crc = scores.Append(101);
        scores.AddFloat(212.5f);
        crc = scores.Append(crc);

        BALoadSave load = new BALoadSave("score.dat");
        load.Load(1234, 98765, crc);
        Assert.Equal(1, load.GetInt());
        Assert.Equal("Anna", load.GetString());
        Assert.Equal(212.5f, load.GetFloat());
    }

    [Fact]
    public void ThirdGeneratorMovesOn()
    {
        // Only checks that consecutive values differ, not what they are.
        BARandom3 random = new BARandom3(547967391);
        int first = random.Next();
        int second = random.Next();
        int third = random.Next();
        Assert.NotEqual(first, second);
        Assert.NotEqual(second, third);
    }

    /// <summary>
    /// A frame as ServerCommunication.doSend writes it: the length, then the encoder's seed, data
    /// and check byte.
    /// </summary>
    private static byte[] Frame(byte[] data)
    {
        MemoryStream plain = new MemoryStream();
        plain.Write(data, 0, data.Length);
        plain.Position = 0;
        // The encoder's output is the seed, the data and a check byte.
        MemoryStream encoded = new CryptEncoder().Encode(plain);
        MemoryStream frame = new MemoryStream();
        // The length word counts the bytes left in the encoded stream from its position, and
        // BinaryWriter writes it as a four-byte little-endian int.
        new BinaryWriter(frame).Write(Convert.ToInt32(encoded.Length - encoded.Position));
        encoded.WriteTo(frame);
        return frame.ToArray();
    }

    [Fact]
    public void FrameSplitAcrossReadsIsWholeOnlyAfterItsLastByte()
    {
        byte[] data = Encoding.UTF8.GetBytes("LoginCommand: a frame of the wire");
        byte[] frame = Frame(data);
        // Four bytes of length, four of seed, the data and one check byte: the 33-byte text makes
        // a 42-byte frame.
        Assert.Equal(4 + 4 + data.Length + 1, frame.Length);
        // Inside the length word, and one byte short of the check byte.
        foreach (int split in new[] { 3, frame.Length - 1 })
        {
            // The Reader gets no connection objects here; only its buffering is used.
            Reader reader = new Reader(null, null, null);
            // AddBytes returns null until the frame's last byte has arrived; the split at 3 leaves
            // even the length word incomplete.
            Assert.Null(reader.AddBytes(frame, 0, split));
            MemoryStream whole = reader.AddBytes(frame, split, frame.Length - split);
            Assert.NotNull(whole);
            // The whole frame comes back without its length word, 4 bytes fewer than were sent.
            Assert.Equal(frame.Length - 4, whole.Length - whole.Position);
            Assert.Equal(data, new CryptDecoder().Decode(whole).ToArray());
        }
    }

    [Fact]
    public void DamagedFrameFailsItsCheck()
    {
        byte[] frame = Frame(Encoding.UTF8.GetBytes("RecordJumpCommand"));
        // A data byte after the length and the seed.
        frame[10] ^= 0x04;
        MemoryStream stream = new MemoryStream();
        stream.Write(frame, 0, frame.Length);
        // LengthDecoder strips the length word; the check byte then no longer matches, and
        // CryptDecoder throws IOException.
        MemoryStream whole = new LengthDecoder().Decode(stream);
        Assert.Throws<IOException>(() => new CryptDecoder().Decode(whole));
    }

    [Fact]
    public void CommandAndItsDataSurviveTheModel()
    {
        ProtoModelSerializer serializer = new ProtoModelSerializer();
        MemoryStream login = new MemoryStream();
        serializer.Serialize(login, new LoginCommand("anna@ski.example", "geheim"));
        Command command = new Command(1, "id-7", "1.0", "LoginCommand", "client-1", "English");
        command.userToken = "token-9";
        // The envelope's data holds the inner command already serialized; it is read back with a
        // second Deserialize call.
        command.data = login.ToArray();

        MemoryStream stream = new MemoryStream();
        serializer.Serialize(stream, command);
        stream.Position = 0;
        // Deserialize gets a blank Command along with the type; every field asserted below comes
        // from the stream.
        Command read = (Command)serializer.Deserialize(stream, new Command(0, null, null, null, null, null), typeof(Command));
        Assert.Equal(1, read.version);
        Assert.Equal("id-7", read.id);
        Assert.Equal("1.0", read.gameVersion);
        Assert.Equal("LoginCommand", read.name);
        Assert.Equal("client-1", read.clientToken);
        Assert.Equal("English", read.locale);
        Assert.Equal("token-9", read.userToken);
        // The inner bytes are read from their own stream, with LoginCommand as their type.
        LoginCommand inner = (LoginCommand)serializer.Deserialize(new MemoryStream(read.data), new LoginCommand(null, null), typeof(LoginCommand));
        Assert.Equal("anna@ski.example", inner.email);
        Assert.Equal("geheim", inner.password);
    }

    [Fact]
    public void MessageWithListsSurvivesTheModel()
    {
        ProtoModelSerializer serializer = new ProtoModelSerializer();
        InitializeGameMessage init = new InitializeGameMessage();
        init.timestamp = 1450000000123;
        init.configs.Add(new Config { name = "ticker", type = "TICKER", value = Encoding.UTF8.GetBytes("Hallo") });
        Challenge challenge = new Challenge { name = "kulm", displayName = "Kulm", visibleFrom = "2016-01-01", visibleUntil = "2016-02-01", activeFrom = "2016-01-10", activeUntil = "2016-01-20", priority = -1, text = "Go" };
        challenge.facets = new List<Facet>
        {
            new Facet { name = "logo.png", type = "LOGO", obj = new byte[] { 1, 2, 3 } },
            new Facet { name = "url", type = "URL", obj = Encoding.UTF8.GetBytes("http://ski.example") }
        };
        init.challenges.Add(challenge);
        MemoryStream data = new MemoryStream();
        serializer.Serialize(data, init);
        MemoryStream stream = new MemoryStream();
        serializer.Serialize(stream, new Message { version = 1, id = "m-1", name = "InitializeGameMessage", data = data.ToArray() });
        stream.Position = 0;

        // As ServerCommunication.OnSuccess reads a reply.
        Message message = (Message)serializer.Deserialize(stream, null, typeof(Message));
        Assert.Equal("InitializeGameMessage", message.name);
        Assert.Equal("m-1", message.id);
        InitializeGameMessage read = (InitializeGameMessage)serializer.Deserialize(new MemoryStream(message.data), null, typeof(InitializeGameMessage));
        Assert.Equal(1450000000123, read.timestamp);
        // Assert.Single also checks that the list holds exactly one config.
        Assert.Equal("Hallo", Encoding.UTF8.GetString(Assert.Single(read.configs).value));
        Challenge c = Assert.Single(read.challenges);
        Assert.Equal(new[] { "kulm", "Kulm", "2016-01-01", "2016-02-01", "2016-01-10", "2016-01-20", "Go" }, new[] { c.name, c.displayName, c.visibleFrom, c.visibleUntil, c.activeFrom, c.activeUntil, c.text });
        Assert.Equal(-1, c.priority);
        Assert.Equal(2, c.facets.Count);
        Assert.Equal(new byte[] { 1, 2, 3 }, c.facets[0].obj);
        Assert.Equal("URL", c.facets[1].type);
        Assert.Equal("http://ski.example", Encoding.UTF8.GetString(c.facets[1].obj));
    }

    /// <summary>
    /// Accepted: dots, a plus, sub-domains and a hyphen inside the domain. Rejected: null, no "@",
    /// an empty name, no dot after "@", a digit in the last domain part, a hyphen first in the
    /// domain, a dot at either end of the name or doubled, and a space.
    /// </summary>
    [Theory]
    [InlineData("first.last+tag@mail.sub-domain.org", true)]
    [InlineData(null, false)]
    [InlineData("anna.ski.example", false)]
    [InlineData("@ski.example", false)]
    [InlineData("anna@ski", false)]
    [InlineData("anna@ski.c0m", false)]
    [InlineData("anna@-ski.example", false)]
    [InlineData(".anna@ski.example", false)]
    [InlineData("anna.@ski.example", false)]
    [InlineData("an..na@ski.example", false)]
    [InlineData("an na@ski.example", false)]
    public void EmailIsValid(string address, bool valid)
    {
        Assert.Equal(valid, LoginMenu.EmailIsValid(address));
    }
}
