using System.Collections.Generic;

namespace DLL_Common.VersionControls
{
    /// <summary>
    /// The CDN's asset file list: each bundle is fetched from uri and cached under version.
    /// </summary>
    public class AssetFileListContext
    {
        public List<AssetFileInfo> assetbundles = new List<AssetFileInfo>();
    }

    public class AssetFileInfo
    {
        public string uri;
        public int version;
        public string assetname;
    }
}
