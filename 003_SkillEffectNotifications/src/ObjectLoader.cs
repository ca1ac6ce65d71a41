/*
 * Caches assets loaded from Resources or through AssetBundleManager_PD in one dictionary keyed by
 * path, and instantiates copies of cached prefabs. Both Load overloads share this cache, so MakeGO
 * and later loads reuse whatever asset was first stored for a path. A scene-wide instance is
 * reached through Instance, which finds or creates one on demand.
 */
using UnityEngine;
using System.Collections.Generic;
public class ObjectLoader : MonoBehaviour
{
	//控制单实例
	static private ObjectLoader  _instance;
	public int count;
	//唯一的接口，私有属性new的时候只会构造一次
	static public ObjectLoader Instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed component as false, so a destroyed
			// instance is looked up or created again.
			if(!_instance)
			{
				//寻找场景中的ObjectLoader
				_instance = FindObjectOfType( typeof ( ObjectLoader ) ) as ObjectLoader;
				//如果没有找到就构造一个新的ObjectLoader
				if(!_instance)
				{
					Debug.LogError("Error");
					GameObject obj = new GameObject();
					obj.name = "ObjectLoader";
					_instance = obj.AddComponent(typeof(ObjectLoader)) as ObjectLoader;
				}
			}
			return _instance;
		}
	}
	/// <summary>
	/// Keyed by path only, not bundle name; failed loads are never stored, so they are retried on
	/// every call.
	/// </summary>
	private Dictionary<string, Object> preloadingObjectDic = new Dictionary<string, Object>();

	public void ClearObjectLoader()
	{

		preloadingObjectDic.Clear();
	}
	/// <summary>
	/// 载入物件
	/// </summary>
	public Object Load(string _prefabPathName)
	{
		if ( !preloadingObjectDic.ContainsKey( _prefabPathName ) )
		{
			Object obj = Resources.Load( _prefabPathName );
			if ( null != obj )
			{
				preloadingObjectDic.Add( _prefabPathName, obj );
			}
			else
			{
				return null;
			}
		}
		
		// count tracks the cache size and is updated only on success or a cache hit, not when null
		// is returned.
		count = preloadingObjectDic.Count;
		return preloadingObjectDic[ _prefabPathName ];
	}


	/// <summary>
	/// 载入物件
	/// </summary>
	public Object Load(string _bundleName, string _prefabPathName)
	{
		if ( !preloadingObjectDic.ContainsKey( _prefabPathName ) )
		{
			Object obj = AssetBundleManager_PD.Instance.LoadAssetBundle( _bundleName, _prefabPathName );
			if ( null != obj )
			{
				preloadingObjectDic.Add( _prefabPathName, obj );
			}
			else
			{
				return null;
			}
		}
		
		count = preloadingObjectDic.Count;
		return preloadingObjectDic[ _prefabPathName ];
	}
	
	/// <summary>
	/// 读取Hierachy
	/// </summary>
	/// <param name="_prefabPathName"> 资源路径 </param>
	public GameObject MakeGO(string _bundleName, string _prefabPathName)
	{
		GameObject oSimPrefab = Load(_bundleName, _prefabPathName) as GameObject;
		if (null == oSimPrefab)
		{
			return null;
		}
		// Each call makes a new scene copy, while the cached prefab stays in the dictionary.
		return Instantiate( oSimPrefab ) as GameObject;
	}

	public GameObject MakeGO(string _prefabPathName)
	{
		GameObject oSimPrefab = Load(_prefabPathName) as GameObject;
		if (null == oSimPrefab)
		{
			return null;
		}
		return Instantiate( oSimPrefab ) as GameObject;
	}

	/// <summary>
	/// 删除
	/// </summary>
	public void Unload (GameObject go)
	{
		Destroy( go );
	}	
}
