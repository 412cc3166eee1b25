/*
 * Finds every concrete IQWebGLWrapper type in the goxlib namespaces by reflection and checks its
 * Pack and Unpack against System.Text.Json's view of the same public fields. Fill builds each
 * instance with distinct values from the shared _seed counter, recursing into nested objects and
 * building ArrayList rows chosen by field name. Node turns an object into a JSON tree of its
 * fields, and every comparison is made against that tree. Received types are filled, passed
 * through SFSObject JSON and unpacked into a fresh instance that must serialize the same. Types
 * that pack something must put all their fields on the wire. The remaining tests remove keys from
 * session.json or use short JSON to check the defaults for missing objects and arrays.
 */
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
    /// <summary>
    /// IncludeFields makes the serializer read public fields, which the wire types are filled
    /// through; without it those fields are ignored and the comparisons would not cover them.
    /// </summary>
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

    /// <summary>
    /// Counter shared by every generated value, so ints, longs and strings differ from field to
    /// field and a value unpacked into the wrong field shows up; xUnit makes a new instance for
    /// each test, so it restarts at 10 each time.
    /// </summary>
    int _seed = 10;

    /// <summary>
    /// Creates t with its parameterless constructor and sets each public instance field from Value,
    /// passing t's namespace so that row types can be resolved beside it; rooms_ids and
    /// rooms_status keep their defaults.
    /// </summary>
    object Fill(Type t)
    {
        object o = Activator.CreateInstance(t);
        foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.Name != "rooms_ids" && f.Name != "rooms_status") // documented: not read by CMessageLobbyDisplayWeb
                f.SetValue(o, Value(f.FieldType, f.Name, t.Namespace));
        return o;
    }

    /// <summary>
    /// Chooses a value by field type: an int is the next counter value (11 on the first call), a
    /// long is the next value times 7, a bool is true, a string is the field name plus the counter,
    /// any other non-ArrayList type is filled recursively, and an ArrayList gets two elements.
    /// </summary>
    object Value(Type type, string name, string ns)
    {
        if (type == typeof(int)) return ++_seed;
        if (type == typeof(long)) return (long)++_seed * 7;
        if (type == typeof(bool)) return true;
        if (type == typeof(string)) return name + ++_seed;
        if (type != typeof(ArrayList)) return Fill(type);
        // The first Rows key that prefixes the name sets the element kind; when no key matches,
        // FirstOrDefault gives a default pair whose Value is null, so the kind falls back to
        // "int".
        string kind = Rows.FirstOrDefault(r => name.StartsWith(r.Key)).Value ?? "int";
        ArrayList list = new ArrayList();
        // The list holds int codes, name-prefixed strings, nested int lists for melds ("codes"
        // recurses as an ArrayList named "codes", which matches no key and so gets ints), or
        // filled rows whose type is found by swapping ".messages." for ".model." in the namespace.
        // GetType with true throws if that row type is missing.
        for (int i = 0; i < 2; i++)
            list.Add(kind == "int" ? ++_seed : kind == "string" ? name + ++_seed : kind == "codes" ? Value(type, "codes", ns)
                : Fill(typeof(IQWebGLWrapper).Assembly.GetType(ns.Replace(".messages.", ".model.") + "." + kind, true)));
        return list;
    }

    /// <summary>
    /// Serializes with the runtime type rather than object, so every field of the concrete type is
    /// written.
    /// </summary>
    static JsonNode Node(object o) { return JsonSerializer.SerializeToNode(o, o.GetType(), Fields); }

    /// <summary>
    /// Requests are only packed by the program and never received, so the unpack test leaves out
    /// types named CReq... and the login request.
    /// </summary>
    static bool IsRequestOnly(Type t) { return t.Name.StartsWith("CReq") || t == typeof(QLoginInDataS); }

    [Fact]
    public void Messages_EveryServerTypeUnpacksEveryFieldFromTheServerJson()
    {
        Type[] received = WireTypes.Where(t => !IsRequestOnly(t)).ToArray();
        List<string> bad = new List<string>();
        foreach (Type t in received)
        {
            // The filled object's field JSON plays the server message: it is parsed into an
            // SFSObject and unpacked into a default instance, which must serialize back to the
            // same tree.
            JsonNode sent = Node(Fill(t));
            IQWebGLWrapper got = (IQWebGLWrapper)Activator.CreateInstance(t);
            got.Unpack(SFSObject.NewFromJsonData(sent.ToJsonString()));
            if (!JsonNode.DeepEquals(sent, Node(got)))
                bad.Add(t.FullName + "\n  sent " + sent.ToJsonString() + "\n  got  " + Node(got).ToJsonString());
        }
        Assert.Empty(bad);
        // Guards the reflection scan: the session start message and the rummyboard player must be
        // found, and more than 35 types in all, so a narrowed WireTypes cannot pass by checking
        // nothing.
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
            // Types whose Pack returns null or an empty object are skipped; they fail only if they
            // are in SentWithFields.
            SFSObject packed = ((IQWebGLWrapper)o).Pack();
            if (packed == null || packed.Size() == 0)
            {
                if (SentWithFields.Contains(t)) bad.Add(t.FullName + " packs nothing");
                continue;
            }
            packing++;
            // The packed object goes to JSON and back through SFSObject before the comparison, so
            // what is checked is the wire form and not the in-memory object.
            JsonNode wire = JsonNode.Parse(SFSObject.NewFromJsonData(packed.ToJson()).ToJson());
            if (!JsonNode.DeepEquals(Node(o), wire))
                bad.Add(t.FullName + "\n  fields " + Node(o).ToJsonString() + "\n  packed " + wire.ToJsonString());
        }
        Assert.Empty(bad);
        // At least 12 types must really pack, so a Pack that emptied out everywhere is caught.
        Assert.True(packing >= 12, "packing types: " + packing);
    }

    static JsonObject ServerSession()
    {
        // Parses session.json, which sits beside the test binaries, on every call, so a test can
        // edit the returned object without touching other tests.
        return (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "session.json")))["session"];
    }

    [Fact]
    public void Messages_MissingOptionalObjectsAndProfilesLeaveDefaults()
    {
        // Session without either profile: both are still created, with default values.
        JsonObject data = ServerSession();
        // With both profiles removed, Unpack must still create both profile objects with default
        // values instead of leaving them null; game_shop still comes from the file, with its 2
        // items.
        data.Remove("profile_private");
        data.Remove("profile_public");
        CMessageSessionStart session = new CMessageSessionStart();
        session.Unpack(SFSObject.NewFromJsonData(data.ToJsonString()));
        Assert.Equal((0, null), (session.profile_private.gox, session.profile_private.email));
        Assert.Equal((0, 0L, null), (session.profile_public.uid, session.profile_public.money, session.profile_public.achievements));
        Assert.Equal(2, session.game_shop.Count);

        // A null profile leaves the earlier values.
        CUserProfilePrivateS profile = new CUserProfilePrivateS { gox = 7 };
        // A null object must leave the profile as it was, so gox keeps the 7 set above.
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
        // An empty object gives empty, non-null reconnect lists.
        reconnect.Unpack(SFSObject.NewFromJsonData("{}"));
        Assert.Equal((0, 0), (reconnect.cards.Count, reconnect.doubles.Count));

        // Game data: a missing list stays null, and Dump reports the missing discard.
        CGameDataS game = new CGameDataS();
        // Only winners is given: discard stays null, unlike the reconnect lists, and Dump names
        // the missing array.
        game.Unpack(SFSObject.NewFromJsonData("{\"winners\":[1]}"));
        Assert.Null(game.discard);
        Assert.Contains("discard array is null", game.Dump());
    }
}
