/*
 * Builds a button state list from a parsed selector XML whose items reference theme images through
 * android:drawable. ExtractDrawable reduces each item to one entry of a map keyed "state,value",
 * and SetSelectorDrawable then resolves five of those entries (enabled, focused, pressed, checked
 * and unchecked) to bitmaps through the skin manager's cache and registers them as states. Other
 * keys, such as "state_selected,true", are recorded but never added. CreateFromXml runs both steps
 * on a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DraveRix.Utils.JsonXml;

namespace DraveRix.Droid.Theme
{
    /// <summary>
    /// Drawable for Button
    /// </summary>
    public class SkinnableStateListDrawable : StateListDrawable
    {
        public int OriginalWidth { get; set; }
        public int OriginalHeight { get; set; }
        private Resources mvResources;
        private Dictionary<string, string> mvDrawableMap = new Dictionary<string, string>(); //存放不同状态对应图片的map

        public SkinnableStateListDrawable(Resources pResources) : base()
        {
            this.mvResources = pResources;
        }

        /// <summary>
        /// A null document leaves a state list with no states.
        /// </summary>
        public static SkinnableStateListDrawable CreateFromXml(Resources pResource, XMLNode pDocument)
        {
            SkinnableStateListDrawable lvSelectorDrawable = new SkinnableStateListDrawable(pResource);

            lvSelectorDrawable.ExtractDrawable(pDocument);
            return lvSelectorDrawable;
        }

        public void ExtractDrawable(XMLNode pDocument)
        {
            try
            {
                if (pDocument == null)
                {
                    return;
                }

                //枚举所有状态
                List<string> states = new List<string>()
            {
                "state_enabled","state_selected","state_focused","state_pressed","state_checked"
            };

                //遍历item
                XMLNodeList lvItems = pDocument.GetNodeList("item");
                if (lvItems == null)
                {
                    return;
                }

                for (int i = 0; i < lvItems.Size(); i++)
                {
                    XMLNode itemNode = lvItems.GetNode(i);
                    //当前item的图片
                    string drawableandroid = itemNode.GetAttributeFromXName(System.Xml.Linq.XName.Get("drawable", "http://schemas.android.com/apk/res/android"));

                    List<System.Xml.Linq.XAttribute> itemAttributes = itemNode.GetAttributes();
                    // Each item adds at most one map entry, taken from its first attribute that is
                    // one of the listed states; android:drawable and other attributes are passed
                    // over.
                    for (int j = 0; j < itemAttributes.Count; j++)
                    {
                        string stateKey = itemAttributes[j].Name.LocalName;
                        //状态为空，為默認状态
                        if (itemAttributes.Count == 1)
                        {
                            // An item with a single attribute, normally just android:drawable,
                            // becomes the default "state_enabled,true"; if that key is already
                            // taken the item is ignored, so the first such item wins.
                            string mapKey = ("state_enabled,true");
                            if (mvDrawableMap.ContainsKey(mapKey))
                            {
                                break;
                            }
                            mvDrawableMap.Add(mapKey, drawableandroid);
                            break;
                        }

                        string stateValue = itemAttributes[j].Value;
                        if (states.Contains(stateKey))
                        {
                            if ("state_enabled".Equals(stateKey))
                            {
                                //判断当前必须是切只有enabled属性才对相应的状态属性进行赋值
                                if (itemAttributes.Count == 2)
                                {
                                    // With exactly enabled plus drawable, the key uses enabled's
                                    // own value, e.g. state_enabled="false" gives
                                    // "state_enabled,false".
                                    mvDrawableMap.Add(stateKey + "," + stateValue, drawableandroid);
                                    break;
                                }
                                List<string> stateKeys = new List<string>()
                                {
                                    "state_selected","state_focused","state_pressed","state_checked"
                                };
                                // The key takes the first of selected, focused, pressed or checked
                                // found, but the value is still enabled's: enabled="true" with
                                // pressed="true" gives "state_pressed,true", and enabled="false"
                                // with pressed="true" gives "state_pressed,false".
                                for (int k = 0; k < itemAttributes.Count; k++)
                                {
                                    string itemStatusKey = itemAttributes[k].Name.LocalName;

                                    //如果是状态属性
                                    if (stateKeys.Contains(itemStatusKey))
                                    {
                                        mvDrawableMap.Add(itemStatusKey + "," + stateValue, drawableandroid);
                                        break;
                                    }
                                }
                                break;
                            }
                            else
                            {
                                mvDrawableMap.Add(stateKey + "," + stateValue, drawableandroid);
                                break;
                            }
                        }
                    }
                }

                // Runs only when parsing finished; a repeated key makes Add throw, which skips
                // this step and leaves the list with no states.
                this.SetSelectorDrawable();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("**********selector select default drawable ex : " + ex.ToString());
            }
        }

        private void SetSelectorDrawable()
        {
            try
            {
                //checked
                string checkTrueStr = string.Empty;
                mvDrawableMap.TryGetValue("state_checked,true", out checkTrueStr);
                string checkFalseStr = string.Empty;
                mvDrawableMap.TryGetValue("state_checked,false", out checkFalseStr);

                //enable
                string pushStr = string.Empty;
                mvDrawableMap.TryGetValue("state_pressed,true", out pushStr);
                string focusTrueStr = string.Empty;
                mvDrawableMap.TryGetValue("state_focused,true", out focusTrueStr);
                string enableTrueStr = string.Empty;
                mvDrawableMap.TryGetValue("state_enabled,true", out enableTrueStr);

                // Values are read as "@drawable/name" and the part after the first '/' is kept, so
                // "@drawable/btn_ok" becomes "btn_ok"; a value with no '/' throws, and the catch
                // then leaves the list with no states.
                pushStr = (!string.IsNullOrEmpty(pushStr)) ? pushStr.Split('/')[1] : pushStr;
                focusTrueStr = (!string.IsNullOrEmpty(focusTrueStr)) ? focusTrueStr.Split('/')[1] : focusTrueStr;
                enableTrueStr = (!string.IsNullOrEmpty(enableTrueStr)) ? enableTrueStr.Split('/')[1] : enableTrueStr;
                checkTrueStr = (!string.IsNullOrEmpty(checkTrueStr)) ? checkTrueStr.Split('/')[1] : checkTrueStr;
                checkFalseStr = (!string.IsNullOrEmpty(checkFalseStr)) ? checkFalseStr.Split('/')[1] : checkFalseStr;

                //将字符串转换为图片对象
                BitmapDrawable checkTrueDrawable = (SkinnableBitmapDrawable)SkinEngineManager.GetInstance().GetBitmapDrawable4Internal(checkTrueStr);
                // Names left null or empty come back as null. The casts accept null and themed
                // bitmaps, but a drawable from the app's own resources is a different type, so its
                // cast throws and no states are added.
                BitmapDrawable checkFalseDrawable = (SkinnableBitmapDrawable)SkinEngineManager.GetInstance().GetBitmapDrawable4Internal(checkFalseStr);
                BitmapDrawable enableTrueDrawable = (SkinnableBitmapDrawable)SkinEngineManager.GetInstance().GetBitmapDrawable4Internal(enableTrueStr);
                BitmapDrawable focusTrueDrawable = (SkinnableBitmapDrawable)SkinEngineManager.GetInstance().GetBitmapDrawable4Internal(focusTrueStr);
                BitmapDrawable pushDrawable = (SkinnableBitmapDrawable)SkinEngineManager.GetInstance().GetBitmapDrawable4Internal(pushStr);

                // Size comes from the first of enabled, focused, pressed and checked that loaded,
                // as the Bitmap's pixel size, whereas SkinnableBitmapDrawable records its
                // density-adjusted minimum size; if none loaded it stays 0.
                if (enableTrueDrawable != null)
                {
                    this.OriginalWidth = enableTrueDrawable.Bitmap.Width;
                    this.OriginalHeight = enableTrueDrawable.Bitmap.Height;
                }
                else if (focusTrueDrawable != null)
                {
                    this.OriginalWidth = focusTrueDrawable.Bitmap.Width;
                    this.OriginalHeight = focusTrueDrawable.Bitmap.Height;
                }
                else if (pushDrawable != null)
                {
                    this.OriginalWidth = pushDrawable.Bitmap.Width;
                    this.OriginalHeight = pushDrawable.Bitmap.Height;
                }
                else if (checkTrueDrawable != null)
                {
                    this.OriginalWidth = checkTrueDrawable.Bitmap.Width;
                    this.OriginalHeight = checkTrueDrawable.Bitmap.Height;
                }

                // StateListDrawable uses the first entry whose state set matches, so specific
                // combinations come before single states, and pressed and focused come before
                // checked and unchecked (which between them match every state). The empty set
                // comes last as the catch-all.
                AddState(new int[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateFocused }, focusTrueDrawable);//focus 状态
                AddState(new int[] { Android.Resource.Attribute.StatePressed, Android.Resource.Attribute.StateEnabled }, pushDrawable);//pressed 状态
                AddState(new int[] { Android.Resource.Attribute.StateFocused }, focusTrueDrawable);//focus 状态
                AddState(new int[] { Android.Resource.Attribute.StatePressed }, pushDrawable);//pressed 状态
                AddState(new int[] { Android.Resource.Attribute.StateChecked }, checkTrueDrawable);//checked
                AddState(new int[] { -Android.Resource.Attribute.StateChecked }, checkFalseDrawable);//unchecked
                AddState(new int[] { Android.Resource.Attribute.StateEnabled }, enableTrueDrawable);///normal
                AddState(new int[] { }, enableTrueDrawable);///normal
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(" invalid BitmapDrawable:" + e.ToString());
            }
        }
    }
}
