// Stand-ins for the store, ads, analytics, notification and lightning plugins: plain classes with
// the members this project calls, each printing what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unibill
{
    public class PurchasableItem
    {
        public string Id;

        public PurchasableItem(string id){
            Id = id;
        }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem;

        public PurchaseEvent(PurchasableItem item){
            PurchasedItem = item;
        }
    }

    // The billing stand-in answers unpaid: a purchase is requested and never completed.
    public static class Unibiller
    {
        static Dictionary<string, PurchasableItem> catalog = new Dictionary<string, PurchasableItem>();

        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        public static void Initialise(string[] productIds){
            if(productIds != null){
                for(int i = 0; i < productIds.Length; i++)
                    GetPurchasableItemById(productIds[i]);
            }
            Console.WriteLine("Unibill: initialised with " + catalog.Count + " items");
        }

        public static PurchasableItem[] AllPurchasableItems {
            get {
                PurchasableItem[] items = new PurchasableItem[catalog.Count];
                catalog.Values.CopyTo(items, 0);
                return items;
            }
        }

        public static PurchasableItem GetPurchasableItemById(string id){
            PurchasableItem item;
            if(!catalog.TryGetValue(id, out item)){
                item = new PurchasableItem(id);
                catalog[id] = item;
            }
            return item;
        }

        public static void initiatePurchase(PurchasableItem item, string payload){
            Console.WriteLine("Unibill: purchase of " + item.Id + " requested; no store here, nothing is paid or completed");
        }

        // For tests only: a real store would confirm the payment. Nothing in the game calls this.
        public static void ConfirmPurchaseForTest(string id){
            PurchasableItem item = GetPurchasableItemById(id);
            Console.WriteLine("Unibill: test confirms the purchase of " + id);
            if(onPurchaseCompleteEvent != null)
                onPurchaseCompleteEvent(new PurchaseEvent(item));
        }

        internal static void Reset(){
            onPurchaseCompleteEvent = null;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// Only prints the id and test flag; Unity's Advertisement.Initialize starts the ads
        /// service, which this stub never does.
        /// </summary>
        public static void Initialize(string appId, bool testMode){
            Console.WriteLine("Ads: initialised (" + appId + ", test mode " + testMode + ")");
        }
    }
}

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        /// <summary>
        /// Only prints the object's name and draws no bolt, unlike the asset's script, which spawns
        /// a lightning bolt.
        /// </summary>
        public void CallLightning(){
            Console.WriteLine("Lightning: bolt from " + name);
        }
    }
}

public static class UnityAdsHelper
{
    // The ad is shown and watched to the end at once.
    public static void ShowAd(string zone, Action onFinished){
        Console.WriteLine("Ads: video shown" + (zone != null ? " in zone " + zone : "") + " and finished");
        if(onFinished != null)
            onFinished();
    }
}

public static class vg_interstitial
{
    public static string unityAdsid = "stand-in-ads-id";
}

public class AdmobAd
{
    public enum BannerAdType { SmartBanner_Portrait }
    public enum AdLayout { AD_LAYOUT_TOP }

    static AdmobAd instance;

    public static AdmobAd Instance(){
        if(instance == null)
            instance = new AdmobAd();
        return instance;
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout){
        Console.WriteLine("Admob: " + type + " banner shown at " + layout);
    }

    public void DestroyBannerAd(){
        Console.WriteLine("Admob: banner removed");
    }
}

public static class Analytics
{
    public static AnalyticsTracker gua = new AnalyticsTracker();
}

public class AnalyticsTracker
{
    public void sendAppScreenHit(string screen){
        Console.WriteLine("Analytics: screen " + screen);
    }

    public void sendEventHit(string category, string action, string label, int value){
        Console.WriteLine("Analytics: event " + category + " / " + action + (label != null ? " / " + label : "") + (value >= 0 ? " = " + value : ""));
    }
}

public static class NativeNotification
{
    public static void CreateNotification(int id, string smallIcon, string largeIcon, string title, string message, Dictionary<string, string> data,
        bool sound, Color color, bool vibrate, string tickerText, bool autoCancel, int delaySeconds){
        // Only prints id, delay, title and message, ignores every other argument and schedules
        // nothing, unlike the plugin, which posts a notification on the device.
        Console.WriteLine("Notification " + id + " scheduled in " + delaySeconds + " s: " + title + " - " + message);
    }
}
