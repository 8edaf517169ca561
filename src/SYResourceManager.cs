/*
 * Loads and caches Unity objects by three routes: from a fixed table of bundle IDs to folder
 * paths, from Resources, or from asset bundles obtained through DownloadManager. Every loader
 * first checks the shared m_Resources dictionary and stores any non-null result, so repeated calls
 * return the same object. Bundle loads are keyed by bundle ID joined directly to the asset name.
 * The loadAssetResourcesGameObject overloads add instantiation and reparenting on top of that.
 * removeUnused empties the cache except for one kept entry, then has Unity unload unused assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class SYResourceManager
{
    /// <summary>
    /// Bundle IDs in this list load through Resources.Load from their m_BundlePath entry instead of
    /// from a downloaded bundle. That is why ui_arena's path is relative to a Resources folder,
    /// unlike the Assets/ paths of the others.
    /// </summary>
    public static List<string> m_LocalBundlePath = new List<string>()
    {
        "ui_arena"
    };

    /// <summary>
    /// Maps bundle IDs to folder paths. Only the local-list and file-search code reads it; the
    /// download route uses the ID plus ".assetBundle".
    /// </summary>
    public static Dictionary<string, string> m_BundlePath = new Dictionary<string, string>()
    {
        { "bg_game",             "Assets/AssetBundle/prefab/bg_game/"  },
        { "common",             "Assets/AssetBundle/"  },
        { "character",            "Assets/AssetBundle/character/" },
        { "effect_battle",        "Assets/AssetBundle/Effect/battle/" },

        { "spine_character",        "Assets/AssetBundle/character/user/" },
        { "spine_monster",        "Assets/AssetBundle/character/monster/" },
        { "spine_npc",        "Assets/AssetBundle/character/npc/" },

        { "effect_common",         "Assets/AssetBundle/prefab/effect_common/" },

        { "popup",                 "Assets/AssetBundle/prefab/common/popup/" },
        { "ui_characterSelect",       "Assets/AssetBundle/prefab/common/ui_characterSelect/" },
        { "ui_common",      "Assets/AssetBundle/prefab/common/ui_common/" },
        { "ui_etc",      "Assets/AssetBundle/prefab/common/ui_etc/" },
        { "ui_game",        "Assets/AssetBundle/prefab/common/ui_game/" },
        { "ui_guild",        "Assets/AssetBundle/prefab/common/ui_guild/" },
        { "ui_inven",        "Assets/AssetBundle/prefab/common/ui_inven/" },
        { "ui_main",        "Assets/AssetBundle/prefab/common/ui_main/" },
        { "ui_position",        "Assets/AssetBundle/prefab/common/ui_position/" },
        { "ui_quest",        "Assets/AssetBundle/prefab/common/ui_quest/" },
        { "ui_smithy",        "Assets/AssetBundle/prefab/common/ui_smithy/" },
        { "ui_status",        "Assets/AssetBundle/prefab/common/ui_status/" },
        { "ui_story",        "Assets/AssetBundle/prefab/common/ui_story/" },
        { "ui_tutorial",        "Assets/AssetBundle/prefab/common/ui_tutorial/" },
        { "ui_worldmap",        "Assets/AssetBundle/prefab/common/ui_worldmap/" },

        { "icon_dbeast",        "Assets/AssetBundle/Icon/dbeast_ICON/" },
        { "icon_head",        "Assets/AssetBundle/Icon/HeadIcon/" },
        { "icon_item",        "Assets/AssetBundle/Icon/ITEM_ICON/" },
        { "icon_job",        "Assets/AssetBundle/Icon/JOB_ICON/" },
        { "icon_weapon",        "Assets/AssetBundle/Icon/WEAPON_ICON/" },
        { "sound",              "Assets/AssetBundle/Sound/" },

        { "ui_event",       "Assets/AssetBundle/prefab/common/ui_event/" },
        { "ui_pvp",       "Assets/AssetBundle/prefab/common/ui_pvp/" },
        { "ui_arena",       "prefab/common/ui_arena/" }
    };

    /// <summary>
    /// Cache shared by every loader. Keys are either a Resources path or bundleID+id with no
    /// separator, e.g. "popup" and "PopupSortUI" give "popupPopupSortUI". A Resources path equal to
    /// such a string would share the entry.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> m_Resources = new Dictionary<string, UnityEngine.Object>();

    public SYResourceManager()
    {
    }

    /// <summary>
    /// Builds the same concatenated key that loadAssetObject uses.
    /// </summary>
    public static bool ContainsKey(string bundleID, string id)
    {
        return ContainsKey(bundleID + id);
    }

    public static bool ContainsKey(string path)
    {
        return m_Resources.ContainsKey(path);
    }

    public static bool findAssetFile(string bundleID, string id, Type type)
    {
        bool isLocal = false;

        if (isLocal == true)
        {
            string ext = (type == typeof(Texture2D)) ? ".png" : ".prefab";
            string path = m_BundlePath[bundleID] + id + ext;
            string fileSearch = SYDefine.findFile(m_BundlePath[bundleID], id + ext);
            if (fileSearch.Length > 0)
            {
                return true;
            }
        }
        else
        {
            // Asks the bundle that DownloadManager returns for bundleID + ".assetBundle" whether
            // it holds id. The answer comes from the bundle, not from the cache.
            AssetBundle bundle = DownloadManager.Instance.getAssetBundle(bundleID + ".assetBundle");
            return bundle.Contains(id);
        }
        return false;
    }

    public static GameObject load(string path, string default_path = "")
    {
        return loadObject(path, default_path) as GameObject;
    }

    /// <summary>
    /// Tries path, then default_path, loading each as a GameObject. A hit is cached under path, not
    /// default_path, so a fallback result is returned for path on later calls. Nothing is cached
    /// when both fail, so a missing asset is looked up again on every call.
    /// </summary>
    public static UnityEngine.Object loadObject(string path, string default_path = "")
    {
        if (m_Resources.ContainsKey(path))
        {
            return m_Resources[path];
        }

        UnityEngine.Object obj = Resources.Load<GameObject>(path);
        if (obj == null)
        {
            obj = Resources.Load<GameObject>(default_path);
        }

        if (obj)
        {
            m_Resources[path] = obj;
        }
        return obj;
    }

    public static GameObject loadAssetGameObject(string bundleID, string sceneID)
    {
        return loadAssetObject(bundleID, sceneID, typeof(GameObject)) as GameObject;
    }


    /// <summary>
    /// Uses the same cache as the other loaders, keyed by the raw path.
    /// </summary>
    public static GameObject LoadAssetAtPath(string path)
    {
        if (m_Resources.ContainsKey(path))
        {
            return m_Resources[path] as GameObject;
        }

        UnityEngine.Object obj = Resources.LoadAssetAtPath(path, typeof(GameObject));
        if (obj)
        {
            m_Resources[path] = obj;
        }
        return obj as GameObject;
    }

    /// <summary>
    /// Instantiates the asset and moves it under _parent. It restores the local position and scale
    /// the copy had before reparenting, because setting transform.parent keeps world values.
    /// </summary>
    public static GameObject loadAssetResourcesGameObject(string bundleID, string sceneID, Transform _parent)
    {
        GameObject obj = loadAssetResourcesGameObject(bundleID, sceneID);
        Vector3 pos = obj.transform.localPosition;
        Vector3 scale = obj.transform.localScale;
        obj.transform.parent = _parent;
        obj.transform.localPosition = pos;
        obj.transform.localScale = scale;

        return obj;
    }

    /// <summary>
    /// Like the overload above, but applies the given local position and scale after reparenting.
    /// PopupBlackLoadPath calls it with origin and unit scale.
    /// </summary>
    public static GameObject loadAssetResourcesGameObject(string bundleID, string sceneID, Transform _parent, Vector3 _localPosition, Vector3 _localScale)
    {
        GameObject obj = loadAssetResourcesGameObject(bundleID, sceneID);
        Vector3 pos = obj.transform.localPosition;
        Vector3 scale = obj.transform.localScale;
        obj.transform.parent = _parent;
        obj.transform.localPosition = _localPosition;
        obj.transform.localScale = _localScale;

        return obj;
    }

    /// <summary>
    /// Every call makes a new instance of the cached asset, so the caller owns the returned copy
    /// while the cache keeps the original.
    /// </summary>
    public static GameObject loadAssetResourcesGameObject(string bundleID, string sceneID)
    {
        GameObject obj = GameObject.Instantiate(
            loadAssetObject(bundleID, sceneID, typeof(GameObject))
            ) as GameObject;
        return obj;
    }

    public static Texture2D loadAssetTexture(string bundleID, string textureID)
    {
        return loadAssetObject(bundleID, textureID, typeof(Texture2D)) as Texture2D;
    }

    public static UnityEngine.Object loadAssetObject(string bundleID, string id, Type type)
    {
        // The cache key is bundleID followed directly by id.
        string key = bundleID + id;

        if (m_Resources.ContainsKey(key))
        {
            return m_Resources[key];
        }

        UnityEngine.Object obj = null;
        bool isLocal = false;

        // Local-list bundles load from Resources as a GameObject, whatever type was requested.
        if (m_LocalBundlePath.Contains(bundleID))
        {
            string path = m_BundlePath[bundleID] + id;
            obj = Resources.Load<GameObject>(path);
        }
        else if (isLocal == true)
        {
            string ext = (type == typeof(Texture2D)) ? ".png" : ".prefab";
            string path = m_BundlePath[bundleID] + id + ext;
            string fileSearch = SYDefine.findFile(m_BundlePath[bundleID], id + ext);
            obj = Resources.LoadAssetAtPath(fileSearch, type);
        }
        else
        {
            // Any other bundle is loaded from by name and type, using the bundle DownloadManager
            // returns for bundleID + ".assetBundle".
            AssetBundle bundle = DownloadManager.Instance.getAssetBundle(bundleID + ".assetBundle");
            obj = bundle.Load(id, type);
        }

        if (obj)
        {
            m_Resources[key] = obj;
        }
        return obj;
    }

    /// <summary>
    /// Clears the whole cache, then puts back the spine_characterCHARACTER entry if it was cached.
    /// One instance of that entry stays in the scene while Resources.UnloadUnusedAssets runs
    /// between two GC passes, and is destroyed afterwards. Every other cached object is dropped
    /// from the cache and is loaded again on its next request.
    /// </summary>
    public static void removeUnused()
    {
        string character_bundle = "spine_characterCHARACTER";
        // spine_characterCHARACTER는 강제로 캐쉬 시키기
        UnityEngine.Object character_obj = null;
        if (m_Resources.ContainsKey(character_bundle))
        {
            character_obj = m_Resources[character_bundle];
        }
        m_Resources.Clear();


        // 강제로 캐쉬 시키기
        GameObject temp = null;
        if (character_obj != null)
        {
            m_Resources[character_bundle] = character_obj;
            // The live instance keeps the asset referenced during the unload pass, so that asset
            // is still in use when Unity looks for unused ones.
            temp = GameObject.Instantiate(character_obj) as GameObject;
        }

        GC.Collect();
        Resources.UnloadUnusedAssets();
        GC.Collect();
        if (temp != null)
        {
            GameObject.DestroyImmediate(temp);
        }
    }
}
