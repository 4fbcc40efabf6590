using System.Net;
using System.Net.Sockets;
using System.Text;
using Messaging;
using MusicDb;

namespace Tests;

public class MessagingTests
{
    static MessagingTests()
    {
        BrokerMessagesCore.Init();
    }

    /// <summary>A catalogue message with a nested message, an enum, Sooids, lists and a list of messages.</summary>
    static LocalTrack Track(string title = "Song")
    {
        var t = new LocalTrack
        {
            TrackId = new Sooid([1, 2, 3]),
            ModificationTime = 1234567890123,
            FileKey = new Sooid([9, 9]),
            StorageBackendId = new Guid("11111111-2222-3333-4444-555555555555"),
            ClumpingVersion = 3,
            AlbumId = new Sooid([7]),
            ImportDate = new Eldelin.Msg.Common.DateTime(),
            LengthMs = 240000,
            Title = title,
            Gain = -6.5,
            IsDts = false,
            MetadataLookupStatus = MusicDb.MetadataLookupStatus.Failure,
            LocalMetadata = new LocalTrackMetadata { Title = "Tagged", TrackNumber = 4 },
        };
        t.TrackComposers.Add("A");
        t.TrackComposers.Add("B");
        t.ImageIds.Add(42);
        t.SyncData.Add(new TrackSyncData { BrokerId = Guid.Empty, TrackId = 5, Timestamp = 6 });
        return t;
    }

    static void AssertSameTrack(LocalTrack a, IMessage decoded)
    {
        var b = Assert.IsType<LocalTrack>(decoded);
        Assert.Equal(a.TrackId, b.TrackId);
        Assert.Equal(a.FileKey, b.FileKey);
        Assert.Equal(a.StorageBackendId, b.StorageBackendId);
        Assert.Equal(a.ModificationTime, b.ModificationTime);
        Assert.Equal(a.Title, b.Title);
        Assert.Equal(a.Gain, b.Gain);
        Assert.Equal(a.IsDts, b.IsDts);
        Assert.Equal(a.MetadataLookupStatus, b.MetadataLookupStatus);
        Assert.Equal(a.TrackComposers, b.TrackComposers);
        Assert.Equal(a.ImageIds, b.ImageIds);
        Assert.Equal("Tagged", b.LocalMetadata.Title);
        Assert.Equal(4, b.LocalMetadata.TrackNumber);
        Assert.Equal(6, Assert.Single(b.SyncData).Timestamp);
        Assert.True(PELRAVIAMessageHelper.MessagesAreIdentical(a, b));
    }

    [Fact]
    public void CatalogueMessageRoundTripsThroughPelraviaBinaryTextAndXml()
    {
        var t = Track();
        AssertSameTrack(t, PELRAVIAMessageHelper.DecodeBinaryMessage(PELRAVIAMessageHelper.EncodeBinaryMessage(t)));
        AssertSameTrack(t, PELRAVIAMessageHelper.DecodeTextMessage(PELRAVIAMessageHelper.EncodeTextMessage(t)));
        AssertSameTrack(t, XmlMessageHelper.DecodeTextMessage(XmlMessageHelper.EncodeTextMessage(t)));
        // text written without spaces: a zero right before the closing brace
        var y = (Eldelin.Msg.Metadata.YearRange)PELRAVIAMessageHelper.DecodeTextMessage("V1 { Eldelin.Msg.Metadata.YearRange { StartYear 1901 EndYear 0}}");
        Assert.Equal((1901, 0), (y.StartYear, y.EndYear));

        var req = PELRAVIAMessageHelper.DecodeBinaryRequest(out int reqid, PELRAVIAMessageHelper.EncodeBinaryRequest(t, 17));
        Assert.Equal(17, reqid);
        AssertSameTrack(t, req);
        var resp = PELRAVIAMessageHelper.DecodeBinaryResponse(out reqid, out bool final, PELRAVIAMessageHelper.EncodeBinaryResponse(t, false, 18));
        Assert.Equal((18, false), (reqid, final));
        AssertSameTrack(t, resp);
    }

    [Fact]
    public void BinaryCatalogueMessageRoundTripsThroughTheCompactCoder()
    {
        var y = new Eldelin.Msg.Metadata.YearRange { StartYear = 1901, EndYear = 1999 };
        var back = Assert.IsType<Eldelin.Msg.Metadata.YearRange>(BinaryMessageHelper.Decode(BinaryMessageHelper.Encode(y)));
        Assert.Equal((1901, 1999), (back.StartYear, back.EndYear));
    }

