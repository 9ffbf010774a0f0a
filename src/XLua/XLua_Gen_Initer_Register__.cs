/*
 * Builds xLua's table of wrapper registrations: Init pairs each wrapped type with its wrapper's
 * __Register through DelayWrapLoader, and does nothing else. The wrapper's name is the type's full
 * name with the dots dropped and Wrap added, so DG.Tweening.Core.Extensions maps to
 * DGTweeningCoreExtensionsWrap; renaming or moving a wrapped type changes both halves of its
 * entry. Fourteen of the types listed also have a pusher in WrapPusher.
 */
using XLua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// The wrapper registration table (xLua's generator normally writes it): each wrapped type is served by
    /// its wrapper's __Register, run when Lua first touches CS.&lt;Type&gt; or an instance of it. The LuaEnv
    /// finds this class by name and calls Init once it has opened its state.
    /// </summary>
    public static class XLua_Gen_Initer_Register__
    {
        /// <summary>
        /// Makes forty DelayWrapLoader calls and nothing more, so the whole table is in place once
        /// Init returns while no wrapper's __Register has run; a type left off this list gets no
        /// __Register from here.
        /// </summary>
        public static void Init(LuaEnv luaenv, ObjectTranslator translator)
        {
            translator.DelayWrapLoader(typeof(DG.Tweening.Core.Extensions), DGTweeningCoreExtensionsWrap.__Register);
            translator.DelayWrapLoader(typeof(DG.Tweening.CustomPlugins.PureQuaternionPlugin), DGTweeningCustomPluginsPureQuaternionPluginWrap.__Register);
            translator.DelayWrapLoader(typeof(DG.Tweening.DOTweenAnimationExtensions), DGTweeningDOTweenAnimationExtensionsWrap.__Register);
            translator.DelayWrapLoader(typeof(EfxGradient), EfxGradientWrap.__Register);
            translator.DelayWrapLoader(typeof(HttpData), HttpDataWrap.__Register);
            translator.DelayWrapLoader(typeof(HttpJson), HttpJsonWrap.__Register);
            translator.DelayWrapLoader(typeof(HttpText), HttpTextWrap.__Register);
            translator.DelayWrapLoader(typeof(ICurrencyBehavior), ICurrencyBehaviorWrap.__Register);
            // The types from here to LuaIdeDebugInsTypeEnum, with eSex and bl_Guidance at the end,
            // are the ones WrapPusher pushes; each appears in both files, so a change to one of
            // them touches both.
            translator.DelayWrapLoader(typeof(eServerState), eServerStateWrap.__Register);
            translator.DelayWrapLoader(typeof(eCurrencyType), eCurrencyTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(eMonsterState), eMonsterStateWrap.__Register);
            translator.DelayWrapLoader(typeof(eHeroState), eHeroStateWrap.__Register);
            translator.DelayWrapLoader(typeof(eReportType), eReportTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(eReportMsgID), eReportMsgIDWrap.__Register);
            translator.DelayWrapLoader(typeof(eInfomId), eInfomIdWrap.__Register);
            translator.DelayWrapLoader(typeof(ServerType), ServerTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(eCmd), eCmdWrap.__Register);
            translator.DelayWrapLoader(typeof(eTipType), eTipTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(eHintType), eHintTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(LuaIdeDebugInsTypeEnum), LuaIdeDebugInsTypeEnumWrap.__Register);
            translator.DelayWrapLoader(typeof(ObjDrag), ObjDragWrap.__Register);
            translator.DelayWrapLoader(typeof(OnCollision2D), OnCollision2DWrap.__Register);
            translator.DelayWrapLoader(typeof(OnMouseDrug), OnMouseDrugWrap.__Register);
            // A namespaced type follows the same naming rule: Poco.UnityNode maps to
            // PocoUnityNodeWrap.
            translator.DelayWrapLoader(typeof(Poco.UnityNode), PocoUnityNodeWrap.__Register);
            translator.DelayWrapLoader(typeof(PolygonTouchImage), PolygonTouchImageWrap.__Register);
            translator.DelayWrapLoader(typeof(RPCParser), RPCParserWrap.__Register);
            translator.DelayWrapLoader(typeof(RectTransformExtension), RectTransformExtensionWrap.__Register);
            // Underscores stay in the wrapper name, as TMPro.TMP_FontAssetUtilities maps to
            // TMProTMP_FontAssetUtilitiesWrap.
            translator.DelayWrapLoader(typeof(TMPro.TMP_FontAssetUtilities), TMProTMP_FontAssetUtilitiesWrap.__Register);
            translator.DelayWrapLoader(typeof(TMPro.TMPro_EventManager), TMProTMPro_EventManagerWrap.__Register);
            translator.DelayWrapLoader(typeof(TMPro.TMPro_ExtensionMethods), TMProTMPro_ExtensionMethodsWrap.__Register);
            translator.DelayWrapLoader(typeof(TapTapSDK), TapTapSDKWrap.__Register);
            translator.DelayWrapLoader(typeof(UIStarList), UIStarListWrap.__Register);
            translator.DelayWrapLoader(typeof(UIStateMachineCtrl), UIStateMachineCtrlWrap.__Register);
            translator.DelayWrapLoader(typeof(UITabPageData), UITabPageDataWrap.__Register);
            translator.DelayWrapLoader(typeof(UITabPagePageData), UITabPagePageDataWrap.__Register);
            translator.DelayWrapLoader(typeof(UITabPage), UITabPageWrap.__Register);
            translator.DelayWrapLoader(typeof(bl_UHTUtils), bl_UHTUtilsWrap.__Register);
            translator.DelayWrapLoader(typeof(stringExtensions), stringExtensionsWrap.__Register);
            translator.DelayWrapLoader(typeof(bl_Guidance), bl_GuidanceWrap.__Register);
            translator.DelayWrapLoader(typeof(eSex), eSexWrap.__Register);
        }
    }
}
