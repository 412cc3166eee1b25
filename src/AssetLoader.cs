using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads assets from the local cache first and downloads them on a miss. Requests are keyed by URL,
/// and callers for a URL already in flight join the existing request.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    /// <summary>
    /// Holds the callbacks for one URL. Later callers append their actions to OnSuccess and OnFail.
    /// </summary>
    public class EdgeRequestActionData
    {
        public string ExternalURL;
        public string CacheKey;
        public bool SaveToDisk;

        public System.Action OnSuccess;
        public System.Action OnFail;
    }

    /// <summary>
    /// URLs whose download is running. Its count is checked against the cap.
    /// </summary>
    private static Dictionary<string, EdgeRequestActionData> _externalAssetRequests =
        new Dictionary<string, EdgeRequestActionData>();

    /// <summary>
    /// URLs waiting for a free download slot.
    /// </summary>
    private static Dictionary<string, EdgeRequestActionData> _pendingExternalAssetRequests =
        new Dictionary<string, EdgeRequestActionData>();
    
    /// <summary>
    /// URLs whose local lookup, and any download that follows it, has not finished.
    /// </summary>
    private static Dictionary<string, EdgeRequestActionData> _localAssetRequests =
        new Dictionary<string, EdgeRequestActionData>();
    

    #region Public Methods

    /// <summary>
    /// Requests the local file.
    /// </summary>
    /// <param name="externalURL">External UR.</param>
    /// <param name="cacheKey">Cache key.</param>
    /// <param name="onRequestError">On request error.</param>
    /// <param name="onRequestComplete">On request complete.</param>
    public static void RequestLocalFile(string externalURL, string cacheKey, System.Action onRequestError, System.Action onRequestComplete)
    {
	    // A tag from 1 to 998 used to match log lines of one request. It is not guaranteed to be
	    // unique.
	    int rnd = UnityEngine.Random.Range(1, 999);
	    Util.Log(rnd+" RequestLocalFile... \n" + externalURL);

		// On a cache hit the request completes at once, and onRequestError is never called.
		if (Util.AssetDictionaryContainsCachedKey(cacheKey))
		{
			if (onRequestComplete != null) onRequestComplete();	
		}
		else
		{
		    if (_localAssetRequests.ContainsKey(externalURL))
		    {
		        _localAssetRequests[externalURL].OnSuccess += onRequestComplete;
		        _localAssetRequests[externalURL].OnFail += onRequestError;
		    }
		    else
		    {
		        _localAssetRequests.Add(externalURL, new EdgeRequestActionData
		        {
		            OnSuccess = onRequestComplete,
		            OnFail = onRequestError
		        });

		        // On a local miss the file is downloaded and saved to disk. The local entry stays
		        // registered until the download finishes, so later callers for this URL still
		        // attach here.
		        // The download gets no callbacks of its own: the local entry holds them and runs them once.
		        CallLocalRequest(rnd, externalURL, cacheKey,()=> { RequestExternalFile(rnd, externalURL, cacheKey, null, null, true); });
		    }
		}
    }
    
    //we didn't find the asset in AssetDictionary nor in Cache, so we generate a www request, handle it, save in cache and AssetDictionary, and retrieve it from disk the same way we did when grabbing an asset that was in cache to begin with.
    //when possible, we save it to disk, so it doesnt need to be re-downloaded from an external source next time.
    /// <summary>
    /// Requests the external file.
    /// </summary>
    /// <param name="externalURL">External UR.</param>
    /// <param name="cacheKey">Cache key.</param>
    /// <param name="onRequestError">On request error.</param>
    /// <param name="onRequestComplete">On request complete.</param>
    /// <param name="saveToDisk">If set to <c>true</c> save to disk.</param>
    public static void RequestExternalFile(int logNo, string externalURL, string cacheKey, System.Action onRequestError, System.Action onRequestComplete,  bool saveToDisk = false)
    {
	    Log(logNo + " RequestExternalFile... \n" + externalURL);

	    //is this url already makes a request?
	    if (_externalAssetRequests.ContainsKey(externalURL))
	    {
		    _externalAssetRequests[externalURL].OnSuccess += onRequestComplete;
		    _externalAssetRequests[externalURL].OnFail += onRequestError;
	    }
	    else if (!HasActiveRequests() || (HasActiveRequests() && !HasMaxActiveRequests()))
	    {
		    _externalAssetRequests.Add(externalURL, new EdgeRequestActionData
		    {
			    ExternalURL = externalURL,
			    CacheKey = cacheKey,
			    SaveToDisk = saveToDisk,
				OnSuccess = onRequestComplete,
				OnFail = onRequestError 
		    });
		    
		    CallURLRequest(logNo, externalURL, cacheKey, saveToDisk);
	    }
	    else //there are already too many active request, put it on pending for later use
	    {
		    // A URL already pending collects more callbacks and is not queued twice.
		    if (_pendingExternalAssetRequests.ContainsKey(externalURL))
		    {
			    _pendingExternalAssetRequests[externalURL].OnSuccess += onRequestComplete;
			    _pendingExternalAssetRequests[externalURL].OnFail += onRequestError;
		    }
		    else
		    {
			    _pendingExternalAssetRequests.Add(externalURL, new EdgeRequestActionData
			    {
				    ExternalURL = externalURL,
				    CacheKey = cacheKey,
				    SaveToDisk = saveToDisk,
				    OnSuccess = onRequestComplete,
				    OnFail = onRequestError
			    });
		    }
	    }
    }

    #endregion
    
    #region Edge Request Data

		
    #endregion
    
    #region Active Asset Requests
    private static bool HasMaxActiveRequests()
    {
	    // The count includes any entry added just before its download starts.
	    return _externalAssetRequests.Count >= DataValues.MAX_ACTIVE_WWW_REQUESTS;
    }
    
    private static bool HasActiveRequests()
    {
	    return _externalAssetRequests.Count > 0;
    }

    private static void CallURLRequest(int logNo, string externalURL, string cacheKey, bool saveToDisk)
    {
	    Log("External Active Requests: " + _externalAssetRequests.Count + " Pending Requests: " + _pendingExternalAssetRequests.Count);
	    
	    //call url
	    Util.GlobalStartCoroutine(Util.SendURLRequest(logNo, externalURL, cacheKey, () =>
	    {
		    CallFailedAssetRequest(logNo, externalURL);
	    }, () =>
	    {
		    CallSuccessfulURLAssetRequest(logNo, externalURL);
	    }, saveToDisk));
    }
    
    private static void CallLocalRequest(int logNo, string externalURL, string cacheKey, System.Action onFail)
    {
	    Util.GlobalStartCoroutine(Util.RequestLocalFile(logNo, externalURL, cacheKey, onFail, () =>
	    {
		    CallSuccessfulLocalAssetRequest(logNo,externalURL);
	    }));
    }

    private static void CallSuccessfulLocalAssetRequest(int logNo, string externalUrl)
    {
	    Log(logNo + " CallSuccessfulLocalAssetRequest...\n" + externalUrl, Color.green);

	    if (_localAssetRequests.ContainsKey(externalUrl))
	    {
		    if (_localAssetRequests[externalUrl] != null && _localAssetRequests[externalUrl].OnSuccess != null)
		    {
			    _localAssetRequests[externalUrl].OnSuccess();
		    }
		    _localAssetRequests.Remove(externalUrl);
	    }
    }
    
    private static bool HasPendingRequests()
    {
	    return _pendingExternalAssetRequests.Count > 0;
    }
    
    private static void CallSuccessfulURLAssetRequest(int logNo, string externalUrl)
    {
	    Log(logNo + " CallSuccessfulURLAssetRequest...\n" + externalUrl, Color.green);

	    if (_externalAssetRequests.ContainsKey(externalUrl))
	    {
		    if (_externalAssetRequests[externalUrl] != null && _externalAssetRequests[externalUrl].OnSuccess != null)
		    {
			    // Callbacks run before the entry is removed and before the freed slot is reused.
			    _externalAssetRequests[externalUrl].OnSuccess();
		    }
		    _externalAssetRequests.Remove(externalUrl);
		    CallNextPendingRequest(logNo);
	    }
	    
	    //handle any pending local assets
	    if (_localAssetRequests.ContainsKey(externalUrl))
	    {
		    // Callers who joined while the local lookup was running are completed here after the
		    // download.
		    if (_localAssetRequests.ContainsKey(externalUrl))
		    {
			    if (_localAssetRequests[externalUrl] != null && _localAssetRequests[externalUrl].OnSuccess != null)
			    {
				    _localAssetRequests[externalUrl].OnSuccess();
			    }
			    _localAssetRequests.Remove(externalUrl);
		    }
	    }	    
    }

    private static void CallNextPendingRequest(int logNo)
    {
	    //go handle a pending asset request, but only when there is room for another active request, so they dont spam the requests 
	    if (!HasMaxActiveRequests())
	    {
		    if (HasPendingRequests())
		    {
			    // A pending entry is moved into the active set before its download
			    // starts, so the cap check counts it.
			    EdgeRequestActionData next = _pendingExternalAssetRequests.Last().Value;
			    _externalAssetRequests.Add(next.ExternalURL, next);
			    _pendingExternalAssetRequests.Remove(next.ExternalURL);
			    // The logNo of the finished request is reused for the one started from
			    // pending.
			    CallURLRequest(logNo, next.ExternalURL, next.CacheKey, next.SaveToDisk);
		    }
	    }
    }

    private static void CallFailedAssetRequest(int logNo, string externalUrl)
    {
	    Log(logNo + " CallFailedAssetRequest... \n" + externalUrl, Color.red);

		// A failed download frees its active slot and starts a pending request, as a finished one does.
		if (_externalAssetRequests.ContainsKey(externalUrl))
	    {
		    if (_externalAssetRequests[externalUrl] != null && _externalAssetRequests[externalUrl].OnFail != null)
		    {
			    _externalAssetRequests[externalUrl].OnFail();
		    }
		    _externalAssetRequests.Remove(externalUrl);
		    CallNextPendingRequest(logNo);
	    }
			    	    
	    if (_localAssetRequests.ContainsKey(externalUrl))
	    {
		    if (_localAssetRequests.ContainsKey(externalUrl))
		    {
			    // The local entry is removed even when it has no OnFail, so a later request for
			    // this URL starts fresh.
			    if (_localAssetRequests[externalUrl] != null && _localAssetRequests[externalUrl].OnFail != null)
			    {
				    _localAssetRequests[externalUrl].OnFail();
			    }
			    _localAssetRequests.Remove(externalUrl);
		    }			    
	    }
    }

    #endregion
    
    #region Util Methods

    public static void Log(string s, Color _color = new Color())
    {
	    Util.Log("Asset Loader | " + s, _color);
    }

    #endregion
}
