/*
 * Builds the request objects for three server calls: login, registration and in-app purchase
 * verification. Each builder creates a new request and gives it a fresh call_params dictionary. It
 * fills in the shared build type 1, app type 2600, a page name and ServerConstants.IMEI_VALUE,
 * then adds the values specific to that call. RequestParamKeys holds the parameter names used as
 * dictionary keys, so every builder spells them the same way.
 */
using System.Collections.Generic;

public static class RequestBuilder
{
    /// <summary>
    /// These strings are used as case-sensitive dictionary keys, and their casing differs between
    /// keys (PageName and ItemId against gangId and imeiNumber), so each must be copied exactly as
    /// written.
    /// </summary>
    public static class RequestParamKeys
    {
        public const string IMEI_Alias = "imeiNumber";
        public const string BuildTypeAlias = "buildType";
        public const string AppTypeAlias = "appType";
        public const string PageNameAlias = "PageName";
        public const string EmailAlias = "eid";
        public const string GangNameAlias = "name";
        public const string GangIDAlias = "gangId";
        public const string GameIDAlias = "gameKey";
        public const string ItemIDAlias = "ItemId";
        public const string IsDiscountedAlias = "IsDiscounted";
        public const string RefillTpyeAlias = "Id";
        public const string SyncEnergyAlias = "CurrentEnergy";
        public const string SyncHealthAlias = "CurrentHealth";
        public const string SyncStaminaAlias = "CurrentStamina";
        public const string SyncMissionStartStatusAlias = "missionStart";
        public const string SyncMissionTypeAlias = "missionType";
        public const string SyncMissionIDAlias = "missionID";
        public const string MissionCompleteKillPointsAlias = "KillPointsGained";
        public const string MissionCompleteXPPointsAlias = "ExperiencePointsGained";
        public const string MissionCompleteCashAlias = "CashGained";
        public const string MissionCompleteGoldAlias = "GoldGained";
        public const string LeaderboardTypeAlias = "leaderBoardCategory";
        public const string InAppSignatureAlias = "signature";
        public const string InAppJSONDataAlias = "jsonData";
        public const string InAppActionTypeAlias = "actionType";
        public const string InAppOrderIDAlias = "orderId";
        public const string InAppMarketAlias = "market";
        public const string cashDelta = "cashTodeduct";
        public const string goldDelta = "goldTodeduct";
        public const string IsUpgradeItems = "IsUpgradeItems";

    }

    public static request GetLoginRequestObject()
    {
        var request_object = new request();
        // Dictionary.Add throws ArgumentException on a duplicate key, so each alias can be added
        // only once per request object.
        request_object.call_params = new Dictionary<string, object>();
        // Build type and app type are stored as boxed int values, not strings.
        request_object.call_params.Add(RequestParamKeys.BuildTypeAlias, 1);
        request_object.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        request_object.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_login.aspx");
        request_object.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        return request_object;
    }

    /// <summary>
    /// The email and gang name are stored exactly as passed, with no checks, and a null value is
    /// accepted as a dictionary value.
    /// </summary>
    public static request GetRegistrationRequestObject(string email, string gangName)
    {
        var request_object = new request();
        request_object.call_params = new Dictionary<string, object>();
        request_object.call_params.Add(RequestParamKeys.BuildTypeAlias, 1);
        request_object.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        request_object.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        request_object.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_register.aspx");
        request_object.call_params.Add(RequestParamKeys.EmailAlias, email);
        request_object.call_params.Add(RequestParamKeys.GangNameAlias, gangName);
        return request_object;
    }

    /// <summary>
    /// The game key and the market value "google" are fixed. The action type is stored as a boxed
    /// int. The purchase JSON, signature and order id pass through unchanged under their own keys.
    /// </summary>
    public static request GetInAppVerifyRequestObject(int actionType, string jsonData, string signature, string orderID)
    {
        var request_object = new request();
        request_object.call_params = new Dictionary<string, object>();
        request_object.call_params.Add(RequestParamKeys.BuildTypeAlias, 1);
        request_object.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        request_object.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_inAppServerLogs.aspx");
        request_object.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        request_object.call_params.Add(RequestParamKeys.GameIDAlias, "com.example.worldwar.battle.royale");
        request_object.call_params.Add(RequestParamKeys.InAppMarketAlias, "google");
        request_object.call_params.Add(RequestParamKeys.InAppActionTypeAlias, actionType);
        request_object.call_params.Add(RequestParamKeys.InAppJSONDataAlias, jsonData);
        request_object.call_params.Add(RequestParamKeys.InAppSignatureAlias, signature);
        request_object.call_params.Add(RequestParamKeys.InAppOrderIDAlias, orderID);

        return request_object;
    }

}
