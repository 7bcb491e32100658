/*
 * Loads a theme's resource definitions, images and per-language label tables from files under the
 * app's private theme directory and hands them to the UI as drawables, colors and strings. Setting
 * CurrentThemeID reads that theme's resource_config.xml into a map from resource id to type and
 * value. GetThemeInfo, GetDrawable, GetValueByRscId and GetColorByRscId resolve ids through that
 * map, and ExtractResource turns each entry into a state list, a bitmap or a plain string. Bitmaps
 * are chosen by screen density, fall back to the app's own drawables when no theme file stream is
 * returned, and are kept in an LRU cache keyed by file name without ".png". ReadLanguage loads
 * label tables from the current theme's xml folder, CurrentLanguageID picks one of them, and
 * GetLabel looks labels up there, falling back to the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Util;
using DraveRix.Runtime;
using DraveRix.Utils;
using DraveRix.Utils.JsonXml;
using DraveRix.Droid.Utils;

using Application = Android.App.Application;

namespace DraveRix.Droid.Theme
{
    /// <summary>
    /// Instance members share the theme map, the language tables and the drawable cache; only the
    /// cache methods, GetInstance and Clear are marked Synchronized, and the CurrentLanguageID
    /// setter locks on the type rather than the instance.
    /// </summary>
    public class SkinEngineManager
    {

        /// <summary>
        /// Folder inside a theme directory that holds the per-language files ReadLanguage loads,
        /// e.g. theme "blue" and language "EN" give INTERNAL_THEME_DIR_PATH + "blue/xml/en.xml".
        /// </summary>
        private const string XML_FILE = "/xml/";

        /// <summary>
        /// 主题资源配置文件名
        /// </summary>
        public const string RESOURCE_CFG_FILE = "/xml/resource_config.xml";

        /// <summary>
        /// 主题drawable目录名
        /// </summary>
        public const string RESOURCE_DRAWABLE_FILE = "/drawable";

        /// <summary>
        /// 单件对象
        /// </summary>
        private static SkinEngineManager svInstance;
        /// <summary>
        /// drawable缓存
        /// </summary>
        private LruCache mvMemoryDrawableCache;

        /// <summary>
        /// 当前主题id
        /// </summary>
        private string mvCurrentThemeID;

        /// <summary>
        /// 当前语言
        /// </summary>
        private string mvCurrentLanguageID;

        /// <summary>
        /// 资源map
        /// </summary>
        private Dictionary<Object, Object> mvSkinInfoMap = new Dictionary<Object, object>();


        /// <summary>
        /// 多语言
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> mvLanguages = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// app内部文件存储地址
        /// </summary>
        public string INTERNAL_THEME_DIR_PATH = Android.OS.Environment.DataDirectory.AbsolutePath + "/data/";

        /// <summary>
        /// Private so the only instance comes from GetInstance; it reads Application.Context, so
        /// the first GetInstance call needs the application context to be available.
        /// </summary>
        private SkinEngineManager()
        {

            // Android's LruCache counts each entry as size 1 unless SizeOf is overridden, so this
            // bounds the number of cached drawables, not bytes: a 268,435,456-byte heap limit
            // gives 268,435,456 / 8 = 33,554,432 entries.
            mvMemoryDrawableCache = new LruCache((int)Java.Lang.Runtime.GetRuntime().MaxMemory() / 8);

            // For example this gives "/data/data/" + package name + "/app_DraveRixTheme/", under
            // which each theme id is a directory.
            INTERNAL_THEME_DIR_PATH = INTERNAL_THEME_DIR_PATH + Application.Context.PackageName + "/app_DraveRixTheme/";
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void AddDrawableCache(string key, Android.Graphics.Drawables.Drawable bitmap)
        {
            // Stores only when nothing is cached under the key as given and the drawable is not
            // null; the stored key has ".png" removed, so "icon.png" and "icon" both land on the
            // entry "icon".
            if (mvMemoryDrawableCache.Get(key) == null && bitmap != null)
            {
                string newKey = key.Replace(".png", "");
                mvMemoryDrawableCache.Put(newKey, bitmap);
            }
        }

        /// <summary>
        /// Returns the cached instance itself, not a copy, or null for a null key or a miss.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private Android.Graphics.Drawables.Drawable GetCacheDrawable(string key)
        {
            if (key == null)
            {
                return null;
            }
            return mvMemoryDrawableCache.Get(key) as Android.Graphics.Drawables.Drawable;

        }

        /// <summary>
        /// 清除资源缓存
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ClearDrawableCache()
        {
            // Cache keys carry no theme id, so after a theme switch this (or Clear) is what makes
            // images be read again from the new theme's folders instead of served from entries
            // loaded for the old theme.
            mvMemoryDrawableCache.EvictAll();
        }


        /// <summary>
        /// 实例化
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static SkinEngineManager GetInstance()
        {
            // Created lazily on the first call; Synchronized keeps concurrent first calls from
            // building two instances.
            if (svInstance == null)
            {
                svInstance = new SkinEngineManager();
            }
            return svInstance;
        }
        /// <summary>
        /// 当前主题id
        /// </summary>
        public String CurrentThemeID
        {
            get { return mvCurrentThemeID; }
            set
            {
                try
                {
                    // The id is stored before the read so image, state-list and language paths use
                    // the new theme folder even when its config cannot be read.
                    mvCurrentThemeID = value;
                    ReadResourceInfo(mvCurrentThemeID);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("*****change theme exception:" + e.ToString());
                }
            }

        }

        /// <summary>
        /// 读取xml from Internal
        /// </summary>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        private string LoadXml4Internal(string pFileName)
        {
            Stream mStream = null;
            StreamReader reader = null;
            try
            {
                // A missing or unreadable file, or a null stream making StreamReader throw, ends
                // in the catch and yields an empty string, which ReadResourceInfo and
                // AdjustLanguage treat as nothing to load.
                mStream = FileUtils.GetFileStream(pFileName);
                reader = new StreamReader(mStream);
                return reader.ReadToEnd();
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (mStream != null)
                {
                    mStream.Close();
                }
            }
        }


        /// <summary>
        /// 读取资源信息
        /// </summary>
        /// <param name="pThemeID"></param>
        public void ReadResourceInfo(string pThemeID)
        {
            try
            {
                // Cleared first so entries from the previous theme never mix with the new ones; a
                // missing or empty config leaves the map empty and every lookup then misses.
                mvSkinInfoMap.Clear();
                String lvResourceDef = LoadXml4Internal(INTERNAL_THEME_DIR_PATH + pThemeID + RESOURCE_CFG_FILE);
                if (string.IsNullOrEmpty(lvResourceDef))
                {
                    return;
                }

                XMLNode doc = XMLManager.ParseUTF8XML(lvResourceDef);
                if (doc != null)
                {
                    XMLNodeList lvNodeList = doc.GetNodeList("item");
                    if (lvNodeList.Size() > 0 && lvNodeList != null)
                    {

                        ThemeResuouceInfo resourInfo = null;
                        XMLNode item = null;
                        String typeStr = null; // 1 statelist 2 drawable 3 color 4 string
                        String resID = null; // item 的id属性的值
                        String value = null; // item的text值
                        // Each item becomes one entry keyed by its resid, e.g. <item type="2"
                        // resid="btn_bg">btn_bg.png</item> gives key "btn_bg" with Type 2 and
                        // value "btn_bg.png".
                        for (int i = 0; i < lvNodeList.Size(); i++)
                        {
                            resourInfo = new ThemeResuouceInfo();
                            item = lvNodeList.GetNode(i);
                            value = item.GetValue();

                            typeStr = item.GetAttribute("type");
                            resID = item.GetAttribute("resid");
                            resourInfo.Type = Utility.ParseInt(typeStr);
                            resourInfo.ResourceID = resID;
                            resourInfo.ResourceValue = value;
                            // When a resid repeats, the first item wins and later ones are
                            // ignored.
                            if (!mvSkinInfoMap.ContainsKey(resID))
                            {
                                mvSkinInfoMap.Add(resID, resourInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure part way through keeps the entries added before it.
                System.Console.WriteLine("***********read resource exception:" + e.ToString());
            }
        }

        /// <summary>
        /// image
        /// </summary>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        public Drawable GetBitmapDrawable4Internal(string pFileName)
        {

            if (string.IsNullOrEmpty(pFileName))
            {
                return null;
            }

            // Null or empty names return null without touching the cache; ".png" is stripped so
            // "btn.png" and "btn" share one cache key.
            string fileName = pFileName.Replace(".png", "");
            Drawable tmpDrawable = null;

            //从缓存里取出来
            if (mvMemoryDrawableCache.Get(fileName) != null)
            {
                tmpDrawable = mvMemoryDrawableCache.Get(fileName) as Drawable;
            }
            else
            {
                // On a miss the image is loaded for the current theme and density and cached; a
                // null result is not cached, so a missing image is looked up again on every call.
                tmpDrawable = this.GetDrawable4Internal(fileName);
                this.AddDrawableCache(fileName, tmpDrawable);
            }

            //返回一个副本
            if (tmpDrawable is SkinnableBitmapDrawable)
            {
                // Themed bitmaps come back as a new SkinnableBitmapDrawable wrapping the same
                // cached Bitmap, so each caller gets its own bounds and display count while the
                // pixels are shared; fallback drawables from the app's resources are a different
                // type and are returned as the cached instance itself.
                SkinnableBitmapDrawable resultDrawable = new SkinnableBitmapDrawable(((SkinnableBitmapDrawable)tmpDrawable).Bitmap);
                resultDrawable.SetTargetDensity(Application.Context.Resources.DisplayMetrics);
                // Measured after SetTargetDensity so the recorded size matches how the drawable is
                // scaled on this display.
                resultDrawable.OriginalHeight = resultDrawable.MinimumHeight;
                resultDrawable.OriginalWidth = resultDrawable.MinimumWidth;
                return resultDrawable;
            }

            return tmpDrawable;
        }

        /// <summary>
        /// Only bitmap and state-list entries produce a drawable; color and string entries, unknown
        /// ids and failed loads give null. Each call goes through ExtractResource, so a state list
        /// is rebuilt from its XML every time while bitmaps come from the cache.
        /// </summary>
        public Drawable GetDrawable(string pRscID)
        {
            Drawable resultDrawable = null;
            Object themeInfo = GetThemeInfo(pRscID);

            if (themeInfo != null)
            {
                if (themeInfo is SkinnableBitmapDrawable)
                {
                    resultDrawable = (SkinnableBitmapDrawable)themeInfo;
                }
                else if (themeInfo is SkinnableStateListDrawable)
                {
                    resultDrawable = (SkinnableStateListDrawable)themeInfo;
                }
            }
            return resultDrawable;
        }

        /// <summary>
        /// Examples: 240 dpi gives hdpi, 420 gives xhdpi, 480 gives xxhdpi, anything from 640 to
        /// 1119 gives xxxhdpi, and 1120 or more falls back to mdpi like 160 and below.
        /// </summary>
        private string GetThemeDensity()
        {
            //手机屏幕DPI
            int dpi = (int)Application.Context.Resources.DisplayMetrics.DensityDpi;
            if (dpi <= 160)
            {
                return "mdpi";
            }
            else if (dpi > 160 && dpi < 320)
            {
                return "hdpi";
            }
            else if (dpi >= 320 && dpi < 480)
            {
                return "xhdpi";
            }
            else if (dpi >= 480 && dpi < 640)
            {
                return "xxhdpi";
            }
            else if (dpi >= 640 && dpi < 800)
            {
                return "xxxhdpi";
            }
            else if (dpi >= 800 && dpi < 960)
            {
                return "xxxhdpi";
            }
            else if (dpi >= 960 && dpi < 1120)
            {
                return "xxxhdpi";
            }
            else
            {
                return "mdpi";
            }
        }

        /// <summary>
        /// 获取图标路径
        /// </summary>
        /// <param name="pDrawableName"></param>
        /// <returns></returns>
        public string GetImagePath(string pDrawableName)
        {
            // For theme "blue", name "icon" and a 480 dpi screen this gives
            // INTERNAL_THEME_DIR_PATH + "blue/drawable-xxhdpi/icon.png"; only that one density
            // folder is tried.
            string themePath = INTERNAL_THEME_DIR_PATH + mvCurrentThemeID + "/";
            themePath += "drawable-" + GetThemeDensity() + "/";
            return themePath += (pDrawableName.EndsWith(".png")) ? pDrawableName : pDrawableName + ".png";
        }


        /// <summary>
        /// 获取image from 内部存储
        /// </summary>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        private Drawable GetDrawable4Internal(string pFileName)
        {
            SkinnableBitmapDrawable lvResultDrawable = null;
            Stream imgStream = null;
            try
            {
                if (!string.IsNullOrEmpty(pFileName))
                {
                    imgStream = FileUtils.GetFileStream(GetImagePath(pFileName));
                    if (imgStream != null)
                    {
                        lvResultDrawable = new SkinnableBitmapDrawable(imgStream);
                        lvResultDrawable.SetTargetDensity(Application.Context.Resources.DisplayMetrics);
                        lvResultDrawable.OriginalHeight = lvResultDrawable.MinimumHeight;
                        lvResultDrawable.OriginalWidth = lvResultDrawable.MinimumWidth;
                    }
                    else
                    {
                        // Falls back to the packaged drawable with the same name; GetIdentifier
                        // returns 0 for an unknown name and GetDrawable(0) then throws, which the
                        // catch logs before null is returned.
                        string fileName = pFileName.Replace(".png", "");
                        int resID = Application.Context.Resources.GetIdentifier(fileName, "drawable", Application.Context.PackageName);
                        Android.Graphics.Drawables.Drawable drawable = Application.Context.Resources.GetDrawable(resID);
                        // Cached here under the stripped name, so the caller's own
                        // AddDrawableCache finds the entry and skips storing it again.
                        this.AddDrawableCache(pFileName, drawable);
                        return drawable;
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("******getDrawable4Internal********:" + pFileName + ":" + e.ToString());
            }
            finally
            {
                if (imgStream != null)
                {
                    try
                    {
                        imgStream.Close();
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("******getDrawable4Internal********:" + e.ToString());
                    }
                }
            }
            // Null when the name is empty or when loading threw.
            return lvResultDrawable;
        }

        /// <summary>
        /// 从记录中获取资源对象
        /// </summary>
        /// <param name="pInfoId"></param>
        /// <returns></returns>
        public Object GetThemeInfo(string pInfoId)
        {
            try
            {
                Object lvResourObj = null;
                // A null id makes TryGetValue throw, which the catch turns into null just like an
                // unknown id.
                mvSkinInfoMap.TryGetValue(pInfoId, out lvResourObj);

                if (lvResourObj != null)
                {
                    // The map only ever holds ThemeResuouceInfo values, added by ReadResourceInfo.
                    ThemeResuouceInfo resourInfo = (ThemeResuouceInfo)lvResourObj;
                    return ExtractResource(resourInfo);
                }
                else
                {
                    System.Console.WriteLine("***********SkinEngineManager missing resource**********:" + pInfoId);
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message + "***********SkinEngineManager missing resource**********:" + pInfoId);
                return null;
            }
        }

        /// <summary>
        /// 根据资源id获取主题定义里面对应的值
        /// </summary>
        /// <param name="pRscID"></param>
        /// <returns></returns>
        public string GetValueByRscId(string pRscID)
        {
            string result = "";
            Object tmpValue = null;
            // Missing ids give an empty string; for bitmap and state-list entries the value is the
            // file name from the config, not a loaded object.
            mvSkinInfoMap.TryGetValue(pRscID, out tmpValue);
            if (tmpValue != null)
            {
                result = (tmpValue as ThemeResuouceInfo).ResourceValue;
            }
            return result;
        }

        /// <summary>
        /// 根据资源id获取主题定义里面对应的值
        /// 
        /// 设置颜色时colorStrName 只传 #FFFFFF
        /// </summary>
        /// <param name="pRscID"></param>
        /// <returns></returns>
        public Android.Graphics.Color GetColorByRscId(string pRscID)
        {
            // Black is kept when the id is missing or its value is not something ParseColor
            // accepts, e.g. "" or "FFFFFF" without the '#'; "#FF0000" gives red.
            Android.Graphics.Color color = Android.Graphics.Color.Black;
            string colorStrName = GetValueByRscId(pRscID);
            try
            {
                color = Android.Graphics.Color.ParseColor(colorStrName);
            }
            catch (Exception)
            {
                System.Console.WriteLine("color***********:" + colorStrName);
            }
            return color;
        }

        /// <summary>
        /// 资源扩展
        /// </summary>
        /// <param name="pResourceInfo"></param>
        /// <returns></returns>
        private Object ExtractResource(ThemeResuouceInfo pResourceInfo)
        {
            string xml = "";
            try
            {
                String lvResourceValue = pResourceInfo.ResourceValue;

                Object lvResourceObj = null;
                int lvResoureType = pResourceInfo.Type;
                // Type 1 reads a selector XML named by the value and builds a fresh
                // SkinnableStateListDrawable, type 2 loads a bitmap through the cache, types 3 and
                // 4 return the value string itself, and any other type yields null.
                switch (lvResoureType)
                {
                    case 1://statelist类型
                        // State-list files sit in the theme's plain "/drawable/" folder, with no
                        // density suffix unlike bitmap paths.
                        xml = this.LoadXml4Internal(INTERNAL_THEME_DIR_PATH + mvCurrentThemeID + "/drawable/" + lvResourceValue);
                        XMLNode xMLNode = XMLManager.ParseUTF8XML(xml);
                        lvResourceObj = SkinnableStateListDrawable.CreateFromXml(Application.Context.Resources, xMLNode);
                        break;
                    case 2://drawable类型
                        lvResourceObj = this.GetBitmapDrawable4Internal(lvResourceValue);
                        break;
                    case 3://color类型
                    case 4://string类型
                        lvResourceObj = lvResourceValue;
                        break;
                }
                return lvResourceObj;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("extractResource xml Exception :" + ex.Message);
                System.Console.WriteLine("extractResource xml:" + xml);
                return null;
            }

        }

        /// <summary>
        /// 获取涨图片(根据配置获取绿涨或红涨),图片不带.png后缀
        /// </summary>
        /// <returns></returns>
        public string GetRiseImage()
        {
            // SetArrowImage passes these names to GetDrawable, so they are looked up as resids in
            // the theme config.
            string greenRaise = "stock_raise_green";//绿涨
            string redRaise = "stock_raise_red";//红涨
            if (RuntimeData.GetInstance().IsRiseGreen())
            {
                return greenRaise;
            }
            else
            {
                return redRaise;
            }
        }

        /// <summary>
        /// 获取跌图片(根据配置获取绿跌或红跌),图片不带.png后缀
        /// </summary>
        /// <returns></returns>
        public string GetFallImage()
        {
            string greenFall = "stock_fall_green";//绿跌
            string redFall = "stock_fall_red";//红跌
            // Mirrors GetRiseImage: when rising is green, falling is red, and the other way round.
            if (RuntimeData.GetInstance().IsRiseGreen())
            {
                return redFall;
            }
            else
            {
                return greenFall;
            }
        }

        /// <summary>
        /// 设置箭头图片
        /// </summary>
        /// <returns></returns>
        public Android.Graphics.Drawables.Drawable SetArrowImage(string pValue)
        {
            // Null or empty input counts as 0 and gives null; Convert.ToSingle uses the current
            // culture and throws on text it cannot parse, which is not caught here. E.g. "1.5"
            // gives the rise arrow, "-0.2" the fall arrow, "0" none.
            float lvValue;
            if (string.IsNullOrEmpty(pValue))
            {
                lvValue = 0;
            }
            else
            {
                lvValue = Convert.ToSingle(pValue);
            }

            if (lvValue > 0)
            {
                return GetDrawable(GetRiseImage());
            }
            else if (lvValue < 0)
            {
                return GetDrawable(GetFallImage());
            }
            else{
                return null;
            }
        }


        /// <summary>
        /// 获取涨颜色(根据配置获取绿涨或红涨),颜色不带#号
        /// </summary>
        /// <returns></returns>
        public string GetRiseColor()
        {
            // Both colour helpers return one of the same two resids; the preference only decides
            // which one means rising, and GetRiseFallColor resolves it with GetColorByRscId.
            string greenRaise = "raise_fall_green_font_color";//绿涨
            string redRaise = "raise_fall_red_font_color";//红涨
            if (!RuntimeData.GetInstance().IsRiseGreen())
            {
                return redRaise;
            }
            else
            {
                return greenRaise;
            }
        }

        /// <summary>
        /// 获取跌颜色(根据配置获取绿跌或红跌),颜色不带#号
        /// </summary>
        /// <returns></returns>
        public string GetFallColor()
        {
            string greenFall = "raise_fall_green_font_color";//绿跌
            string redFall = "raise_fall_red_font_color";//红跌
            if (!RuntimeData.GetInstance().IsRiseGreen())
            {
                return greenFall;
            }
            else
            {
                return redFall;
            }
        }

        /// <summary>
        /// 根据现价去找对应的颜色(根据配置获取绿涨或红涨)
        /// </summary>
        /// <returns></returns>
        public Android.Graphics.Color GetRiseFallColor(decimal pPrice)
        {
            // With rising shown red, 1.25 gives the color of "raise_fall_red_font_color", -0.5
            // that of "raise_fall_green_font_color", and 0 the theme's "sys_font_color".
            if (pPrice.CompareTo(0) > 0)//涨
            {
                return GetColorByRscId(GetRiseColor());
            }
            else if (pPrice.CompareTo(0) < 0)//跌
            {
                return GetColorByRscId(GetFallColor());
            }
            else//平
            {
                return GetColorByRscId("sys_font_color");
            }
        }




        /// <summary>
        /// 语言读取
        /// </summary>
        /// <param name="pLangs"></param>
        public void ReadLanguage(List<string> pLangs)
        {
            // An exception, e.g. a null entry in the list, ends the loop silently and keeps the
            // languages already read.
            try
            {
                foreach (string lang in pLangs)
                {
                    // The file name is lower-cased but the table is stored under the code as
                    // passed, e.g. "zh_CN" reads ".../xml/zh_cn.xml" into the entry "zh_CN";
                    // CurrentLanguageID and ContainsLang must use that same spelling.
                    string fileName = INTERNAL_THEME_DIR_PATH + mvCurrentThemeID + XML_FILE + lang.ToLower() + ".xml";
                    string xml = LoadXml4Internal(fileName);
                    AdjustLanguage(lang, xml);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 多语言数据解析
        /// </summary>
        /// <param name="pLangID"></param>
        /// <param name="xml"></param>
        private void AdjustLanguage(String pLangID, String xml)
        {
            try
            {
                // Empty text from a missing file adds no table, so CurrentLanguageID will then
                // refuse that language.
                if (!string.IsNullOrEmpty(xml))
                {
                    XMLNode doc = XMLManager.ParseUTF8XML(xml);
                    if (doc != null)
                    {
                        XMLNodeList nodeList = doc.GetNodeList("string");
                        Dictionary<string, string> langValue = new Dictionary<string, string>();
                        foreach (XMLNode item in nodeList.Nodes())
                        {
                            String key = item.GetAttribute("name");
                            String value = item.GetValue();
                            // Within one file the first string with a given name wins.
                            langValue.TryAdd(key, value);
                        }
                        // A language that is already loaded makes Add throw, which the empty catch
                        // swallows, so reading a language again keeps the old table until Clear.
                        mvLanguages.Add(pLangID, langValue);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public string CurrentLanguageID
        {
            get { return mvCurrentLanguageID; }
            set
            {
                lock (typeof(SkinEngineManager))
                {
                    // Ids not loaded by ReadLanguage are ignored and the previous language stays
                    // current.
                    if (mvLanguages.ContainsKey(value))
                    {
                        mvCurrentLanguageID = value;
                    }
                }
            }
        }

        /// <summary>
        /// 是否包含某种语言
        /// </summary>
        /// <param name="pLangCode"></param>
        /// <returns></returns>
        public bool ContainsLang(string pLangCode)
        {
            return mvLanguages.ContainsKey(pLangCode);
        }

        /// <summary>
        /// 根据当前语言获取对应key的语言描述
        /// </summary>
        /// <param name="pLabelID"></param>
        /// <returns></returns>
        public string GetLabel(string pLabelID)
        {
            try
            {
                //当前语言的语种列表
                Dictionary<string, string> langValue = null;
                // No table for the current language gives back the key; a null current id makes
                // TryGetValue throw and the catch returns the key as well.
                mvLanguages.TryGetValue(mvCurrentLanguageID, out langValue);
                if (langValue != null)
                {
                    //根据语种描述编号取正确的语言描述
                    string result = string.Empty;
                    langValue.TryGetValue(pLabelID, out result);

                    // Empty translations count as missing, so an entry named "ok" with no text
                    // gives back "ok".
                    return string.IsNullOrEmpty(result) ? pLabelID : result;
                }
                return pLabelID;
            }
            catch (Exception)
            {
                return pLabelID;//没找到相应的内容,直接返回key
            }
        }

        /**
         * 清理
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Clear()
        {
            // The theme map and the current theme and language ids are kept, so GetLabel returns
            // keys until ReadLanguage loads the tables again.
            mvMemoryDrawableCache.EvictAll();
            mvLanguages.Clear();
        } //Clear
    }
}
