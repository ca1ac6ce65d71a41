/*
 * Downloads asset bundles through the WWW cache and keeps each loaded bundle in a dictionary keyed
 * by bundle name, for later asset loads. The singleton is found or created on first access. The
 * download is an enumerator stepped by its caller: it yields false while waiting and updates a
 * progress label as it goes. Its last value is true only when the bundle is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager_PD : MonoBehaviour
{
    private static AssetBundleManager_PD _instance;
    public Dictionary<string, AssetBundle> dicAssetBundle = new Dictionary<string, AssetBundle>();

    public static AssetBundleManager_PD Instance
    {
        get
        {
            // Looks for an instance in the scene first, and only then creates a GameObject holding
            // a new one.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(AssetBundleManager_PD)) as AssetBundleManager_PD;
                if (!_instance)
                {
                    GameObject container = new GameObject();
                    container.name = "AssetBundleManager_PD";
                    _instance = container.AddComponent(typeof(AssetBundleManager_PD)) as AssetBundleManager_PD;
                }
            }

            return _instance;
        }
    }

    public IEnumerator<bool> AssetBundleDownload_WWW(string _url, int _version, string _bundleName, UILabel _lable, int _cur, int _max)
    {
        // A bundle that is already loaded reports success at once, without downloading again.
        if (dicAssetBundle.ContainsKey(_bundleName))
        {
            yield return true;
            yield break;
        }
        
        while (!Caching.ready)
            yield return false;

        WWW www = WWW.LoadFromCacheOrDownload(_url, _version);

        bool isTimeOut = false;
        float stackTime = 0.0f;
        // The timeout is summed frame time, not a step count: at 30 frames per second, about 15000
        // steps pass before 500 seconds is reached.
        float timeMax = 500.0f;
        // The label shows item _cur of _max and a whole percent; for example, progress 0.456 gives
        // 45.
        _lable.text = string.Format(Util.GetCaption("caption_system_0019"), _cur, _max, (int)(www.progress * 100.0f));
        while (!www.isDone)
        {
            if (stackTime >= timeMax)
            {
                isTimeOut = true;
                break;
            }
            stackTime += Time.deltaTime;
            _lable.text = string.Format(Util.GetCaption("caption_system_0019"), _cur, _max, (int)(www.progress * 100.0f));
            yield return false;
        }

        // A timeout and a download error both end with a final false and store nothing, so a later
        // call tries again.
        if (isTimeOut)
        {
            yield return false;
            yield break;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            yield return false;
            yield break;
        }

        _lable.text = string.Format(Util.GetCaption("caption_system_0019"), _cur, _max, (int)www.progress * 100);

        // The bundle is stored under the name the caller gave, not a name read from the bundle.
        dicAssetBundle.Add(_bundleName, www.assetBundle);

        yield return true;
    }

    public Object LoadAssetBundle(string _bundleName, string _asset)
    {
        // An unknown bundle name returns null; the bundle must already have been stored by the
        // download.
        if (dicAssetBundle.ContainsKey(_bundleName) == false)
        {
            return null;
        }

        else
            return dicAssetBundle[_bundleName].LoadAssetAsync(_asset).asset;
    }
}