    [Fact]
    public void JsonAndStringWritersShowTheFields()
    {
        var sw = new StringWriter();
        var enc = new JsonMessageEncoder(sw);
        enc.EncodeResponse(Track("Say \"hi\""), true, 3);
        var json = (JDictionary)((JList)Base.JSON.JsonDecode(sw + "]"))[0];
        var track = (JDictionary)json["message:MusicDb.LocalTrack"];
        Assert.Equal(true, json["isfinal"]);
        Assert.Equal(3.0, json["requestid"]);
        Assert.Equal("Say \"hi\"", track.GetString("Title"));
        Assert.Equal(new JList(["A", "B"]), (JList)track["TrackComposers"]);
        Assert.Equal("Tagged", ((JDictionary)track["LocalMetadata"]).GetString("Title"));
        Assert.Equal("010203", track.GetString("TrackId"));

        sw = new StringWriter();
        enc = new JsonMessageEncoder(sw);
        enc.EncodeMessage(new Eldelin.Msg.Metadata.Credit());
        enc.EncodeMessage(new Eldelin.Msg.Metadata.YearRange { StartYear = 1959, EndYear = 1961 });
        var list = (JList)Base.JSON.JsonDecode(sw + "]");
        Assert.Empty((JDictionary)((JDictionary)list[0])["message:Eldelin.Msg.Metadata.Credit"]);
        Assert.Equal(1961.0, ((JDictionary)((JDictionary)list[1])["message:Eldelin.Msg.Metadata.YearRange"])["EndYear"]);

        var text = StringMessageWriter.MessageToString(Track());
        Assert.Contains("Title", text);
        Assert.Contains("Song", text);
        Assert.Contains("Tagged", text);
    }

    [Fact]
    public void HashesAreEqualForEqualMessagesOnly()
    {
        Assert.Equal(HashMessageHelper.HashMessage(Track()), HashMessageHelper.HashMessage(Track()));
        Assert.NotEqual(HashMessageHelper.HashMessage(Track()), HashMessageHelper.HashMessage(Track("Other")));
    }

    [Fact]
    public void AMissingRequiredFieldFailsValidation()
    {
        var t = new LocalTrack { Title = "x" };
        var e = Assert.Throws<FormatException>(() => PELRAVIAMessageHelper.EncodeBinaryMessage(t));
        Assert.Contains("TrackId", e.Message);
    }

    [Fact]
    public void ServerAndClientExchangeRequestsAndResponses()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        var server = listener.AcceptTcpClient();
        MessageServer ms = null;
        new Thread(() =>
        {
            var s = server.GetStream();
            ms = new MessageServer(new PELRAVIAMessageDecoder(new PELRAVIA.BinaryReader(s)), new PELRAVIAMessageEncoder(new PELRAVIA.BinaryWriter(s)));
            ms.DispatchRequest += (cx, m) =>
            {
                var t = (LocalTrack)m;
                cx.SendResponse(Track(t.Title + " (1)"), false);
                cx.SendResponse(Track(t.Title + " (2)"), true);
            };
            try { ms.DispatchRequests(); } catch { }
        }) { IsBackground = true }.Start();

        var cs = client.GetStream();
        var mc = new MessageClient(new PELRAVIAMessageDecoder(new PELRAVIA.BinaryReader(cs)), new PELRAVIAMessageEncoder(new PELRAVIA.BinaryWriter(cs)));
        new Thread(() => { try { mc.DispatchMessages(); } catch { } }) { IsBackground = true }.Start();
        var got = new List<(string, bool)>();
        var done = new ManualResetEventSlim();
        mc.SendRequest(Track("Q"), (m, final) => { lock (got) got.Add((((LocalTrack)m).Title, final)); if (final) done.Set(); });
        Assert.True(done.Wait(10000));
        Assert.Equal([("Q (1)", false), ("Q (2)", true)], got);

        // a synchronous request from a thread that runs its own posted work
        var thread = new Eldelin.SynchronizationContextThread("client");
        thread.Start();
        var answer = new TaskCompletionSource<IMessage>();
        thread.Post(() => answer.SetResult(mc.SendSyncRequest(Track("S"))));
        Assert.True(answer.Task.Wait(10000));
        Assert.Equal("S (2)", ((LocalTrack)answer.Task.Result).Title);
        client.Close();
        server.Close();
    }
}
