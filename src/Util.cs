using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using DG.Tweening;
using Facebook.Unity;
using RektTransform;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Shared helpers: logging, tile codes and the meld rules, tweens for objects, text formatting,
/// the asset cache and web requests, and the store's product list.
/// </summary>
public static class Util
{
    #region Logging

    /// <summary>
    /// Writes one line to the console. The colour only marks the caller's intent; the line is
    /// printed as plain text.
    /// </summary>
    public static void Log(object message, Color color = default(Color))
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Writes one error line, prefixed with the name of the object it concerns when one is given.
    /// </summary>
    public static void LogError(object message, Object context = null)
    {
        Debug.LogError(context != null ? context.name + ": " + message : message);
    }

    #endregion

    #region Tile codes

    /// <summary>
    /// Colour code 1..4 of a tile (see DataValues.CARD_COLOR_STEP for the code layout), or
    /// DataValues.JOKER_COLOR for a joker.
    /// </summary>
    public static int GetCardColor(int cardCode)
    {
        return cardCode / DataValues.CARD_COLOR_STEP;
    }

    /// <summary>
    /// Number 1..13 of a tile; 0 for a joker.
    /// </summary>
    public static int GetCardNumber(int cardCode)
    {
        return cardCode % DataValues.CARD_COLOR_STEP % DataValues.CARD_SET_STEP;
    }

    public static bool CardIsJolly(int cardCode)
    {
        return GetCardColor(cardCode) == DataValues.JOKER_COLOR;
    }

