// Stand-in for the Together ad SDK (TGSDK): no ads are fetched or shown. Nothing is loaded or
// shown after Initialize; preloading reports ready ads on the next frame, and an ad shown is a
// rewarded video watched to its end: on the next frame, whatever the time scale,
// AdShowSuccessCallback then AdCloseCallback with award true. Banners are only kept as configured,
// shown (printed with their place and size) or closed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum BannerType { TGBannerNormal, TGBannerMediumRectangle }

namespace Together
{
    public static class TGSDK
    {
        static readonly Dictionary<string, string> _bannerConfigs = new Dictionary<string, string>();
        static bool _preloaded;

        static readonly HashSet<string> _shownBanners = new HashSet<string>();

        public static Action<string> PreloadAdSuccessCallback { get; set; }
        public static Action<string> PreloadAdFailedCallback { get; set; }
        public static Action<string> AwardVideoLoadedCallback { get; set; }
        public static Action<string> InterstitialVideoLoadedCallback { get; set; }
        public static Action<string> InterstitialLoadedCallback { get; set; }
        public static Action<string, string> AdShowSuccessCallback { get; set; }
        public static Action<string, string, string> AdShowFailedCallback { get; set; }
        public static Action<string, string, bool> AdCloseCallback { get; set; }
        public static Action<string, string> AdClickCallback { get; set; }

        public static void Initialize(string appId)
        {
            _preloaded = false;
            _shownBanners.Clear();
            Debug.Log("TGSDK: initialized " + appId);
        }

        public static void PreloadAd()
        {
            Engine.NextFrame(() =>
            {
                _preloaded = true;
                Call(PreloadAdSuccessCallback, "ok");
                Call(AwardVideoLoadedCallback, "ok");
                Call(InterstitialVideoLoadedCallback, "ok");
                Call(InterstitialLoadedCallback, "ok");
            });
        }

        static void Call(Action<string> callback, string ret)
        {
            if (callback != null) callback(ret);
        }

        public static bool CouldShowAd(string sceneId)
        {
            return _preloaded;
        }

        public static void ShowAd(string sceneId)
        {
            if (_bannerConfigs.ContainsKey(sceneId))
            {
                if (_shownBanners.Add(sceneId)) Debug.Log("TGSDK: banner " + sceneId + " shown " + _bannerConfigs[sceneId]);
                return;
            }
            Debug.Log("TGSDK: ad " + sceneId + " shown");
            Engine.NextFrame(() =>
            {
                if (AdShowSuccessCallback != null) AdShowSuccessCallback(sceneId, "rewarded video");
                if (AdCloseCallback != null) AdCloseCallback(sceneId, "rewarded video", true);
            });
        }

        public static void SetBannerConfig(string sceneId, string type, float x, float y, float width, float height, int interval)
        {
            _bannerConfigs[sceneId] = string.Format("at {0:0}, {1:0}, {2:0} x {3:0}", x, y, width, height);
        }

        public static void CloseBanner(string sceneId)
        {
            if (_shownBanners.Remove(sceneId)) Debug.Log("TGSDK: banner " + sceneId + " closed");
        }

        public static void ShowTestView(string sceneId)
        {
            Debug.Log("TGSDK: test view for " + sceneId);
        }
    }
}
