/*
 * Drives the Lobby scene end to end. Each test starts from a freshly reset engine with the scenes
 * registered and the test servers running, loads the Lobby, and then taps objects found by name.
 * It advances frames or waits on console output and checks components, the captured log and static
 * game state. Helpers look up objects and text by name, build unique asset keys and URLs, and
 * count the servers' GET lines in the log. Sound toggles, language and session flags are static
 * and outlive a test, so tests that change them restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using I2.Loc;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Lobby jobs L5, L6, L8, L9, L11, L12, L14 to L20 (JOBS.md), through the Lobby scene and the server stand-ins.</summary>
public class LobbyTests : EngineTest
{
    /// <summary>
    /// The base constructor runs first and resets the engine world, so the scenes are registered
    /// and the servers started again for every test.
    /// </summary>
    public LobbyTests()
    {
        Scenes.Register();
        Servers.Start();
    }

    static GameObject Go(string name) { return Engine.Find(name); }
    static T C<T>(string name) where T : Component { return Go(name).GetComponent<T>(); }
    static string Txt(string name) { return C<TextMeshProUGUI>(name).text; }
    /// <summary>
    /// A fresh key per call means no memory or disk cache entry left by another test can answer a
    /// request.
    /// </summary>
    static string Key() { return "LOBBY_" + Guid.NewGuid().ToString("N"); }
    static string Url(string name) { return DataValues.ASSETS_URL + name + ".png"; }
    static string CachePath(string key) { return Path.Combine(HostSettings.DataFolder, "AssetCache", key + ".png"); }
    /// <summary>
    /// Counts the servers' GET log lines for one asset; the name becomes part of a regex, which
    /// works because keys hold only letters, digits, underscores and slashes.
    /// </summary>
    static int Gets(string name) { return Regex.Matches(Output, "GET /assets/" + name + @"\.png ").Count; }
    static bool Played(string clip) { return AudioSource.PlayedClips.Any(c => c.name == clip); }

    /// <summary>The program's start with no session or Facebook sign-in left from another test: the login screen.</summary>
    static void Lobby()
    {
        // Sign-in state survives the engine reset, so it is undone here before the scene loads.
        if (Facebook.Unity.FB.IsLoggedIn)
            Facebook.Unity.FB.LogOut();
        LocalUserData.ClearData();
        MainMenuGUI.IsLocked = false;
        DataValues.FB_LOGIN_RESPONSE_JSON = null;
        SceneManager.LoadScene("Lobby");
        // Two frames give the scene's objects time to start before a test reads them.
        Frames(2);
    }

    static void Login(string button)
    {
        Lobby();
        Engine.Tap(Go(button));
        // The daily timer message is the last step of a completed login that these tests wait on.
        WaitFor(() => Output.Contains("DailyBonusManager: CMessageDailyTimerEvent"));
        Frames(2);
    }

    static void Pay(string json)
    {
        // Feeds a payments message straight into the event system, the same path a server answer
        // takes, so tests can shape any offer list.
        LocalEventDispatcher.DispatchEvent(EventManager.PAYMENTS, JSON.Parse(json));
    }

    // ------------------------------------------------------------------ L5 shop

    [Fact]
    public void Shop_FilledFromLoginPayments_SectionsMoveHeader_BuyAnswersUnpaid()
    {
        // The guest login's payments fill both shop sections; the expected texts, costs and tags
        // are whatever the test servers send.
        Login("GuestButton");
        List<CreditItemView> gox = C<GoxShopSectionUI>("GoxSection").ItemList, chips = C<GoxShopSectionUI>("ChipsSection").ItemList;
        CreditItemView g = gox[0];
        Assert.Equal(new[] { "1,000", "5,000" }, gox.Select(i => i.ValueDisplay.text));
        Assert.Equal(new[] { "1,000", "25,000" }, chips.Select(i => i.ValueDisplay.text));
        // Cost pairs amount and currency, the old cost is a bare number, and the tag picks a
        // sprite by name.
        Assert.Equal(("5 USD", "800", "tag_best_value"), (g.CostDisplay.text, g.OldCostDisplay.text, g.TagImage.sprite.name));
        Assert.Equal("tag_best_deal", chips[0].TagImage.sprite.name);
        // No old amount and no tag hide their displays.
        Assert.False(gox[1].OldCostDisplay.transform.parent.gameObject.activeSelf);
        Assert.False(gox[1].TagImage.gameObject.activeSelf);

        foreach (string tab in new[] { "Chips", "Gox" })
        {
            // Fifteen frames let the header move under the tapped tab; the y positions are
            // compared to two decimal places.
            Engine.Tap(Go(tab + "TabButton"));
            Frames(15);
            Assert.True(Go(tab + "SectionContainer").activeSelf);
            Assert.False(Go((tab == "Gox" ? "Chips" : "Gox") + "SectionContainer").activeSelf);
            Assert.Equal(Go(tab + "TabButton").transform.position.y, Go("GoxShopHeader").transform.position.y, 2);
        }

        // The payments loading view shows while the purchase runs and hides when it is answered.
        List<bool> loading = new List<bool>();
        // The listener records the loading view's state at each toggle, so the list shows it
        // appearing and then hiding.
        EventManager.AddEventListener(EventManager.PAYMENTS_LOADING_TOGGLE, _ => loading.Add(Go("PaymentsLoading").activeSelf));
        Assert.False(Go("PaymentsLoading").activeSelf);
        // The purchase is answered as unpaid, so it ends as cancelled and closes the loading view.
        Engine.Tap(g.BuyButton.gameObject);
        Assert.Contains("[Store] purchase of gox_1000 not paid", Output);
        Assert.Contains("Payments: Purchase of gox_1000 cancelled", Output);
        Assert.Equal(new[] { true, false }, loading);
    }

    [Fact]
    public void Shop_LaterPaymentsReplaceOffers_NoneKeepThem_MissingImageFallsBack()
    {
        Lobby();
        // The chips sprite is removed from memory and from disk so its image must load again; the
        // directory is created first because File.Delete throws when the folder is missing.
        Overlord.AssetDictionary.Remove(DataValues.CURRENCY_CHIPS);
        Directory.CreateDirectory(Path.GetDirectoryName(CachePath(DataValues.CURRENCY_CHIPS)));
        File.Delete(CachePath(DataValues.CURRENCY_CHIPS));
        GoxShopSectionUI chips = C<GoxShopSectionUI>("ChipsSection");
        // The URL names an asset the servers do not have, so the item falls back to the chips
        // symbol sprite.
        string missing = Url("missing" + Key());
        Pay("{\"payments\":[{\"is_gox\":false,\"amount\":7,\"img_url\":\"" + missing + "\"}]}");
        Frames(1);
        CreditItemView first = chips.ItemList[0];
        // A second payments message replaces the first offer list.
        Pay("{\"payments\":[{\"is_gox\":false,\"amount\":1234567,\"cost\":3,\"currency\":\"EUR\",\"img_url\":\"" + missing + "\"}]}");
        // The sprite is set once the failed download falls back.
        WaitFor(() => chips.ItemList[0].URLImage.sprite != null);
        Frames(1);
        CreditItemView item = Assert.Single(chips.ItemList);
        // The replaced item was destroyed, and a destroyed object compares equal to null.
        Assert.True(first == null);
        // Amounts get thousands separators, and the cost joins the amount and the currency with a
        // space.
        Assert.Equal(("1,234,567", "3 EUR", "popups_chips_symbol"), (item.ValueDisplay.text, item.CostDisplay.text, item.URLImage.sprite.name));

        // A message with no payments leaves the current items in place.
        Pay("{}");
        Frames(1);
        Assert.Same(item, Assert.Single(chips.ItemList));
        Assert.True(item != null);
    }

    // ------------------------------------------------------------------ L6 asset loader

    [Fact]
    public void AssetLoader_CacheMiss_DownloadsOnceForAll_SavesToDisk_NextAskFromCache()
    {
        string key = Key();
        int[] done = new int[3];
        for (int i = 0; i < done.Length; i++)
        {
            int n = i;
            // Three callers ask for the same uncached key before any download ends.
            AssetLoader.RequestLocalFile(Url(key), key, null, () => done[n]++);
        }
        WaitFor(() => done.All(d => d > 0));
        Frames(2);
        // Each waiter is called once, and the two extra frames would show a second call if one
        // came.
        Assert.Equal(new[] { 1, 1, 1 }, done);
        Assert.Equal(1, Gets(key));
        Assert.True(File.Exists(CachePath(key)));

        bool memory = false, disk = false;
        // A memory hit calls back at once, before any frame.
        AssetLoader.RequestLocalFile(Url(key), key, null, () => memory = true);
        Assert.True(memory);
        Overlord.AssetDictionary.Remove(key);
        // With the memory entry gone, the file saved on disk is read on the next frame without
        // asking the server.
        AssetLoader.RequestLocalFile(Url(key), key, null, () => disk = true);
        Frames(1);
        Assert.True(disk && Overlord.AssetDictionary.ContainsKey(key));
        Assert.Contains("Found in cache: " + key, Output);
        // Still one GET: neither the memory hit nor the disk hit reached the server.
        Assert.Equal(1, Gets(key));
    }

    [Fact]
    public void AssetLoader_CapsActiveDownloads_PendingOnesStartAsSlotsFree()
    {
        // Two requests more than the slot limit, each for a new key.
        string[] keys = Enumerable.Range(0, DataValues.MAX_ACTIVE_WWW_REQUESTS + 2).Select(i => Key()).ToArray();
        bool[] done = new bool[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            int n = i;
            AssetLoader.RequestLocalFile(Url(keys[n]), keys[n], null, () => done[n] = true);
        }
        const string started = @"External Active Requests: (\d+) Pending Requests: (\d+)";
        // One start line is logged per started download, so only the limit's worth have started
        // before any frame.
        Assert.Equal(DataValues.MAX_ACTIVE_WWW_REQUESTS, Regex.Matches(Output, started).Count);

        WaitFor(() => done.All(d => d), 5f);
        MatchCollection starts = Regex.Matches(Output, started);
        Assert.Equal(keys.Length, starts.Count);
        // Every start line reports at most the limit as active, so pending requests started only
        // as slots freed.
        Assert.All(starts, m => Assert.True(int.Parse(m.Groups[1].Value) <= DataValues.MAX_ACTIVE_WWW_REQUESTS));
        Assert.All(keys, k => Assert.Equal(1, Gets(k)));
    }

    [Fact]
    public void AssetLoader_FailuresFreeTheirSlots_APendingOneStillLoads()
    {
        // Downloads that will fail fill every slot, and the next request has to wait behind them.
        string[] missing = Enumerable.Range(0, DataValues.MAX_ACTIVE_WWW_REQUESTS).Select(i => "missing" + Key()).ToArray();
        HashSet<string> failed = new HashSet<string>();
        foreach (string key in missing)
            AssetLoader.RequestLocalFile(Url(key), key, () => failed.Add(key), null);
        string pending = Key();
        bool done = false;
        AssetLoader.RequestLocalFile(Url(pending), pending, null, () => done = true);
        // The pending request can only finish if each failure gave its slot back.
        WaitFor(() => failed.Count == missing.Length && done);
        Assert.Equal(1, Gets(pending));
    }

    [Fact]
    public void AssetLoader_RequestsWithoutCallbacks_FreeTheirEntries()
    {
        // Failed downloads, then loaded ones, fill every slot; each time a request behind them still loads.
        foreach (string prefix in new[] { "missing", "" })
        {
            foreach (int i in Enumerable.Range(0, DataValues.MAX_ACTIVE_WWW_REQUESTS))
            {
                string key = prefix + Key();
                // Neither callback is given, so nothing waits on these requests, yet they must
                // still free their slots.
                AssetLoader.RequestLocalFile(Url(key), key, null, null);
            }
            string pending = Key();
            bool done = false;
            AssetLoader.RequestLocalFile(Url(pending), pending, null, () => done = true);
            WaitFor(() => done);
        }

        // A disk hit asked without a callback leaves nothing behind for the next caller to wait on.
        string cached = Key();
        bool loaded = false;
        AssetLoader.RequestLocalFile(Url(cached), cached, null, () => loaded = true);
        WaitFor(() => loaded);
        Overlord.AssetDictionary.Remove(cached);
        // A disk hit with no callback; the next request for the same key must not be left waiting
        // on it.
        AssetLoader.RequestLocalFile(Url(cached), cached, null, null);
        Frames(1);
        // The memory entry is removed again so the last request goes to disk once more.
        Overlord.AssetDictionary.Remove(cached);
        loaded = false;
        AssetLoader.RequestLocalFile(Url(cached), cached, null, () => loaded = true);
        WaitFor(() => loaded);
    }

    [Fact]
    public void AssetLoader_Failure_CallsEveryWaitingErrorCallback_ViewsFallBack()
    {
        Lobby();
        string key = "missing" + Key();
        bool[] failed = new bool[3];
        bool done = false;
        for (int i = 0; i < failed.Length; i++)
        {
            int n = i;
            // Three waiters share one failing download and each gets its own error callback.
            AssetLoader.RequestLocalFile(Url(key), key, () => failed[n] = true, () => done = true);
        }
        AchievementImage achievement = C<AchievementImage>("AchievementImage");
        // An unknown achievement id makes the image fall back to a default avatar.
        achievement.ID = "missing" + Key();
        achievement.LoadImage();
        WaitFor(() => failed.All(f => f) && achievement.Texture.sprite != null);
        // The success callback is never called for a failed download.
        Assert.False(done);
        Assert.Equal(1, Gets(key));
        // A failed download writes no cache file.
        Assert.False(File.Exists(CachePath(key)));
        Assert.Equal("default_user_avatar", achievement.Texture.sprite.name);

        // The failed URL is asked afresh later.
        bool again = false;
        // A failure is not remembered: asking again hits the server a second time.
        AssetLoader.RequestLocalFile(Url(key), key, () => again = true, null);
        WaitFor(() => again);
        Assert.Equal(2, Gets(key));
    }

    // ------------------------------------------------------------------ L8 daily bonus

    [Fact]
    public void DailyBonus_ServerTimerOnGreyDisabledButton_ReenablesAtZero_ServerRefusesAnEarlyClaim()
    {
        Login("FacebookButton");
        Button button = C<Button>("DailyBonusButton");
        Assert.True(button.gameObject.activeInHierarchy);
        // The server's timer is 3725 seconds, shown as 1 hour, 2 minutes and 5 seconds.
        Assert.Equal("01:02:05", Txt("DailyBonusCountdown"));
        Assert.False(button.interactable);
        Assert.Equal(Color.grey, button.GetComponent<Image>().color);
        Assert.False(Go("DailyBonusValue").activeSelf);
        Frames(1, 1f);
        Assert.Equal("01:02:04", Txt("DailyBonusCountdown"));

        // One 3725-second frame runs the countdown out, which enables the button, turns it white
        // and shows the bonus value.
        Frames(1, 3725f);
        Assert.True(button.interactable);
        Assert.Equal(Color.white, button.GetComponent<Image>().color);
        Assert.False(Go("DailyBonusCountdown").activeSelf);
        Assert.True(Go("DailyBonusValue").activeSelf);

        // The server's own timer has not run out: it refuses and sends the time left.
        Engine.Tap(button.gameObject);
        WaitFor(() => Output.Contains("daily bonus refused: next in"));
        // The server counts its own real time, so only a few real seconds have passed and it
        // reports about 3725 left; the pattern accepts 3700 to 3729.
        WaitFor(() => Regex.IsMatch(Output, "CMessageDailyTimerEvent: 37[0-2][0-9]"));
        Frames(1);
        Assert.False(button.interactable);
    }

    [Fact]
    public void DailyBonus_ReadyAtLogin_ShowsItsValue_ClaimReachesTheBalance()
    {
        // The flag lives in the shared server data, so it is reset in finally for the tests that
        // follow.
        Servers.GameData["session"]["flag_daily_bonus"] = true;
        try { Login("FacebookButton"); }
        finally { Servers.GameData["session"]["flag_daily_bonus"] = false; }
        Button button = C<Button>("DailyBonusButton");
        Assert.True(button.interactable);
        Assert.Equal("500", Txt("DailyBonusValue"));

        Engine.Tap(button.gameObject);
        // A reset to 86400, one day in seconds, marks the claim as answered.
        WaitFor(() => Output.Contains("CMessageDailyTimerEvent: 86400"));
        Assert.Equal(10500, LocalUserData.MoneyValue);
        Assert.Equal(500, LocalUserData.PendingMoney.money_bonus);
        Frames(1);
        Assert.False(button.interactable);
    }

    [Theory]
    [InlineData("GuestButton")]
    [InlineData("FacebookButton")]
    public void DailyBonus_LobbyLoadedAgain_ShowsWhatTheUserDataHolds(string login)
    {
        // Going to Game and back reloads the Lobby, which must rebuild its view from the stored
        // user data instead of a fresh login.
        Login(login);
        SceneManager.LoadScene("Game");
        Frames(2);
        SceneManager.LoadScene("Lobby");
        Frames(2, 1f);
        Button button = C<Button>("DailyBonusButton");
        // The button is shown for the FacebookButton login only; guests stop here.
        Assert.Equal(login == "FacebookButton", button.gameObject.activeSelf);
        if (!button.gameObject.activeSelf)
            return;
        // Disabled and grey, with the time left on the countdown that runs since the login.
        Assert.False(button.interactable);
        Assert.Equal(Color.grey, button.GetComponent<Image>().color);
        // About two seconds have run since login, so the countdown reads 01:02 or 01:01 minutes.
        Assert.Matches(@"^01:0[12]:\d\d$", Txt("DailyBonusCountdown"));

        // The countdown ends at the table: back in the Lobby the bonus is ready.
        SceneManager.LoadScene("Game");
        // The 3725 seconds pass in the Game scene, so the countdown has to keep running outside
        // the Lobby.
        Frames(2, 3725f);
        SceneManager.LoadScene("Lobby");
        Frames(2);
        Assert.True(C<Button>("DailyBonusButton").interactable);
    }

    [Fact]
    public void DailyBonus_HiddenForGuests()
    {
        Login("GuestButton");
        Assert.True(LocalUserData.IsGuest);
        Assert.False(Go("DailyBonusButton").activeSelf);
    }

    [Theory]
    [InlineData(3725, "01:02:05")]
    [InlineData(90061, "01:01:01")]
    [InlineData(-1, "00:00:00")]
    public void DailyBonus_Countdown_ShowsHoursMinutesSecondsOfTheDay(int seconds, string shown)
    {
        Lobby();
        // Hours are shown without days: 90061 seconds is one day plus 1:01:01, and a negative
        // value shows zero.
        C<DailyBonusManager>("DailyBonus").TimeRemaining = seconds;
        Assert.Equal(shown, Txt("DailyBonusCountdown"));
    }

    // ------------------------------------------------------------------ L9 audio

    static void TapSoundScript()
    {
        GameObject go = new GameObject("SoundButton", typeof(RectTransform));
        go.AddComponent<PlaySoundScript>();
        // A tap on a new object carrying only PlaySoundScript plays its sound.
        Engine.Tap(go);
    }

    [Fact]
    public void Audio_TapPlaysItsSoundByKeyOnce_SoundtrackPerScene()
    {
        Overlord.SoundsToggle = Overlord.MusicToggle = true;
        Lobby();
        Assert.Contains(AudioSource.PlayedClips, c => c.name.StartsWith("soundtrack_"));
        TapSoundScript();
        // Exactly one sfx_tap, so a tap does not play the sound twice.
        Assert.Single(AudioSource.PlayedClips, c => c.name == "sfx_tap");
        // The one-shot key is mapped to a clip name with the sfx_ prefix.
        LocalEventDispatcher.DispatchEvent_PlayOneShotSound("goxshop_in");
        Assert.True(Played("sfx_goxshop_in"));

        AudioSource.PlayedClips.Clear();
        SceneManager.LoadScene("Game");
        // 75 frames are 2.5 seconds; in that time the Game scene starts one clip, its soundtrack.
        Frames(75);
        AudioClip track = Assert.Single(AudioSource.PlayedClips);
        Assert.StartsWith("soundtrack_", track.name);
    }

    [Fact]
    public void Audio_SoundsAndMusicOff_PlayNothing()
    {
        Overlord.SoundsToggle = Overlord.MusicToggle = false;
        try
        {
            Lobby();
            TapSoundScript();
            Assert.Empty(AudioSource.PlayedClips);
        }
        finally
        {
            // Both toggles are static, so they are switched back on for the following tests.
            Overlord.SoundsToggle = Overlord.MusicToggle = true;
        }
    }

    // ------------------------------------------------------------------ L11, L12

    [Fact]
    public void LanguageDropdown_ListsTheLanguages_SetsTheChosenOne()
    {
        try
        {
            Login("FacebookButton");
            Dropdown dropdown = C<Dropdown>("LanguageDropdown");
            Assert.Equal(new[] { "English", "Romanian" }, dropdown.options.Select(o => o.text));
            Assert.Equal(0, dropdown.value);
            Assert.Equal("Next bonus in", Txt("DailyBonusTitle"));
            // The first tap builds the list objects named after each option; tapping item 1 picks
            // it.
            Engine.Tap(dropdown.gameObject);
            Engine.Tap(Go("Item 1: Romanian"));
            Assert.Equal("Romanian", LocalizationManager.CurrentLanguage);
            // The title is translated as soon as the language is set, before any frame.
            Assert.Equal("Următorul bonus în", Txt("DailyBonusTitle"));
            // The list's Destroy is deferred, so a frame passes before the list is gone.
            Frames(1);
            Assert.Null(Go("Dropdown List"));
        }
        finally
        {
            LocalizationManager.CurrentLanguage = "English";
        }
    }

    [Fact]
    public void FrameRate_MaxOnInput_MinAfterTheResetTime()
    {
        Lobby();
        Overlord.Instance.FrameRateManager.SetFrameRateToMin();
        Assert.Equal(DataValues.MIN_FRAME_RATE, Application.targetFrameRate);
        Engine.Tap(Go("LobbyCanvas"));
        Frames(1);
        // Input raises the rate on the next frame.
        Assert.Equal(DataValues.MAX_FRAME_RATE, Application.targetFrameRate);
        DateTime input = DateTime.Now;
        // WaitFor sleeps a few real milliseconds per frame, so the drop back to the minimum is
        // timed in real seconds; 0.5 seconds of slack allows for timer rounding.
        WaitFor(() => Application.targetFrameRate == DataValues.MIN_FRAME_RATE, DataValues.MAX_FRAME_RATE_RESET_TIME_SECONDS + 3f);
        Assert.True((DateTime.Now - input).TotalSeconds > DataValues.MAX_FRAME_RATE_RESET_TIME_SECONDS - 0.5);
    }

    // ------------------------------------------------------------------ L14 scroll buttons and rooms

    [Fact]
    public void ScrollButton_ReleaseWithoutDragActs_DragCancels()
    {
        Lobby();
        GameObject go = new GameObject("ScrollButton", typeof(RectTransform));
        TweenedScrollButton button = go.AddComponent<TweenedScrollButton>();
        int acted = 0;
        button.ButtonDelegate = () => acted++;
        // One frame lets the new button start before it is tapped.
        Frames(1);
        Engine.Tap(go);
        Assert.Equal(1, acted);
        // Null event data is passed; these handlers are expected to run without reading it.
        button.OnPointerDown(null);
        button.OnBeginDrag(null);
        // A release that follows the start of a drag does not act.
        button.OnPointerUp(null);
        Assert.Equal(1, acted);
    }

    [Fact]
    public void LobbyRooms_ScrollBringsTheNearestForward_TapSendsRoomJoin()
    {
        Login("GuestButton");
        Frames(20);
        Func<int, double> scale = i => Math.Round(Go("Room" + i + "Image").transform.localScale.x, 2);
        // The nearest room is scaled to 1.2 and the others stay at 1.0.
        Assert.Equal((1.2, 1.0), (scale(0), scale(3)));
        // Position 1 moves the content to its far end, so the last room comes to the front.
        C<ScrollRect>("LobbyScroll").horizontalNormalizedPosition = 1f;
        Frames(20);
        Assert.Equal((1.0, 1.2), (scale(0), scale(3)));

        TweenedRoomScrollButton dragged = C<TweenedRoomScrollButton>("Room2");
        dragged.OnPointerDown(null);
        dragged.OnBeginDrag(null);
        dragged.OnPointerUp(null);
        // Room2's drag must not join a room; only the tap on Room3 sends a join request.
        Engine.Tap(Go("Room3"));
        WaitFor(() => Regex.IsMatch(Output, "REQ REQ_ROOM_JOIN .*\"room_id\":3"));
        Frames(5);
        // Five more frames show that no second join request follows.
        Assert.Single(Regex.Matches(Output, "REQ REQ_ROOM_JOIN "));
    }

    // ------------------------------------------------------------------ L15 to L20

    [Fact]
    public void SmsInstructions_ShowsItsData_Closes()
    {
        Lobby();
        Frames(15);
        SMSInstructionsScreen screen = C<SMSInstructionsScreen>("SMSInstructions");
        Assert.False(screen.Container.gameObject.activeSelf);
        // Data set before EnterViewport fills the texts as the screen opens.
        screen.SMSInstructionsScreenView.SMSPaymentData = new SMSPaymentData
        {
            SMSCallerNumber = "1234", SMSGoxTextCode = "GOX", SMSAvailableNetworks = "all", SMSCostValue = 2, SMSCostCurrency = "EUR"
        };
        screen.EnterViewport();
        Frames(15);
        // Fifteen frames finish the slide-in at local y 0.
        Assert.Equal((true, 0f), (screen.Container.gameObject.activeSelf, screen.Container.localPosition.y));
        Assert.Equal("Trimite SMS la numarul 1234 cu textul GOX \n all", Txt("SMSInstructionsText"));
        Assert.Equal("Const total SMS:2EUR", Txt("SMSCostText"));
        Assert.StartsWith("Dupa confirmare", Txt("SMSFooterText"));
        Engine.Tap(Go("SMSCloseButton"));
        Frames(15);
        Assert.False(screen.Container.gameObject.activeSelf);
    }

    [Fact]
    public void AchievementImage_LoadsById_UnlockHidesOverlay_FadesInAndOut()
    {
        Lobby();
        AchievementImage achievement = C<AchievementImage>("AchievementImage");
        string id = Key();
        achievement.ID = id;
        achievement.LoadImage();
        WaitFor(() => achievement.Texture.sprite != null);
        // The sprite name joins the achievement key prefix and the id, fetched from the
        // achievements path.
        Assert.Equal(DataValues.ACHIEVEMENT_KEY + id, achievement.Texture.sprite.name);
        Assert.Equal(1, Gets("achievements/" + id));
        // The texture stays transparent until it enters the viewport.
        Assert.Equal(0f, achievement.Texture.color.a);

        bool entered = false;
        achievement.EnterViewport(() => entered = true);
        Frames(15);
        Assert.Equal((1f, 1f, true), (achievement.Texture.color.a, achievement.Overlay.color.a, entered));
        achievement.Unlock();
        Assert.False(achievement.Overlay.gameObject.activeSelf);
        achievement.ExitViewport();
        // ExitViewport clears the alpha at once, without frames.
        Assert.Equal(0f, achievement.Texture.color.a);
    }

    [Theory]
    [InlineData(SpriteData.SpriteAtlas.Lobby, true, "lobby_gox_symbol")]
    [InlineData(SpriteData.SpriteAtlas.Lobby, false, "lobby_chips_symbol")]
    [InlineData(SpriteData.SpriteAtlas.Popups, true, "popups_gox_symbol")]
    [InlineData(SpriteData.SpriteAtlas.Popups, false, "popups_chips_symbol")]
    [InlineData(SpriteData.SpriteAtlas.Game, true, "game_gox_symbol")]
    [InlineData(SpriteData.SpriteAtlas.Game, false, "game_chips_symbol")]
    public void CurrencySymbol_PicksTheSpriteOfItsAtlasAndCurrency(SpriteData.SpriteAtlas atlas, bool gox, string sprite)
    {
        Lobby();
        CurrencySymbol symbol = C<CurrencySymbol>("GoxSymbol");
        // The sprite name joins the atlas prefix and the currency, whichever of the two properties
        // is set last.
        symbol.SpriteAtlas = atlas;
        symbol.IsGox = gox;
        Assert.Equal(sprite, symbol.Contaier.sprite.name);
    }

    [Fact]
    public void Screens_SlideInAndOutWithTheirSounds_SectionsSwitchAtOnce()
    {
        Overlord.SoundsToggle = true;
        Login("GuestButton");
        GoxShopScreenUI shop = C<GoxShopScreenUI>("GoxShop");
        // The section is chosen before the shop opens, so the chips container is shown at once
        // when the button is tapped.
        GoxShopScreenUI.CurrentGoxShopSection = GoxShopScreenUI.GoxShopSection.CHIPS;
        Engine.Tap(Go("ShopButton"));
        Assert.Equal((true, false), (Go("ChipsSectionContainer").activeSelf, Go("GoxSectionContainer").activeSelf));
        // The container starts 720 below its place and slides to 0 over fifteen frames.
        Assert.Equal(720f, shop.Container.localPosition.y);
        Frames(15);
        Assert.Equal(0f, shop.Container.localPosition.y);
        Assert.True(Played("sfx_goxshop_in"));

        Engine.Tap(Go("ShopCloseButton"));
        Frames(15);
        // Closing slides it back to 720 and then deactivates it.
        Assert.Equal((720f, false), (shop.Container.localPosition.y, shop.Container.gameObject.activeSelf));
        Assert.True(Played("sfx_goxshop_out"));

        bool entered = false;
        C<GoxShopSectionUI>("GoxSection").EnterViewport(() => entered = true);
        // A section enters at once: its callback runs and its container shows with no frames.
        Assert.True(entered && Go("GoxSectionContainer").activeSelf);
    }

    [Fact]
    public void PushId_ResultIsLogged()
    {
        Lobby();
        // The logged device id contains the user id of HostSettings.
        Assert.Contains("L&P Notifications | Succeeded! Device Id: push-" + HostSettings.FacebookUserId + "-", Output);
    }

    [Fact]
    public void PopupOffer_DevTools()
    {
        Lobby();
        PopupOfferController popup = C<PopupOfferController>("PopupOffer");
        Assert.False(popup.Container.gameObject.activeSelf);
        popup.Init();
        Assert.True(popup.Container.gameObject.activeSelf);
        // Init shows the popup while the DevTools object stays inactive.
        Assert.False(Go("DevTools").activeSelf);
    }
}