    /// <summary>
    /// The text colour of a tile's number: red, blue, yellow or black; grey for any other code.
    /// </summary>
    public static Color GetColorFromCardColorCode(int colorCode)
    {
        switch (colorCode)
        {
            case DataValues.CARD_COLOR_RED:
                return new Color(0.85f, 0.1f, 0.1f, 1f);
            case DataValues.CARD_COLOR_BLUE:
                return new Color(0.1f, 0.35f, 0.85f, 1f);
            case DataValues.CARD_COLOR_YELLOW:
                return new Color(0.95f, 0.65f, 0.05f, 1f);
            case DataValues.CARD_COLOR_BLACK:
                return new Color(0.1f, 0.1f, 0.1f, 1f);
            default:
                return new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    /// <summary>
    /// Readable name of a tile, such as "Red 7" or "Joker"; withCode gives "[Red 7 #107]", which
    /// can be appended one after another.
    /// </summary>
    public static string LogCardNumberAndColor(int cardCode, bool withCode = false)
    {
        string text = CardIsJolly(cardCode) ? "Joker" : GetColorName(GetCardColor(cardCode)) + " " + GetCardNumber(cardCode);
        return withCode ? "[" + text + " #" + cardCode + "]" : text;
    }

    public static string LogArrayCardNumberAndColor(List<PieceScript> pieces)
    {
        if (pieces == null)
            return "null";
        return string.Join(", ", pieces.Select(p => p != null ? LogCardNumberAndColor(p.PieceCode) : "null"));
    }

    private static string GetColorName(int colorCode)
    {
        switch (colorCode)
        {
            case DataValues.CARD_COLOR_RED:
                return "Red";
            case DataValues.CARD_COLOR_BLUE:
                return "Blue";
            case DataValues.CARD_COLOR_YELLOW:
                return "Yellow";
            case DataValues.CARD_COLOR_BLACK:
                return "Black";
            default:
                return "Unknown";
        }
    }

    private static bool IsTile(int cardCode)
    {
        int number = GetCardNumber(cardCode);
        int color = GetCardColor(cardCode);
        return color >= DataValues.CARD_COLOR_RED && color <= DataValues.CARD_COLOR_BLACK
               && number >= DataValues.CARD_MIN_NUMBER && number <= DataValues.CARD_MAX_NUMBER;
    }

    #endregion

    #region Meld rules

    /// <summary>
    /// A meld is a run or a group (see ReadAsRun and ReadAsGroup).
    /// </summary>
    public static bool EvaluateMeld(List<PieceScript> meld)
    {
        List<int> codes = GetCodes(meld);
        return ReadAsRun(codes) != null || ReadAsGroup(codes) != null;
    }

    public static bool EvaluateMeldRun(List<PieceScript> meld)
    {
        return ReadAsRun(GetCodes(meld)) != null;
    }

    /// <summary>
    /// Rule: a tile scores its number (1 to 13); a joker that is not in a meld scores
    /// DataValues.JOKER_POINTS; any other code scores 0.
    /// </summary>
    public static int GetPiecePoints(int cardCode)
    {
        if (CardIsJolly(cardCode))
            return DataValues.JOKER_POINTS;
        return IsTile(cardCode) ? GetCardNumber(cardCode) : 0;
    }

    /// <summary>
    /// Rule: a meld scores the numbers its tiles stand for, so a joker scores the tile it replaces;
    /// a meld that reads both ways counts as a run; a tile set that is no meld scores 0.
    /// </summary>
    public static int GetMeldPoints(List<PieceScript> meld)
    {
        List<int> codes = GetCodes(meld);
        int[,] reading = ReadAsRun(codes) ?? ReadAsGroup(codes);
        int points = 0;
        for (int i = 0; reading != null && i < codes.Count; i++)
            points += reading[i, 0];
        return points;
    }

    /// <summary>
    /// Appends to groups every set of touching tiles in one board row. Rule: the row is ordered
    /// left to right, and a tile touches its left neighbour when PieceScript.CompareTo gives less
    /// than 1.5 tile widths between their centres (a gap under half a tile); a lone tile is no
    /// group.
    /// </summary>
    public static void CheckBoardForGroups(List<PieceScript> row, List<List<PieceScript>> groups)
    {
        List<PieceScript> ordered = row.Where(p => p != null).OrderBy(p => p.transform.localPosition.x).ToList();
        List<PieceScript> current = new List<PieceScript>();
        for (int i = 0; i < ordered.Count; i++)
        {
            if (current.Count > 0 && ordered[i].CompareTo(current[current.Count - 1]) >= 1.5f * GetPieceWidth(ordered[i]))
            {
                AddGroup(current, groups);
                current = new List<PieceScript>();
            }
            current.Add(ordered[i]);
        }
        AddGroup(current, groups);
    }

    /// <summary>
    /// Orders a meld's tiles in place: a run by the numbers its tiles stand for, a group by colour
    /// with jokers in the colours they replace, any other set by number then colour, jokers last.
    /// </summary>
    public static void BubbleSort(List<PieceScript> meld)
    {
        if (meld == null)
            return;
        List<int> codes = GetCodes(meld);
        int[,] reading = ReadAsRun(codes) ?? ReadAsGroup(codes);
        int[] keys = new int[codes.Count];
        for (int i = 0; i < codes.Count; i++)
        {
            if (reading != null)
                keys[i] = reading[i, 0] * 10 + reading[i, 1];
            else
                keys[i] = CardIsJolly(codes[i]) ? int.MaxValue : GetCardNumber(codes[i]) * 10 + GetCardColor(codes[i]);
        }

        for (int pass = 0; pass < keys.Length - 1; pass++)
        {
            for (int j = 0; j < keys.Length - 1 - pass; j++)
            {
                if (keys[j] > keys[j + 1])
                {
                    int key = keys[j];
                    keys[j] = keys[j + 1];
                    keys[j + 1] = key;
                    PieceScript piece = meld[j];
                    meld[j] = meld[j + 1];
                    meld[j + 1] = piece;
                }
            }
        }
    }

    private static List<int> GetCodes(List<PieceScript> meld)
    {
        return meld == null ? new List<int>() : meld.Where(p => p != null).Select(p => p.PieceCode).ToList();
    }

    public static float GetPieceWidth(PieceScript piece)
    {
        float width = piece.RectTransform.GetWidth();
        return width > 0f ? width : DataValues.PIECE_WIDTH;
    }

    private static void AddGroup(List<PieceScript> group, List<List<PieceScript>> groups)
    {
        if (group.Count >= 2)
            groups.Add(group);
    }

    /// <summary>
    /// Rule: a run is 3 to 13 tiles of one colour with distinct numbers in sequence, in any order on
    /// the board; 1 is only low (no 13-1 wrap); jokers fill the gaps first, then extend the run
    /// upwards, then downwards once it reaches 13. At least one tile must not be a joker. Returns,
    /// for each code, the number and colour it stands for, or null when the codes make no run.
    /// </summary>
    private static int[,] ReadAsRun(List<int> codes)
    {
        int count = codes.Count;
        List<int> tiles = codes.Where(c => !CardIsJolly(c)).ToList();
        if (count < 3 || count > DataValues.CARD_MAX_NUMBER || tiles.Count == 0 || tiles.Any(c => !IsTile(c)))
            return null;
        int color = GetCardColor(tiles[0]);
        List<int> numbers = tiles.Select(GetCardNumber).ToList();
        if (tiles.Any(c => GetCardColor(c) != color) || numbers.Distinct().Count() != numbers.Count)
            return null;
        int start = Math.Min(numbers.Min(), DataValues.CARD_MAX_NUMBER - count + 1);
        if (start + count - 1 < numbers.Max())
            return null;

        Queue<int> missing = new Queue<int>(Enumerable.Range(start, count).Where(n => !numbers.Contains(n)));
        int[,] reading = new int[count, 2];
        for (int i = 0; i < count; i++)
        {
            reading[i, 0] = CardIsJolly(codes[i]) ? missing.Dequeue() : GetCardNumber(codes[i]);
            reading[i, 1] = color;
        }
        return reading;
    }

    /// <summary>
    /// Rule: a group is 3 or 4 tiles of one number, each in a different colour; jokers take the
    /// missing colours. At least one tile must not be a joker. Returns, for each code, the number
    /// and colour it stands for, or null when the codes make no group.
    /// </summary>
    private static int[,] ReadAsGroup(List<int> codes)
    {
        int count = codes.Count;
        List<int> tiles = codes.Where(c => !CardIsJolly(c)).ToList();
        if (count < 3 || count > DataValues.CARD_COLOR_COUNT || tiles.Count == 0 || tiles.Any(c => !IsTile(c)))
            return null;
        int number = GetCardNumber(tiles[0]);
        List<int> colors = tiles.Select(GetCardColor).ToList();
        if (tiles.Any(c => GetCardNumber(c) != number) || colors.Distinct().Count() != colors.Count)
            return null;

        Queue<int> missing = new Queue<int>(Enumerable.Range(DataValues.CARD_COLOR_RED, DataValues.CARD_COLOR_COUNT).Where(c => !colors.Contains(c)));
        int[,] reading = new int[count, 2];
        for (int i = 0; i < count; i++)
        {
            reading[i, 0] = number;
            reading[i, 1] = CardIsJolly(codes[i]) ? missing.Dequeue() : GetCardColor(codes[i]);
        }
        return reading;
    }

    #endregion

    #region Objects and tweens

    public static void ShowObject(GameObject obj)
    {
        if (obj != null)
            obj.SetActive(true);
    }

    public static void HideObject(GameObject obj)
    {
        if (obj != null)
            obj.SetActive(false);
    }

    /// <summary>
    /// Tweens the alpha of an image's or a text's colour to alpha; a duration of 0 or less sets it
    /// at once. A fade still running on the same graphic is stopped first.
    /// </summary>
    public static Tween FadeColor(Graphic graphic, float alpha, float duration)
    {
        graphic.DOKill();
        if (duration > 0f)
            return graphic.DOFade(alpha, duration);
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
        return null;
    }

    /// <summary>
    /// Moves the piece in world space from start to end after delay. onStart runs when the move
    /// begins, onComplete when it ends.
    /// </summary>
    public static void AnimatePiece(PieceScript piece, Vector3 startPosition, Vector3 endPosition, float duration, float delay,
        Action onStart = null, Action onComplete = null)
    {
        Move(piece.RectTransform, startPosition, endPosition, duration, delay, onStart, onComplete);
    }

    public static void AnimateImage(Image image, Vector3 startPosition, Vector3 endPosition, float duration,
        Action onStart = null, Action onComplete = null)
    {
        Move(image.transform, startPosition, endPosition, duration, 0f, onStart, onComplete);
    }

    /// <summary>
    /// Stops every tween on the transform, such as the loop of LoopMoveXBy.
    /// </summary>
    public static void KillTween(Transform target)
    {
        DOTween.Kill(target);
    }

    /// <summary>
    /// Moves the transform by offset (world space) and back, over and over, until KillTween.
    /// </summary>
    public static Tween LoopMoveXBy(Transform target, Vector3 offset)
    {
        DOTween.Kill(target);
        return target.DOMove(target.position + offset, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Turns the transform to the given euler angles over 0.3 seconds.
    /// </summary>
    public static Tween Rotate(Transform target, Vector3 eulerAngles)
    {
        DOTween.Kill(target);
        return target.DORotate(eulerAngles, 0.3f).SetEase(Ease.OutQuad);
    }

    private static void Move(Transform target, Vector3 startPosition, Vector3 endPosition, float duration, float delay,
        Action onStart, Action onComplete)
    {
        target.position = startPosition;
        target.DOMove(endPosition, duration).SetDelay(delay).SetEase(Ease.OutQuad).OnStart(() =>
        {
            if (onStart != null)
                onStart();
        }).OnComplete(() =>
        {
            if (onComplete != null)
                onComplete();
        });
    }

    #endregion

    #region Text

    /// <summary>
    /// 0 to 9 get a leading zero, so 5 gives "05" and 12 gives "12".
    /// </summary>
    public static string AddZeroIfSmallerThanTen(int value)
    {
        return value >= 0 && value < 10 ? "0" + value : value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Groups thousands with commas: 1000 gives "1,000".
    /// </summary>
    public static string NumeralCommaSplit(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    #endregion

    #region Collections

    /// <summary>
    /// Copies any array (such as int[] or string[]) into an ArrayList; null gives null.
    /// </summary>
    public static ArrayList GetArrayListFromArray(Array array)
    {
        return array == null ? null : new ArrayList(array);
    }

    #endregion

    #region Assets and web

    private static CoroutineHost _coroutineHost;

    /// <summary>
    /// Runs the coroutine on Overlord, which lasts across scenes, or on a hidden lasting host when
    /// there is no Overlord.
    /// </summary>
    public static Coroutine GlobalStartCoroutine(IEnumerator routine)
    {
        MonoBehaviour host = Overlord.Instance;
        if (host == null)
        {
            if (_coroutineHost == null)
            {
                GameObject hostObject = new GameObject("UtilCoroutineHost");
                Object.DontDestroyOnLoad(hostObject);
                _coroutineHost = hostObject.AddComponent<CoroutineHost>();
            }
            host = _coroutineHost;
        }
        return host.StartCoroutine(routine);
    }

    public static bool AssetDictionaryContainsCachedKey(string cacheKey)
    {
        return cacheKey != null && Overlord.AssetDictionary != null && Overlord.AssetDictionary.ContainsKey(cacheKey);
    }

    /// <summary>
    /// Looks for the image of cacheKey in the disk cache. When found it goes into
    /// Overlord.AssetDictionary and onSuccess runs; otherwise onFail runs.
    /// </summary>
    public static IEnumerator RequestLocalFile(int logNo, string externalURL, string cacheKey, Action onFail, Action onSuccess)
    {
        string path = GetCachePath(cacheKey);
        Sprite sprite = null;
        try
        {
            if (File.Exists(path))
                sprite = CreateSprite(File.ReadAllBytes(path), cacheKey);
        }
        catch (IOException e)
        {
            LogError(logNo + " Cache read failed: " + path + " " + e.Message);
        }

        if (sprite != null)
        {
            Log(logNo + " Found in cache: " + cacheKey);
            Overlord.AssetDictionary[cacheKey] = sprite;
            if (onSuccess != null)
                onSuccess();
        }
        else
        {
            Log(logNo + " Not in cache: " + cacheKey + " (" + externalURL + ")");
            if (onFail != null)
                onFail();
        }
        yield break;
    }

    /// <summary>
    /// Downloads the image at url into Overlord.AssetDictionary under cacheKey, and into the disk
    /// cache when saveToDisk is set. onFail runs when the download or the image fails.
    /// </summary>
    public static IEnumerator SendURLRequest(int logNo, string url, string cacheKey, Action onFail, Action onSuccess, bool saveToDisk = false)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            request.SendWebRequest();
            while (!request.isDone)
                yield return null;

            byte[] data = request.result == UnityWebRequest.Result.Success ? request.downloadHandler.data : null;
            Sprite sprite = CreateSprite(data, cacheKey);
            if (sprite == null)
            {
                Log(logNo + " Download failed: " + url + " " + request.error);
                if (onFail != null)
                    onFail();
                yield break;
            }

            Overlord.AssetDictionary[cacheKey] = sprite;
            if (saveToDisk)
                SaveToCache(logNo, cacheKey, data);
            if (onSuccess != null)
                onSuccess();
        }
    }

    /// <summary>
    /// Posts the login to the web server ({WebServerUrl}login): fb_id, fb_token and name from the
    /// Facebook profile, or guest=1 when there is no profile. The answer text goes to onResponse;
    /// a failed request without a JSON status answer gives {"status":"error","msg":...}.
    /// </summary>
    public static IEnumerator GoxServerLoginRequest(string fbLoginCredentials, IGraphResult profile, Action<string> onResponse)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (profile != null)
        {
            fields["fb_id"] = ReadJsonField(profile.RawResult, "id");
            fields["fb_token"] = GetFacebookToken(fbLoginCredentials);
            fields["name"] = ReadJsonField(profile.RawResult, "name");
        }
        else
        {
            fields["guest"] = "1";
        }

        using (UnityWebRequest request = UnityWebRequest.Post(DataValues.LOGIN_URL, fields))
        {
            request.SendWebRequest();
            while (!request.isDone)
                yield return null;

            string text = request.downloadHandler != null ? request.downloadHandler.text : null;
            if (request.result != UnityWebRequest.Result.Success && !HasStatus(text))
            {
                string message = string.IsNullOrEmpty(request.error) ? "Login request failed" : request.error;
                text = "{\"status\":\"error\",\"msg\":" + JsonSerializer.Serialize(message) + "}";
            }
            if (onResponse != null)
                onResponse(text);
        }
    }

    private static string GetFacebookToken(string fbLoginCredentials)
    {
        if (AccessToken.CurrentAccessToken != null && !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString))
            return AccessToken.CurrentAccessToken.TokenString;
        return ReadJsonField(fbLoginCredentials, "access_token");
    }

    /// <summary>
    /// The text of one field of a JSON object; empty when the text is no JSON or lacks the field.
    /// </summary>
    private static string ReadJsonField(string json, string key)
    {
        try
        {
            JSONNode node = string.IsNullOrEmpty(json) ? null : JSON.Parse(json);
            return node != null ? (string)node[key] ?? string.Empty : string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    private static bool HasStatus(string json)
    {
        if (string.IsNullOrEmpty(json))
            return false;
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return document.RootElement.ValueKind == JsonValueKind.Object && document.RootElement.TryGetProperty("status", out _);
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private static Sprite CreateSprite(byte[] data, string name)
    {
        if (data == null || data.Length == 0)
            return null;
        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(data))
            return null;
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    private static string GetCachePath(string cacheKey)
    {
        StringBuilder fileName = new StringBuilder();
        foreach (char c in cacheKey)
            fileName.Append(char.IsLetterOrDigit(c) || c == '-' || c == '.' ? c : '_');
        return Path.Combine(Application.persistentDataPath, DataValues.ASSET_CACHE_FOLDER, fileName + DataValues.PNG_EXT);
    }

    private static void SaveToCache(int logNo, string cacheKey, byte[] data)
    {
        string path = GetCachePath(cacheKey);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }
        catch (IOException e)
        {
            LogError(logNo + " Cache write failed: " + path + " " + e.Message);
        }
    }

    private class CoroutineHost : MonoBehaviour
    {
    }

    #endregion

    #region Store

    /// <summary>
    /// Empties the store's product list, so the shop can register the current offers afresh.
    /// </summary>
    public static void ClearUltimateMobileProducts()
    {
        UltimateMobileSettings.Instance.InAppProducts.Clear();
    }

    /// <summary>
    /// Registers one offer's product with the store under its Google Play id, iap[0], the id
    /// CreditItemView buys with; an id already listed is not added twice.
    /// </summary>
    public static void AddProduct(JSONArray iap)
    {
        if (iap == null || iap.Count == 0 || string.IsNullOrEmpty(iap[0]))
            return;
        UltimateMobileSettings.Instance.AddProduct(new UM_InAppProduct { id = iap[0] });
    }

    #endregion
}
