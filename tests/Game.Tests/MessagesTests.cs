using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using com.renredex.goxlib;
using com.renredex.goxlib.messages.rummymeld;
using com.renredex.goxlib.model;
using com.renredex.goxlib.model.rummymeld;
using Sfs2X.Entities.Data;
using Xunit;

/// <summary>P1: the goxlib wire types (rummymeld, rummyboard, login) through the Sfs2X stand-in's JSON.</summary>
public class MessagesTests
{
    static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };

    // Every type that packs and unpacks itself in the goxlib namespaces.
    static readonly Type[] WireTypes = typeof(IQWebGLWrapper).Assembly.GetTypes()
        .Where(t => t.Namespace != null && t.Namespace.StartsWith("com.renredex.goxlib") && !t.IsAbstract
            && typeof(IQWebGLWrapper).IsAssignableFrom(t)).ToArray();

    // Requests the program sends with values it sets (Overlord login and declare, RoomEntry join, GameGUI discard).
    static readonly Type[] SentWithFields = { typeof(QLoginInDataS), typeof(CReqdataIngameDeclare), typeof(CReqdataRoomJoin), typeof(CReqdataIngameDiscard) };

    // Element kind of each ArrayList field by name (default: int codes); the row types resolve in the model namespace of the field's type.
    static readonly Dictionary<string, string> Rows = new Dictionary<string, string>
    {
        ["achievements"] = "string", ["recent_achievements"] = "string", ["recent_gifts"] = "string", ["melds"] = "codes",
        ["game_shop"] = "CItemS", ["game_collection"] = "CCollectibleS", ["stolen"] = "CStealS", ["leaderboards"] = "CLeaderS",
    };

    int _seed = 10;

    object Fill(Type t)
    {
        object o = Activator.CreateInstance(t);
        foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.Name != "rooms_ids" && f.Name != "rooms_status") // documented: not read by CMessageLobbyDisplayWeb
                f.SetValue(o, Value(f.FieldType, f.Name, t.Namespace));
        return o;
    }

    object Value(Type type, string name, string ns)
    {
        if (type == typeof(int)) return ++_seed;
        if (type == typeof(long)) return (long)++_seed * 7;
        if (type == typeof(bool)) return true;
        if (type == typeof(string)) return name + ++_seed;
        if (type != typeof(ArrayList)) return Fill(type);
        string kind = Rows.FirstOrDefault(r => name.StartsWith(r.Key)).Value ?? "int";
        ArrayList list = new ArrayList();
        for (int i = 0; i < 2; i++)
            list.Add(kind == "int" ? ++_seed : kind == "string" ? name + ++_seed : kind == "codes" ? Value(type, "codes", ns)
                : Fill(typeof(IQWebGLWrapper).Assembly.GetType(ns.Replace(".messages.", ".model.") + "." + kind, true)));
        return list;
    }

    static JsonNode Node(object o) { return JsonSerializer.SerializeToNode(o, o.GetType(), Fields); }

    static bool IsRequestOnly(Type t) { return t.Name.StartsWith("CReq") || t == typeof(QLoginInDataS); }

    [Fact]
    public void Messages_EveryServerTypeUnpacksEveryFieldFromTheServerJson()
    {
        Type[] received = WireTypes.Where(t => !IsRequestOnly(t)).ToArray();
        List<string> bad = new List<string>();
        foreach (Type t in received)
        {
            JsonNode sent = Node(Fill(t));
            IQWebGLWrapper got = (IQWebGLWrapper)Activator.CreateInstance(t);
            got.Unpack(SFSObject.NewFromJsonData(sent.ToJsonString()));
            if (!JsonNode.DeepEquals(sent, Node(got)))
                bad.Add(t.FullName + "\n  sent " + sent.ToJsonString() + "\n  got  " + Node(got).ToJsonString());
        }
        Assert.Empty(bad);
        Assert.Contains(typeof(CMessageSessionStart), received);
        Assert.Contains(typeof(com.renredex.goxlib.model.rummyboard.CPlayerS), received);
        Assert.True(received.Length > 35, "types found: " + received.Length);
    }

    [Fact]
    public void Messages_EveryPackWritesAllItsFieldsAndSentRequestsCarryThem()
    {
        List<string> bad = new List<string>();
        int packing = 0;
        foreach (Type t in WireTypes)
        {
            object o = Fill(t);
            SFSObject packed = ((IQWebGLWrapper)o).Pack();
            if (packed == null || packed.Size() == 0)
            {
                if (SentWithFields.Contains(t)) bad.Add(t.FullName + " packs nothing");
                continue;
            }
            packing++;
            JsonNode wire = JsonNode.Parse(SFSObject.NewFromJsonData(packed.ToJson()).ToJson());
            if (!JsonNode.DeepEquals(Node(o), wire))
                bad.Add(t.FullName + "\n  fields " + Node(o).ToJsonString() + "\n  packed " + wire.ToJsonString());
        }
        Assert.Empty(bad);
        Assert.True(packing >= 12, "packing types: " + packing);
    }

    [Fact]
    public void Messages_DiscardPacksItsTurnAsTheServerReadsIt()
    {
        CReqdataIngameDiscard discard = new CReqdataIngameDiscard
        {
            card_code = 37, pickups = new ArrayList { 5 }, melds = new ArrayList { new ArrayList { 1, 2, 3 } },
            stolen = new ArrayList { new CStealS { card = 9, player_index = 2, meld_index = 1, meld_direction = 1 } }
        };
        ISFSObject wire = SFSObject.NewFromJsonData(discard.Pack().ToJson());
        Assert.Equal(37, wire.GetInt("card_code"));
        Assert.Equal(new[] { 5 }, wire.GetIntArray("pickups"));
        Assert.Equal(new[] { 1, 2, 3 }, wire.GetSFSArray("melds").GetIntArray(0));
        CStealS steal = new CStealS();
        steal.Unpack(wire.GetSFSArray("stolen").GetSFSObject(0));
        Assert.Equal((9, 2, 1, 1), (steal.card, steal.player_index, steal.meld_index, steal.meld_direction));

        // Without lists (a discard with nothing else done) every array is still sent, empty.
        wire = SFSObject.NewFromJsonData(new CReqdataIngameDiscard { card_code = 4 }.Pack().ToJson());
        Assert.Empty(wire.GetIntArray("pickups"));
        Assert.Equal(0, wire.GetSFSArray("melds").Size());
        Assert.Equal(0, wire.GetSFSArray("stolen").Size());
    }

    static JsonObject ServerSession()
    {
        return (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "session.json")))["session"];
    }

    [Fact]
    public void Messages_SessionStartFromTheServerData()
    {
        CMessageSessionStart session = new CMessageSessionStart();
        session.Unpack(SFSObject.NewFromJsonData(ServerSession().ToJsonString()));

        Assert.Equal("1.0.0", session.version);
        Assert.Equal(500, session.daily_bonus_value);
        Assert.Equal((25, 120L, 500L), (session.profile_private.gox, session.profile_private.exp_current, session.profile_private.exp_needed));
        Assert.Equal((10000L, 12000L, 14, 5, 3, "RO"), (session.profile_public.money, session.profile_public.record_credit,
            session.profile_public.games, session.profile_public.wins, session.profile_public.exp_level, session.profile_public.country));
        Assert.Equal(new object[] { "first_win" }, session.profile_public.achievements.ToArray());
        Assert.Equal(new object[] { 1 }, session.profile_public.shop_inventory.ToArray());
        Assert.Equal(new object[] { 100, 500, 1000, 5000 }, session.roomlist_stakes.ToArray());
        Assert.Equal((10, 4), (session.roomlist_tax_multiplier, session.roomlist_families));
        CItemS item = (CItemS)session.game_shop[1];
        Assert.Equal((2, 2000, 2, "item_2_big.png"), (item.id, item.cash, item.category, item.icon_big));
        Assert.Equal("collectible_1_small.png", ((CCollectibleS)session.game_collection[0]).icon_small);
        CLeaderS leader = (CLeaderS)session.leaderboards_general[1];
        Assert.Equal((2, "10003", 4100L, "Mihai"), (leader.spot, leader.uid, leader.rating, leader.name));
        Assert.Single(session.leaderboards_monthly);
        Assert.Empty(session.leaderboards_monthly_me);
        Assert.Empty(session.leaderboards_general_me);
    }

    [Fact]
    public void Messages_MissingOptionalObjectsAndProfilesLeaveDefaults()
    {
        // Session without either profile: both are still created, with default values.
        JsonObject data = ServerSession();
        data.Remove("profile_private");
        data.Remove("profile_public");
        CMessageSessionStart session = new CMessageSessionStart();
        session.Unpack(SFSObject.NewFromJsonData(data.ToJsonString()));
        Assert.Equal((0, null), (session.profile_private.gox, session.profile_private.email));
        Assert.Equal((0, 0L, null), (session.profile_public.uid, session.profile_public.money, session.profile_public.achievements));
        Assert.Equal(2, session.game_shop.Count);

        // A null profile leaves the earlier values.
        CUserProfilePrivateS profile = new CUserProfilePrivateS { gox = 7 };
        profile.Unpack(null);
        Assert.Equal(7, profile.gox);

        // A player without public_profile gets a default one.
        CPlayerS player = new CPlayerS();
        player.Unpack(SFSObject.NewFromJsonData("{\"screen_index\":2,\"melds\":[]}"));
        Assert.Equal((2, 0, null), (player.screen_index, player.public_profile.uid, player.public_profile.username));
        Assert.Empty(player.melds);

        // my_item is optional.
        CMessagePurchaseDo purchase = new CMessagePurchaseDo();
        purchase.Unpack(SFSObject.NewFromJsonData("{\"money\":300,\"gox\":4}"));
        Assert.Equal((300L, 4), (purchase.money, purchase.gox));
        Assert.Null(purchase.my_item);
    }

    [Fact]
    public void Messages_MissingArrays()
    {
        // Reconnect data: missing lists become empty lists.
        CPlayerReconnectDataS reconnect = new CPlayerReconnectDataS();
        reconnect.Unpack(SFSObject.NewFromJsonData("{}"));
        Assert.Equal((0, 0), (reconnect.cards.Count, reconnect.doubles.Count));

        // Game data: missing lists stay null; Dump reports the missing discard but not a missing winners list.
        CGameDataS game = new CGameDataS();
        game.Unpack(SFSObject.NewFromJsonData("{\"winners\":[1]}"));
        Assert.Null(game.discard);
        Assert.Contains("discard array is null", game.Dump());
        game.Unpack(SFSObject.NewFromJsonData("{}"));
        Assert.Null(game.winners);
        Assert.Throws<NullReferenceException>(() => game.Dump());
    }

    // Arrays and objects the comments name as required: their absence throws.
    [Theory]
    [InlineData(typeof(CPlayerS))]
    [InlineData(typeof(CMessageSessionStart))]
    [InlineData(typeof(CMessagePurchaseSee))]
    public void Messages_RequiredArraysAndObjectsThrowWhenMissing(Type type)
    {
        IQWebGLWrapper message = (IQWebGLWrapper)Activator.CreateInstance(type);
        Assert.Throws<NullReferenceException>(() => message.Unpack(SFSObject.NewFromJsonData("{}")));
    }
}
